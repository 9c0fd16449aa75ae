using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    /// <summary>
    /// A crate that opens into the shuttle of its id.
    /// </summary>
    public class CrateGameUnitData : CreatureGameUnitData
    {
        public CrateGameUnitData(int id, int uniqId, ulong xp, double time) : base(id, uniqId)
        {
            Xp = xp;
            Time = time;
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Box;

        /// <summary>
        /// Set once the drop animation has played.
        /// </summary>
        public bool Fell { get; set; }

        [JsonProperty]
        private ulong Xp { get; set; }

        /// <summary>
        /// When the crate was made, UTC seconds.
        /// </summary>
        [JsonProperty]
        private double Time { get; set; }
    }
}
