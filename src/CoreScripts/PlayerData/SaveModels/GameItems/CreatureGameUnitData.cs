using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// A unit with a level id and a unique id that no other unit of the player has.
    /// </summary>
    public abstract class CreatureGameUnitData : GameUnitData
    {
        protected CreatureGameUnitData(int id, int uniqId)
        {
            GetId = id;
            GetUniqId = uniqId;
        }

        [JsonProperty("Id")]
        public int GetId { get; private set; }

        [JsonProperty("UniqId")]
        public int GetUniqId { get; private set; }
    }
}
