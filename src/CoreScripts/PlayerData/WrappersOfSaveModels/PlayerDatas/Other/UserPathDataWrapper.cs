/*
 * Gives read and write access to progress flags and to the bought ship upgrade counter stored in
 * the wrapped save model. The setters run no checks and raise no events.
 */
using Game.Enums;
using System;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other
{
    public class UserPathDataWrapper : IDisposable
    {
        private SaveModels.PlayerDatas.UserPathData userPathData;

        public UserPathDataWrapper(SaveModels.PlayerDatas.UserPathData userPathData)
        {
            this.userPathData = userPathData;
        }

        public bool WasPlanetTapped => userPathData.PlanetWasTapped;
        public void SetPlanetAsTapped()
        {
            userPathData.PlanetWasTapped = true;
        }

        public bool WasFirstShuttleSended()
        {
            // Returns true only when the planet was also tapped, whatever the stored shuttle flag
            // says.
            return userPathData.PlanetWasTapped & userPathData.FirstShuttleSended;
        }

        public void SetFirstShuttleAsSended()
        {
            userPathData.FirstShuttleSended = true;
        }

        public event Action UserPathStateChangedEvent;

        private void Refresh()
        {
            UserPathStateChangedEvent?.Invoke();
        }

        public int NumberOfBoughtShipUpgrades
        {
            get => userPathData.NumberOfBoughtShipUpgrades;
            set => userPathData.NumberOfBoughtShipUpgrades = value;
        }

        public void Dispose()
        {
            
        }
    }
}
