/*
 * Wraps the saved space model, which holds ten shuttle places of which only the first
 * OpenedSpacePlaces are usable, along with the current location id. The constructor re-links the
 * stored shuttles to the matching shuttle objects in the tavern, so the space places and the
 * tavern slots point at the same objects. The other members fill and empty the usable places, open
 * more of them up to ten, and advance the location, and they raise events for listeners. Location
 * changes are also reported to Analitics through a handler the constructor subscribes.
 */
using System;
using System.Linq;
using AnaliticsScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerSpaceDataWrapper : IDisposable
    {
        private PlayerSpaceData spaceData;


        public event Action AddingShuttleFailed;
        public event Action LocationChangedEvent;
        public event Action ChangedSpacePlacesEvent;

        public event Action<ShuttleGameUnitData> RemovedShuttle;

        /// <summary>
        /// The constructor subscribes Analitics.LocationWasOpened, so the event has that handler
        /// until Dispose clears it.
        /// </summary>
        public void LocationChangedEventInvoke()
        {
            LocationChangedEvent();
        }

        public PlayerSpaceDataWrapper(PlayerSpaceData spaceData, PlayerResourcesData playerResourcesData)
        {
            this.spaceData = spaceData;
            SynchronizeReferences(playerResourcesData);

            LocationChangedEvent += Analitics.LocationWasOpened;
        }

        /// <summary>
        /// For each occupied space place, searches the tavern for a shuttle with the same unique id
        /// and puts that tavern object in the place. Each tavern shuttle's maximum mail is
        /// refreshed on every pass, once per occupied space place.
        /// </summary>
        private void SynchronizeReferences(PlayerResourcesData playerResourcesData)
        {
            for (int i = 0; i < 10; i++)
            {   
                if (spaceData.Places[i] != null)
                {
                    for (int j = 0; j < playerResourcesData.TavernPlaces.Length; j++)
                    {
                        if (playerResourcesData.TavernPlaces[j] != null)
                        {
                            if (playerResourcesData.TavernPlaces[j].UnitData != null)
                            {
                                if (playerResourcesData.TavernPlaces[j].UnitData is ShuttleGameUnitData shuttleData)
                                {
                                    shuttleData.RefreshMaxMailValue();
                                    if (shuttleData.GetUniqId == spaceData.Places[i].GetUniqId)
                                    {
                                        spaceData.Places[i] = shuttleData;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only indices below the opened count are examined. Example: with 3 opened and places 0–2
        /// occupied, this is false even if place 3 is empty.
        /// </summary>
        public bool IsThereAFreePlaceInTheSpace
        {
            get
            {
                bool isSucces = false;
                for (int i = 0; i < 10; i++)
                {
                    if (i == GetNumberOfAvailableSpacePlaces)
                    {
                        break;
                    }

                    if (GetShuttleUnitDataFromPartyPlace(i) == null)
                    {
                        isSucces = true;
                        break;
                    }
                }

                return isSucces;
            }
        }

        /// <summary>
        /// Takes the first empty usable place; when all are full, nothing changes and no event
        /// fires, and FailToAddShuttle must be called separately to report it.
        /// </summary>
        public void AddShuttleToSpace(ShuttleGameUnitData shuttleData)
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == GetNumberOfAvailableSpacePlaces)
                {
                    break;
                }

                if (spaceData.Places[i] == null)
                {
                    spaceData.Places[i] = shuttleData;
                    ChangedSpacePlacesEvent?.Invoke();
                    return;
                }
            }
        }

        /// <summary>
        /// Searches only the usable places, and raises ChangedSpacePlacesEvent before
        /// RemovedShuttle.
        /// </summary>
        public void RemoveShuttleFromSpace(ShuttleGameUnitData shuttleData)
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == GetNumberOfAvailableSpacePlaces)
                {
                    break;
                }

                if (spaceData.Places[i] == shuttleData)
                {
                    spaceData.Places[i] = null;
                    ChangedSpacePlacesEvent?.Invoke();
                    RemovedShuttle?.Invoke(shuttleData);
                    return;
                }
            }
        }
        
        public ShuttleGameUnitData GetShuttleUnitDataFromPartyPlace(int id)
        {
            return spaceData.Places[id];
        }

        public ShuttleGameUnitData[] GetAllShuttlesOfClass(int idClass)
        {
            return spaceData.Places.Where(x => x != null && x.ShuttleClass == idClass).ToArray();
        }

        /// <summary>
        /// The location id stops at 2. Each step also adds a new planet through the resources
        /// wrapper before listeners are notified.
        /// </summary>
        public void GoToNextLocation()
        {
            if (spaceData.ActualIdLocation < 2)
            {
                spaceData.ActualIdLocation++;
                PlayerData.DataResources.PlanetsDataWrapper.AddNewPlanet(true);
                LocationChangedEvent?.Invoke();
            }
        }

        public void FailToAddShuttle()
        {
            AddingShuttleFailed?.Invoke();
        }

        /// <summary>
        /// Derived from the planet count rather than ActualIdLocation. Example: 3 planets give id
        /// 2.
        /// </summary>
        public int GetIdActualLocation => PlayerData.DataResources.PlanetsDataWrapper.GetCountOfPlanets - 1;

        /// <summary>
        /// Counts occupied places among the usable ones only.
        /// </summary>
        public int GetNumberOfBusyPlaces
        {
            get
            {
                int busy = 0;
                for (int i = 0; i < 10; i++)
                {
                    if (i == GetNumberOfAvailableSpacePlaces)
                    {
                        break;
                    }

                    if (GetShuttleUnitDataFromPartyPlace(i) != null)
                    {
                        busy++;
                    }
                }

                return busy;
            }
        }

        public int GetNumberOfAvailableSpacePlaces => spaceData.OpenedSpacePlaces;

        /// <summary>
        /// Returns false once ten places are open; otherwise it opens one more and notifies
        /// listeners.
        /// </summary>
        public bool AddSpacePlace()
        {
            if (spaceData.OpenedSpacePlaces >= 10)
            {
                return false;
            }

            spaceData.OpenedSpacePlaces++;
            ChangedSpacePlacesEvent?.Invoke();
            return true;
        }

        public void Dispose()
        {
            LocationChangedEvent = null;
            ChangedSpacePlacesEvent = null;
        }
    }
}
