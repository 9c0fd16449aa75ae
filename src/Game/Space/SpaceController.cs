/*
 * Runs the shuttles that circle the active region's orbits. Init restores shuttles from party
 * places 0 to 9, and TryAddShuttle launches a new one when space has room. Shuttles are pooled and
 * reused when idle; each newly created shuttle subscribes once to the lap and half-lap events. At
 * half lap, GiveCrystallsToGrab loads resources from the current planet into the shuttle's crate
 * over a proportional time. At full lap, RewardForLap unloads the crate, pays coins, and either
 * sends Working shuttles home or keeps Autopilot shuttles flying. Shuttle motion is resumed
 * through SetCanMove(true) in the completion callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Space.FX;
using Game.Tavern;
using UnityEngine;

namespace Game.Space
{
    public class SpaceController : MonoBehaviour
    {
        public static event Action OnSpeedUp;

        [SerializeField] RegionController regionController;
        [SerializeField] SpaceShuttle shuttlePrefab;
        [SerializeField] SpaceObjectsPool spacePool;
        [SerializeField] FXPool fXPool;

        [SerializeField] SoundName addMoneySound;
        [SerializeField] SoundName sendShipSound;
        [SerializeField] SoundName returnShipSound;

        private List<SpaceShuttle> shuttlePool = new List<SpaceShuttle>();
        
        private Func<GameUnitData, TavernCell> getTavernCellWithShuttleData;

        public void Init(Func<GameUnitData, TavernCell> getTavernCellWithShuttleDataFunc)
        {
            getTavernCellWithShuttleData = getTavernCellWithShuttleDataFunc;
            regionController.Initialize();

            // Restored shuttles skip the free-place check, the state assignment and the send
            // sound; each filled place is simply launched.
            for (int i = 0; i < 10; i++)
            {
                var shuttleData = PlayerData.DataSpace.GetShuttleUnitDataFromPartyPlace(i);
                if (shuttleData != null)
                {
                    AddShuttle(shuttleData);
                }
            }
        }

        public bool TryAddShuttle(ShuttleGameUnitData shuttleData)
        {
            // When space is full, the failure is reported to player data and nothing is launched.
            if (!PlayerData.DataSpace.IsThereAFreePlaceInTheSpace)
            {
                PlayerData.DataSpace.FailToAddShuttle();
                return false;
            }

            var levelOfAutopilot = PlayerData.DataProgress.GetLevelOfImprovement(TypeImprovement.Autopilot);

            // Shuttles whose id is below the autopilot level keep flying after unloading; all
            // others are removed after one lap. At level 3, ids 0 to 2 get Autopilot and id 3 gets
            // Working.
            if (shuttleData.GetId < levelOfAutopilot)
            {
                shuttleData.BusyState = TypeGameUnitStates.Autopilot;
            }
            else
            {
                shuttleData.BusyState = TypeGameUnitStates.Working;
            }

            PlayerData.DataSpace.AddShuttleToSpace(shuttleData);

            AddShuttle(shuttleData);
            SoundController.Play2D(sendShipSound);

            return true;
        }

        private void AddShuttle(ShuttleGameUnitData info)
        {
            SpaceShuttle shuttle = GetShuttle();
            // A reused shuttle may still hold a crate from an earlier run. That crate is stopped
            // before a fresh, empty crate from the pool is attached and set to follow the shuttle.
            if (shuttle.GetCrate != null)
            {
                shuttle.GetCrate.Stop();
            }
            SpaceCrate crate = spacePool.GetCrate();
            crate.MakeEmpty();
            crate.SetTarget(shuttle.transform);
            shuttle.SetCrate(crate);

            // The shuttle receives OrbitalFunction as a delegate for computing its path.
            shuttle.Launch(info, regionController.OrbitalFunction);
        }

        public void RemoveShuttle(ShuttleGameUnitData shuttleData)
        {
            // Searches for the first pooled shuttle holding this data. If none matches, nothing
            // changes, including the data's BusyState and the player's space record.
            SpaceShuttle shuttleForRemove = null;
            for (int i = 0; i < shuttlePool.Count; i++)
            {
                var data = shuttlePool[i].GetShuttleData();
                if (data == shuttleData)
                {
                    shuttleForRemove = shuttlePool[i];
                    break;
                }
            }

            if (shuttleForRemove == null)
            {
                return;
            }

            shuttleForRemove.Stop();

            shuttleData.BusyState = TypeGameUnitStates.Free;

            PlayerData.DataSpace.RemoveShuttleFromSpace(shuttleData);
            SoundController.Play2D(returnShipSound);
        }

        public SpaceShuttle GetShuttle()
        {
            for (int i = 0; i < shuttlePool.Count; i++)
            {
                // Returns the first idle shuttle; a new one is created only when every pooled
                // shuttle is busy.
                if (shuttlePool[i].IsBusy == false)
                {
                    return shuttlePool[i];
                }
            }

            return CreateShuttle();
        }

        private SpaceShuttle CreateShuttle()
        {
            SpaceShuttle shuttle = Instantiate(shuttlePrefab, Vector3.zero, Quaternion.identity, regionController.GetContainer());
            // Handlers are attached only at creation, so a reused shuttle is never subscribed
            // twice.
            shuttle.OnLapFinished += RewardForLap;
            shuttle.OnHalfLapFinished += GiveCrystallsToGrab;
            shuttlePool.Add(shuttle);

            return shuttle;
        }

        public void RewardForLap(SpaceShuttle shuttle)
        {
            var data = shuttle.GetShuttleData();

            // Runs once unloading ends. It pays a reward based on the mail carried, counts
            // deliveries, zeroes the mail and empties the crate, then branches on the shuttle's
            // state.
            Action callback = () =>
            {
                shuttle.SetCanMove(true);

                double reward = Balance.GetReward((ulong) data.MailsValue);
                string rewardString = reward.ToPostfixNotation();

                fXPool.GetMoneyFX().Show(regionController.GetEarthPosition(), rewardString);
                PlayerData.DataResources.AddMoney(reward, TypeMoney.Coin, true);
                PlayerData.DataResources.AddDeliveries((ulong)data.MailsValue);

                SoundController.Play2D(addMoneySound, Tools.MusicAndSoundSettings.SoundVolume * 0.5f);

                data.MailsValue = 0;
                var crateReset = shuttle.GetCrate;
                if (crateReset != null)
                {
                    crateReset.MakeEmpty();
                }

                // A Working shuttle drops its crate and leaves space, while an Autopilot shuttle
                // keeps circling.
                if (shuttle.GetShuttleData().BusyState == TypeGameUnitStates.Working)
                {
                    crateReset?.Drop();
                    RemoveShuttle(shuttle.GetShuttleData());
                }
                else if (shuttle.GetShuttleData().BusyState == TypeGameUnitStates.Autopilot)
                {
                    shuttle.SetCanMove(true);
                }
            };


            // With no cargo, the callback runs at once and no unload timer starts.
            if (data.MailsValue <= 0)
            {
                callback();
            }
            else
            {
                SpaceCrate crate = shuttle.GetCrate;
                // The unload time scales with how full the shuttle is. Carrying 50 of 100 with a
                // load time of 4 gives 2.
                float time = (float) (data.MailsValue / data.MaxMailsValue *
                                      RemoteBalance.Values.ShuttleLoadTime);

                crate.StartFulling(time, callback);
            }
        }
        
        /// <summary>
        /// Raised each time a shuttle finishes loading resources at a planet.
        /// </summary>
        public static event Action FullCycleCompliteEvent;

        /// <summary>
        /// Load crystalls to shuttle from planet
        /// </summary>
        /// <param name="shuttle"></param>
        private void GiveCrystallsToGrab(SpaceShuttle shuttle)
        {
            var shuttleData = shuttle.GetShuttleData();
            var actualLocation = PlayerData.DataSpace.GetIdActualLocation;
            var planetResources = PlayerData.DataResources.PlanetsDataWrapper.GetResourcesOfPlanet(actualLocation);

            // The load is capped at the shuttle's capacity. A planet holding 250 with capacity 100
            // loads 100 over the full load time.
            if (planetResources >= shuttleData.MaxMailsValue)
            {
                planetResources = shuttleData.MaxMailsValue;
            }

            float time = (float)(planetResources / shuttleData.MaxMailsValue * RemoteBalance.Values.ShuttleLoadTime);

            // Full capacity is requested from the planet, and the amount returned replaces the
            // computed one. If that amount is zero or less, the shuttle moves on empty.
            planetResources = PlayerData.DataResources.PlanetsDataWrapper.RemoveResourcesFromPlanet(actualLocation, shuttleData.MaxMailsValue, time);

            if (planetResources <= 0)
            {
                shuttle.SetCanMove(true);
                return;
            }
            shuttle.GetCrate.StartFulling(time, () =>
            {
                // The mail value is set only when loading completes, not when the timer starts.
                shuttleData.MailsValue = planetResources;
                shuttle.GetCrate.MakeFull(planetResources);

                FullCycleCompliteEvent?.Invoke();
                shuttle.SetCanMove(true);
            });
        }
    }
}
