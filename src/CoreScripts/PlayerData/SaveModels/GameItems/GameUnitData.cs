using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// Saved data of a unit in a shipyard place.
    /// </summary>
    public abstract class GameUnitData
    {
        [JsonIgnore]
        public abstract TypeGameUnit GetTypeGameUnit { get; }

        public TypeGameUnitStates BusyState { get; set; }
    }
}
