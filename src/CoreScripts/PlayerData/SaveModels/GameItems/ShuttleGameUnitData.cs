using Game.Enums;
using Newtonsoft.Json;

namespace CoreScripts.PlayerData.SaveModels.GameItems
{
    public class ShuttleGameUnitData : CreatureGameUnitData
    {
        public ShuttleGameUnitData(int id, int uniqId) : base(id, uniqId)
        {
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Shuttle;

        /// <summary>
        /// The rocket class, from the id; also the orbit the shuttle flies.
        /// </summary>
        [JsonIgnore]
        public int ShuttleClass => Balance.GetRocketClass(GetId);

        /// <summary>
        /// Resources carried now.
        /// </summary>
        public double MailsValue { get; set; }

        /// <summary>
        /// Crate size, set by RefreshMaxMailValue.
        /// </summary>
        [JsonProperty]
        public double MaxMailsValue { get; private set; }

        /// <summary>
        /// Share of the current lap flown, 0 to 1.
        /// </summary>
        [JsonIgnore]
        public float CurrentProgress { get; set; }

        /// <summary>
        /// Recomputes MaxMailsValue from the id and the class's LevelOfMaxMailValues.
        /// </summary>
        public void RefreshMaxMailValue()
        {
            MaxMailsValue = Balance.GetMaxMails(GetId, PlayerData.DataProgress.GetRocketClassData(ShuttleClass).LevelOfMaxMailValues);
        }
    }
}
