using System.Collections.Generic;
using System.IO;
using CoreScripts.PlayerData.SaveModels;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Progress;
using Dordevel.Time_Management.Core;
using Game.Enums;
using Newtonsoft.Json;
using UnityEngine;

namespace CoreScripts.PlayerData
{
    /// <summary>
    /// The player's data: Load reads the save file (or makes a new player's data) and builds the
    /// wrappers; Save writes it back.
    /// </summary>
    public static class PlayerData
    {
        public const string FileName = "save.json";

        // Auto writes "$type" where a value's type is not the declared one, so a place's
        // GameUnitData comes back as a ShuttleGameUnitData or a CrateGameUnitData.
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented
        };

        private static PlayerSaveData saveData;

        public static PlayerResourcesDataWrapper DataResources { get; private set; }
        public static PlayerSpaceDataWrapper DataSpace { get; private set; }
        public static PlayerProgressDataWrapper DataProgress { get; private set; }
        public static PlayerStatisticDataWrapper DataStatistic { get; private set; }

        public static string SavePath => Path.Combine(Application.persistentDataPath, FileName);

        /// <summary>
        /// Reads the save file if there is one, else makes a new player's data, and builds the
        /// wrappers; wrappers of an earlier load are disposed first.
        /// </summary>
        public static void Load()
        {
            if (DataResources != null)
            {
                DataResources.PlanetsDataWrapper.Dispose();
                DataResources.Dispose();
                DataSpace.Dispose();
                DataProgress.Dispose();
                DataStatistic.Dispose();
            }

            saveData = File.Exists(SavePath)
                ? JsonConvert.DeserializeObject<PlayerSaveData>(File.ReadAllText(SavePath), Settings)
                : CreateNewPlayerData();

            // Progress first: the space wrapper refreshes shuttles, which read their rocket class.
            DataProgress = new PlayerProgressDataWrapper(saveData.Progress);
            DataResources = new PlayerResourcesDataWrapper(saveData.Resources);
            DataSpace = new PlayerSpaceDataWrapper(saveData.Space, saveData.Resources);
            DataStatistic = new PlayerStatisticDataWrapper(saveData.Statistic);
            DataResources.RefreshAllUnits();
        }

        /// <summary>
        /// Copies the balances back into the data and writes the save file; every call writes.
        /// </summary>
        public static void Save(bool force)
        {
            DataResources.RefreshSaveMoney();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Settings));
        }

        /// <summary>
        /// 12 shipyard places (0 to 2 bought, 3 for sale) with a shuttle and a crate of id 0, one
        /// planet holding a first full load, one of 10 space places opened.
        /// </summary>
        private static PlayerSaveData CreateNewPlayerData()
        {
            var tavernPlaces = new TavernPlace[12];
            tavernPlaces[0] = new TavernPlace { UnitData = new ShuttleGameUnitData(0, 0) };
            tavernPlaces[1] = new TavernPlace { UnitData = new CrateGameUnitData(0, 1, 1, TimeController.Instance.GetCurrentTime()) };
            tavernPlaces[3] = new TavernPlace { State = TypeStateOfTavernPlace.Price };

            return new PlayerSaveData
            {
                Resources = new PlayerResourcesData
                {
                    LevelOfPlayer = 1,
                    OpenedTavernPlaces = 3,
                    TavernPlaces = tavernPlaces,
                    PlanetDatas = new List<PlanetData> { new PlanetData { Resources = RemoteBalance.Values.MaxMails } }
                },
                Space = new PlayerSpaceData { Places = new ShuttleGameUnitData[10], OpenedSpacePlaces = 1 },
                Progress = new PlayerProgressData
                {
                    Improvements = new Dictionary<TypeImprovement, int>(),
                    NextUniqIndexCreature = 2,
                    CreatureCollection = new List<CreatureCollectionItem>(),
                    UserPath = new UserPathData(),
                    RocketClasses = new List<RocketClassData> { new RocketClassData() }
                },
                Statistic = new PlayerStatisticData()
            };
        }
    }
}
