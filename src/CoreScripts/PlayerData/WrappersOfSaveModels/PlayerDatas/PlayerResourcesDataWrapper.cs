/*
 * Wraps the saved player-resources model: it keeps coin and diamond balances in working fields,
 * manages the twelve tavern slots and their units, and counts deliveries toward player levels.
 * Coin and diamond changes go through AddMoney and RemoveMoney, which raise the money events, and
 * they reach the save model only when RefreshSaveMoney copies them back. Tavern slots move from
 * Block to Price (via AddNewAvailableShipyardPlace on level-up) to Bought (via
 * TryBuyShipyardPlace), and only Bought, empty slots receive new heroes or crates when no index is
 * given. Each tavern change raises TavernRefreshedEvent, and Dispose drops every subscriber and
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnaliticsScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Game.Enums;
using Newtonsoft.Json;
using UnityEngine;
using Dordevel.Time_Management.Core;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerResourcesDataWrapper : IDisposable
    {
        /// <summary>
        /// The save model; tavern, level, delivery and flag members read and write it directly,
        /// while balances are kept apart in sCoins and sDiamond.
        /// </summary>
        private PlayerResourcesData playerResourcesData;
        private CoinsPerSecond coinsPerSecond = new CoinsPerSecond();
        public PlanetsDataWrapper PlanetsDataWrapper { get; }

        /// <summary>
        /// Copies the stored balances into the working fields and normalises the tavern slots
        /// before any other member runs.
        /// </summary>
        public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData)
        {
            this.playerResourcesData = playerResourcesData;
            PlanetsDataWrapper = new PlanetsDataWrapper(playerResourcesData.PlanetDatas);
            sCoins = playerResourcesData.Money;
            sDiamond = playerResourcesData.Diamonds;
            // Later members such as GetFreeTaverPlace and AddNewAvailableShipyardPlace read
            // TavernPlaces[i].State without a null check, so every slot must hold an object first.
            CheckTavernPlaces();
        }

        /// <summary>
        /// Working balances; every money change is made here, and the save model keeps its old
        /// values until RefreshSaveMoney runs.
        /// </summary>
        private SDouble sCoins;
        private SDouble sDiamond;
        public event Action<double, TypeMoney> AddMoneyEvent;
        public event Action<double, TypeMoney> RemoveMoneyEvent;
        public event Action<TypeMoney> ChangedMoneyValue;
        public event Action TavernRefreshedEvent;
        public event Action NumberOfDeliveriesChangedEvent;
        public event Action<PlayerLevelUpData> PlayerLevelUpEvent;

        public CoinsPerSecond CoinsPerSecond => coinsPerSecond;

        public int GetPlayerLevel => playerResourcesData.LevelOfPlayer;
        public ulong GetNumberOfMerges => playerResourcesData.NumberOfMerges;
        public ulong GetNumberOfDeliveries => playerResourcesData.NumberOfDeliveries;

        public int EnhancedBoxCount
        {
            get => playerResourcesData.enhancedBoxCount;
            set => playerResourcesData.enhancedBoxCount = value;
        }

        /// <summary>
        /// Fills each null slot with a new Block place, then forces the first OpenedTavernPlaces
        /// slots to Bought and glowing, whatever state they had. Example: with 3 opened and slots
        /// 5–11 null, slots 0–2 become Bought, 5–11 become Block, and slots 3–4 keep their stored
        /// state.
        /// </summary>
        private void CheckTavernPlaces()
        {
            int openedTavernPlaces = playerResourcesData.OpenedTavernPlaces;
            for (int i = 0; i < playerResourcesData.TavernPlaces.Length; i++)
            {
                if (playerResourcesData.TavernPlaces[i] == null)
                {
                    playerResourcesData.TavernPlaces[i] = new TavernPlace();
                    playerResourcesData.TavernPlaces[i].State = TypeStateOfTavernPlace.Block;
                }

                if (i < openedTavernPlaces)
                {
                    playerResourcesData.TavernPlaces[i].State = TypeStateOfTavernPlace.Bought;
                    playerResourcesData.TavernPlaces[i].IsGlowed = true;
                }
            }
        }

        /// <summary>
        /// Recomputes the maximum mail value of every shuttle sitting in the tavern; empty slots
        /// and other unit types are skipped.
        /// </summary>
        public void RefreshAllUnits()
        {
            for (int i = 0; i < playerResourcesData.TavernPlaces.Length; i++)
            {
                GameUnitData unitData = playerResourcesData.TavernPlaces[i].UnitData;
                if(unitData == null) continue;
                if(unitData.GetTypeGameUnit != TypeGameUnit.Shuttle) continue;
                (unitData as ShuttleGameUnitData).RefreshMaxMailValue();
            }
        }
        
        /// <summary>
        /// RemoveMoney deducts the coin price only when the balance covers it, so the slot becomes
        /// Bought and the event fires only on success; the result tells the caller whether the
        /// purchase happened.
        /// </summary>
        public bool TryBuyShipyardPlace(int idPlace)
        {
            bool isEnought = RemoveMoney(Balance.GetPriceOfShipyardPlace(idPlace), TypeMoney.Coin);
            if (isEnought)
            {
                playerResourcesData.TavernPlaces[idPlace].State = TypeStateOfTavernPlace.Bought;
                TavernRefreshedEvent?.Invoke();
            }
            
            return isEnought;
        }

        /// <summary>
        /// Turns the first Block slot in array order into a Price slot that can then be bought;
        /// returns false when no slot is still Block.
        /// </summary>
        public bool AddNewAvailableShipyardPlace()
        {
            for (int i = 0; i < playerResourcesData.TavernPlaces.Length; i++)
            {
                if (playerResourcesData.TavernPlaces[i].State == TypeStateOfTavernPlace.Block)
                {
                    playerResourcesData.TavernPlaces[i].State = TypeStateOfTavernPlace.Price;
                    TavernRefreshedEvent?.Invoke();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Ids above 11 return null.
        /// </summary>
        public TavernPlace GetTavernPlaceData(int idPlace)
        {
            if (idPlace <= 11)
            {
                return playerResourcesData.TavernPlaces[idPlace];
            }
            
            return null;
        }

        private int GetNumberOpenedTavernPlaces()
        {
            return playerResourcesData.TavernPlaces.Count(x => x != null);
        }

        public bool HasEmptyPlacesAtTheTaver() => GetFreeTaverPlace() != null;

        /// <summary>
        /// Scans indices 0–11 for the first slot that is Bought and holds no unit; null means the
        /// tavern is full or nothing is bought, which makes HasEmptyPlacesAtTheTaver false.
        /// </summary>
        private TavernPlace GetFreeTaverPlace()
        {
            for (int i = 0; i < 12; i++)
            {
                if (playerResourcesData.TavernPlaces[i].State == TypeStateOfTavernPlace.Bought &&
                    playerResourcesData.TavernPlaces[i].UnitData == null)
                {
                    return playerResourcesData.TavernPlaces[i];
                }
            }

            return null;
        }

        /// <summary>
        /// An index from 0 to 11 selects that slot outright, whatever its state, and replaces any
        /// unit in it; any other index falls back to the first free Bought slot. With no slot the
        /// call returns without creating a unit. The new shuttle takes the next unique id from
        /// DataProgress, and the refresh event fires before the immediate save.
        /// </summary>
        public void AddNewHeroToTavern(int levelHero, int index = -1, ulong xp = 1, bool upgradable = false)
        {
            TavernPlace place = index >= 0 && index < 12 ? playerResourcesData.TavernPlaces[index] : GetFreeTaverPlace();

            if (place == null)
            {
                return;
            }
            
            ShuttleGameUnitData shuttleGameUnitData = new ShuttleGameUnitData(levelHero, PlayerData.DataProgress.GetNextUniqIndexCreature);
            shuttleGameUnitData.RefreshMaxMailValue();
            place.UnitData = shuttleGameUnitData;
            place.IsUpgradable = upgradable;
            TavernRefreshedEvent?.Invoke();
            PlayerData.Save(true);
        }

        /// <summary>
        /// Same slot choice as AddNewHeroToTavern, but the crate is stamped with the current
        /// TimeController time and the method returns false when no slot was found.
        /// </summary>
        public bool AddNewCrateToTavern(int levelHero, int index = -1, ulong xp = 1)
        {
            TavernPlace place = index >= 0 && index < 12 ? playerResourcesData.TavernPlaces[index] : GetFreeTaverPlace();

            if (place == null)
            {
                return false;
            }

            double time = TimeController.Instance.GetCurrentTime();
            CrateGameUnitData crateData = new CrateGameUnitData(levelHero, PlayerData.DataProgress.GetNextUniqIndexCreature, xp, time);
            place.UnitData = crateData;
            TavernRefreshedEvent?.Invoke();
            PlayerData.Save(true);
            return true;
        }

        /// <summary>
        /// Highest id among tavern shuttles; Append(0) keeps Max from running on an empty sequence,
        /// so with no shuttles the result is 0. Example: shuttle ids 3 and 5 give 5.
        /// </summary>
        public int GetMaxExistId()
        {
            return GetAllTavernPlacesWithUnits(TypeGameUnit.Shuttle).Select(place => (place.UnitData as CreatureGameUnitData).GetId).Append(0).Max();
        }

        /// <summary>
        /// Two below GetMaxExistId: ids up to 5 give 3, and an empty tavern gives -2.
        /// </summary>
        public int GetSpawnBoxMaxId()
        {
            return GetMaxExistId() - 2;
        }

        /// <summary>
        /// Null slots and empty slots are skipped.
        /// </summary>
        public TavernPlace[] GetAllTavernPlacesWithUnits(TypeGameUnit typeGameUnit)
        {
            return playerResourcesData.TavernPlaces.Where(x => x != null && x.UnitData!=null && x.UnitData.GetTypeGameUnit == typeGameUnit).ToArray();
        }

        /// <summary>
        /// Out-of-range indices and null slots are ignored silently; unlike the add methods, this
        /// does not call PlayerData.Save.
        /// </summary>
        public void ClearPlaceAtTheTavern(int index)
        {
            if (index < 0 || index >= 12)
            {
                return;
            }

            if (playerResourcesData.TavernPlaces[index] == null)
            {
                return;
            }

            playerResourcesData.TavernPlaces[index].UnitData = null;
            TavernRefreshedEvent?.Invoke();
        }

        /// <summary>
        /// Returns false for an out-of-range index or a null slot; otherwise it overwrites any unit
        /// already there, and passing null empties the slot.
        /// </summary>
        public bool SetUnitDataToTavernPlace(GameUnitData unitData, int index)
        {
            if (index < 0 || index >= 12)
            {
                return false;
            }

            if (playerResourcesData.TavernPlaces[index] == null)
            {
                return false;
            }

            playerResourcesData.TavernPlaces[index].UnitData = unitData;
            TavernRefreshedEvent?.Invoke();
            return true;
        }

        /// <summary>
        /// Once the counter reaches the target for the current level, it resets to 0 and the level
        /// rises by one, so any surplus is discarded and one call raises at most one level.
        /// Example: target 100, counter 90, score 15 gives 105, then counter 0 and level +1, losing
        /// 5.
        /// </summary>
        public void AddDeliveries(ulong score)
        {
            playerResourcesData.NumberOfDeliveries += score;

            if (playerResourcesData.NumberOfDeliveries >= Balance.GetTargetDeliveriesForNextLevel(playerResourcesData.LevelOfPlayer))
            {
                playerResourcesData.NumberOfDeliveries = 0;
                playerResourcesData.LevelOfPlayer++;
                
                Amplitude.Instance.logEvent("player_level", new Dictionary<string, object>()
                {
                    { "level", playerResourcesData.LevelOfPlayer }
                });
                
                // The level-up data reports whether a new tavern slot and a new space place could
                // be opened, since either may already be at its limit.
                PlayerLevelUpData data = new PlayerLevelUpData();
                data.NewTavernPlaceAdded = AddNewAvailableShipyardPlace();
                data.NewArmyPlaceAdded = PlayerData.DataSpace.AddSpacePlace();
                PlayerLevelUpEvent?.Invoke(data);
            }
            
            // Raised on every call, with or without a level-up.
            NumberOfDeliveriesChangedEvent?.Invoke();
        }

        /// <summary>
        /// Coins are clamped at zero, diamonds are not; any other TypeMoney changes no balance but
        /// still raises the events.
        /// </summary>
        public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
        {
            switch (typeGoods)
            {
                case TypeMoney.Coin:
                    sCoins = sCoins + count;
                    // A negative total is clamped to zero, so adding a negative count cannot leave
                    // coins below zero.
                    sCoins = Math.Max(sCoins, 0);
                    break;
                case TypeMoney.Diamond:
                    sDiamond = sDiamond + count;
                    break;
            }

            // With visual false only the add event is skipped; ChangedMoneyValue still fires so
            // displayed totals stay current.
            if ((AddMoneyEvent != null) & visual)
            {
                AddMoneyEvent.Invoke(count, typeGoods);
            }

            ChangedMoneyValue?.Invoke(typeGoods);
        }

        public bool NoAds
        {
            get => playerResourcesData.NoAds;
            set => playerResourcesData.NoAds = value;
        }

        /// <summary>
        /// With hardRemove the balance check is skipped and the call always returns true. Otherwise
        /// it returns false without side effects when funds are short; TypeMoney.Free passes the
        /// check, changes nothing, yet still raises the events and returns true.
        /// </summary>
        public bool RemoveMoney(double count, TypeMoney typeGoods, bool visual = true, bool hardRemove = false)
        {
            if (hardRemove)
            {
                HardRemoveMoney(count, typeGoods, visual);
                return true;
            }

            if (!IsEnoughtMoneyForRemove(count, typeGoods))
            {
                return false;
            }

            switch (typeGoods)
            {
                case TypeMoney.Coin:
                    sCoins = sCoins - count;
                    break;
                case TypeMoney.Diamond:
                    sDiamond = sDiamond - count;
                    break;
            }

            if ((RemoveMoneyEvent != null) & visual)
            {
                RemoveMoneyEvent.Invoke(count, typeGoods);
            }

            ChangedMoneyValue?.Invoke(typeGoods);

            return true;
        }

        /// <summary>
        /// Floors the balance at zero instead of refusing. Example: 30 coins minus 50 gives 0,
        /// while RemoveMoneyEvent still reports 50.
        /// </summary>
        private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
        {
            switch (typeGoods)
            {
                case TypeMoney.Coin:
                    sCoins = sCoins - count;
                    if (sCoins <= 0)
                    {
                        sCoins = 0;
                    }
                    
                    break;
                case TypeMoney.Diamond:
                    sDiamond = sDiamond - count;
                    if (sDiamond <= 0)
                    {
                        sDiamond = 0;
                    }

                    break;
            }

            if ((RemoveMoneyEvent != null) & visual)
            {
                RemoveMoneyEvent.Invoke(count, typeGoods);
            }
           
            ChangedMoneyValue?.Invoke(typeGoods);
        }

        /// <summary>
        /// Free always counts as affordable; any TypeMoney without a case returns false.
        /// </summary>
        public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
        {
            switch (typeGoods)
            {
                case TypeMoney.Diamond:
                    return sDiamond >= count;
                case TypeMoney.Coin:
                    return sCoins >= count;
                case TypeMoney.Free:
                    return true;
            }

            return false;
        }

        public double Coins => sCoins;
        /// <summary>
        /// The cast to ulong drops any fractional part of the diamond balance.
        /// </summary>
        public ulong Diamonds => (ulong) sDiamond;

        /// <summary>
        /// The only place the save model's Money and Diamonds change; until it runs they hold the
        /// balances from construction or from the previous call.
        /// </summary>
        public void RefreshSaveMoney()
        {
            playerResourcesData.Diamonds = (ulong) sDiamond;
            playerResourcesData.Money = sCoins;
        }

        /// <summary>
        /// Drops all subscribers, disposes coinsPerSecond and releases the save model, so members
        /// that read it afterwards hit null references.
        /// </summary>
        public void Dispose()
        {
            AddMoneyEvent = null;
            RemoveMoneyEvent = null;
            TavernRefreshedEvent = null;
            ChangedMoneyValue = null;
            NumberOfDeliveriesChangedEvent = null;
            PlayerLevelUpEvent = null;
            coinsPerSecond.Dispose();
            coinsPerSecond = null;
            sCoins = null;
            sDiamond = null;
            playerResourcesData = null;
        }
    }
}
