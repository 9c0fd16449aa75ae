/*
 * Estimates the player's coin income per second from the shuttles in the ten party slots, and
 * scales it down when the current planet cannot supply as much as those shuttles would collect.
 * The value is read through an implicit conversion to double. That conversion also refreshes the
 * shared IsEfficent flag and raises OnNotEfficent when any shuttle is throttled. After Init,
 * CoinsPerSecondChangedEvent fires on every money gain and every counted second, so listeners can
 * read the value again. Dispose detaches the second counter.
 */
using System;
using Tools;
using UnityEngine;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    public class CoinsPerSecond: IDisposable
    {
        public event Action OnNotEfficent;
        private bool isInited;
        /// <summary>
        /// Static and reset to true on each conversion, so it stays true when no slot holds a
        /// shuttle.
        /// </summary>
        public static bool IsEfficent = false;
        public event Action CoinsPerSecondChangedEvent;

        public static implicit operator double(CoinsPerSecond obj)
        {
            //обращение к привычное обращение к свойству - переопределяем неявный каст
            double answer = 0;
            IsEfficent = true;
            for(int i = 0; i< 10; i++)
            {
                var shuttleInfo = PlayerData.DataSpace.GetShuttleUnitDataFromPartyPlace(i);
                if (shuttleInfo != null)
                {
                    // The factor depends only on the current location, so every occupied slot gets
                    // the same value.
                    var efficency = GetPlanetEfficency(PlayerData.DataSpace.GetIdActualLocation);
                    double moneyValue = Balance.GetReward((ulong)shuttleInfo.MaxMailsValue) * efficency;
                    // One round trip is a full 360-degree orbit plus loading at both ends. With
                    // orbital speed 36, multiplier 1 and load time 5, this gives 10 + 10 = 20
                    // seconds.
                    double timeToScan = (360f / Balance.GetOrbitalSpeed(shuttleInfo.GetId)
                                                   / Game.Space.SpaceShuttle.SpeedMultiplier)
                                                   + (2 * RemoteBalance.Values.ShuttleLoadTime);

                    answer += moneyValue / timeToScan;
                    // Turns false as soon as one occupied slot gets an efficiency below 1.
                    IsEfficent &= efficency == 1;
                }
            }

            if(IsEfficent == false)
            {
                PlayerData.DataResources.CoinsPerSecond.OnNotEfficent?.Invoke();
            }

            ///возвращение результат - т.е. double
            return answer;
        }

        public static double GetPlanetEfficency(int id)
        {
            var planetReward = PlayerData.DataResources.PlanetsDataWrapper.GetResourcesOfPlanet(id);
            double rewards = 0;
            for (int i = 0; i < 10; i++)
            {
                var shuttleInfo = PlayerData.DataSpace.GetShuttleUnitDataFromPartyPlace(i);
                if(shuttleInfo != null)
                {
                    double timeToScan = (360f / Balance.GetOrbitalSpeed(shuttleInfo.GetId)
                                                   / Game.Space.SpaceShuttle.SpeedMultiplier)
                                                   + (2 * RemoteBalance.Values.ShuttleLoadTime);
                    rewards += shuttleInfo.MaxMailsValue / timeToScan;
                }
            }

            // Compares planet supply with shuttle demand. Demand 20 and supply 5 yield 0.25,
            // clamped to 0..1, while demand at or below supply yields 1.
            if (rewards > planetReward)
            {
                return Math.Min(1, Math.Max(0, planetReward / rewards));
            }

            return 1;
        }

        public void Dispose()
        {
            CoinsPerSecondChangedEvent = null;
            CounterOfSecond.SecondChangedEvent -= OnSecondChanged;
        }

        public void Init()
        {
            // Repeated calls return here, so the handlers are not subscribed twice.
            if(isInited)
            {
                return;
            }

            isInited = true;
            PlayerData.DataResources.AddMoneyEvent += (double value, Game.Enums.TypeMoney typeMoney) =>
            {
                CoinsPerSecondChangedEvent?.Invoke();
            };
            CounterOfSecond.SecondChangedEvent += OnSecondChanged;
        }

        private void OnSecondChanged(ulong value)
        {
            CoinsPerSecondChangedEvent?.Invoke();
        }
    }

}
