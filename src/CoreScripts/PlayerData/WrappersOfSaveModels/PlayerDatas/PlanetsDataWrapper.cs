using System;
using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Tools;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    /// <summary>
    /// The planets by id: drill level, manager and stock of resources. Each second of play every
    /// planet's stock grows by its production at the drill level; shuttles take from the stock.
    /// </summary>
    public class PlanetsDataWrapper : IDisposable
    {
        private List<PlanetData> planetDatas;

        public PlanetsDataWrapper(List<PlanetData> planetDatas)
        {
            this.planetDatas = planetDatas;
            CounterOfSecond.SecondChangedEvent += AddResourcesOfSecond;
        }

        private void AddResourcesOfSecond(ulong second)
        {
            for (int i = 0; i < planetDatas.Count; i++)
            {
                planetDatas[i].Resources += Balance.GetResourcesPerSecondOfPlanet(i, planetDatas[i].LevelOfBour);
            }
        }

        public int GetCountOfPlanets => planetDatas.Count;

        public double GetResourcesOfPlanet(int idPlanet) => planetDatas[idPlanet].Resources;

        /// <summary>
        /// Takes at most maxValue from the stock and returns what it took.
        /// </summary>
        public double RemoveResourcesFromPlanet(int idPlanet, double maxValue, float time)
        {
            double taken = Math.Min(planetDatas[idPlanet].Resources, maxValue);
            planetDatas[idPlanet].Resources -= taken;
            return taken;
        }

        public int GetLevelOfBourOnPlanet(int idPlanet) => planetDatas[idPlanet].LevelOfBour;

        public void AddNewLevelOfBourOnPlanet(int idPlanet, int level)
        {
            planetDatas[idPlanet].LevelOfBour = level;
        }

        public void AddNewLevelToResourcesPerSecond(int idPlanet)
        {
            planetDatas[idPlanet].LevelOfBour++;
        }

        public void AddNewPlanet(bool hasManager)
        {
            planetDatas.Add(new PlanetData { HasManager = hasManager });
        }

        public bool HasPlanetAManager(int idPlanet) => planetDatas[idPlanet].HasManager;

        public void HireManager(int idPlanet)
        {
            planetDatas[idPlanet].HasManager = true;
        }

        public void Dispose()
        {
            CounterOfSecond.SecondChangedEvent -= AddResourcesOfSecond;
            planetDatas = null;
        }
    }
}
