/*
 * Checks the player data that the game scene reads and saves: what survives a quit and a new start
 * on the same save, money removal with and without hardRemove, how units fill shipyard places, the
 * limits on space places and locations, and how the creature collection counts ids and ship
 * upgrades. Each test starts a fresh GameScene with its own save folder, and several also read the
 * HUD or shipyard objects to check that the scene follows the data at once.
 */
using CoreScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Space;
using Game.Units;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerDataTests
    {
        [Fact]
        public void QuittingAndStartingAgainKeepsCoinsPlacesUnitsSpaceAndPlanets()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            // Adding the price of place 3 plus 7 leaves exactly 7 coins once the click buys it.
            resources.AddMoney(Balance.GetPriceOfShipyardPlace(3) + 7, TypeMoney.Coin);
            scene.Click("Shipyard/Place3");
            scene.Click("Shipyard/Place0");
            resources.PlanetsDataWrapper.AddNewLevelOfBourOnPlanet(0, 3);
            resources.PlanetsDataWrapper.HireManager(0);
            Host.Run(2);
            // The planet stock is read after the run, then the location changes. After the restart
            // the stock must be unchanged, so no production is added across the quit and start.
            double stock = resources.PlanetsDataWrapper.GetResourcesOfPlanet(0);
            PlayerData.DataSpace.GoToNextLocation();

            // A restart builds new data objects, so resources is read again instead of using the
            // old reference.
            scene.Restart();
            resources = PlayerData.DataResources;
            Assert.Equal(7, resources.Coins);
            Assert.Equal("7", scene.Text("UI/HUD/Coins"));
            Assert.Equal(TypeStateOfTavernPlace.Bought, resources.GetTavernPlaceData(3).State);
            Assert.Equal(TypeStateOfTavernPlace.Block, resources.GetTavernPlaceData(4).State);
            var shuttle = Assert.IsType<ShuttleGameUnitData>(resources.GetTavernPlaceData(0).UnitData);
            Assert.IsType<CrateGameUnitData>(resources.GetTavernPlaceData(1).UnitData);
            Assert.IsType<ShuttleCrate>(scene.Find("Shipyard/Place1").GetComponentInChildren<UnitShuttle>());
            Assert.Equal(TypeGameUnitStates.Autopilot, shuttle.BusyState);
            // The restored shuttle in place 0 is the same object that space holds in its party
            // place, so the click on Place0 below recalls it.
            Assert.Same(shuttle, PlayerData.DataSpace.GetShuttleUnitDataFromPartyPlace(0));
            Assert.True(Object.FindObjectOfType<SpaceShuttle>().IsBusy);
            Assert.Equal(3, resources.PlanetsDataWrapper.GetLevelOfBourOnPlanet(0));
            Assert.True(resources.PlanetsDataWrapper.HasPlanetAManager(0));
            Assert.Equal(stock, resources.PlanetsDataWrapper.GetResourcesOfPlanet(0));
            // The session counter reaches 2 on the second start of the same save.
            Assert.Equal(2, PlayerData.DataStatistic.GetNowSession);
            Assert.Equal("planet1", scene.Find("Space/Planet/Body").GetComponent<SpriteRenderer>().sprite.name);

            // The restored flight holds the shipyard's own shuttle, so a click recalls it.
            scene.Click("Shipyard/Place0");
            Assert.Equal(0, PlayerData.DataSpace.GetNumberOfBusyPlaces);
            Assert.Equal(TypeGameUnitStates.Free, shuttle.BusyState);
        }

        [Fact]
        public void MoneyIsRemovedOnlyWhenThereIsEnoughUnlessRemovedHard()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            int removed = 0;
            resources.RemoveMoneyEvent += (value, type) => removed++;
            resources.AddMoney(10, TypeMoney.Coin);
            resources.AddMoney(3, TypeMoney.Diamond);

            // A removal above the balance returns false, changes nothing and raises no
            // RemoveMoneyEvent.
            Assert.False(resources.RemoveMoney(11, TypeMoney.Coin));
            Assert.False(resources.RemoveMoney(4, TypeMoney.Diamond));
            Assert.Equal(0, removed);
            Assert.True(resources.RemoveMoney(4, TypeMoney.Coin));
            Assert.Equal("6", scene.Text("UI/HUD/Coins"));
            // Removing the Free kind succeeds but leaves coins at 6.
            Assert.True(resources.RemoveMoney(100, TypeMoney.Free));
            Assert.Equal(6, resources.Coins);

            // hardRemove succeeds above the balance and stops at zero: 6 - 50 gives 0 coins, and 3
            // - 5 gives 0 diamonds.
            Assert.True(resources.RemoveMoney(50, TypeMoney.Coin, hardRemove: true));
            Assert.True(resources.RemoveMoney(5, TypeMoney.Diamond, hardRemove: true));
            Assert.Equal(0, resources.Coins);
            Assert.Equal(0UL, resources.Diamonds);
            // Four events: coin 4, Free 100 and the two hard removals, so every successful call
            // raises it, the Free one included.
            Assert.Equal(4, removed);
        }

        [Fact]
        public void UnitsGoToTheirPlaceOrTheFirstFreeBoughtOneAndPlacesAreClearedSetAndUnlocked()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;

            // Places 0 and 1 are already taken, so the new hero goes to place 2, the first free
            // bought place. After that, no free bought place is left.
            resources.AddNewHeroToTavern(3);
            var hero = Assert.IsType<ShuttleGameUnitData>(resources.GetTavernPlaceData(2).UnitData);
            Assert.Equal(3, hero.GetId);
            Assert.NotNull(scene.Find("Shipyard/Place2").GetComponentInChildren<UnitShuttle>());
            Assert.False(resources.HasEmptyPlacesAtTheTaver());
            Assert.False(resources.AddNewCrateToTavern(1));
            // With no free bought place, AddNewHeroToTavern(1) returns nothing to check and leaves
            // place 3 empty.
            resources.AddNewHeroToTavern(1);
            Assert.Null(resources.GetTavernPlaceData(3).UnitData);

            // A place given by index takes the unit whatever its state.
            Assert.True(resources.AddNewCrateToTavern(2, 3));
            var crate = Assert.IsType<CrateGameUnitData>(resources.GetTavernPlaceData(3).UnitData);
            Assert.Equal(2, crate.GetId);
            Assert.NotEqual(hero.GetUniqId, crate.GetUniqId);
            Assert.IsType<ShuttleCrate>(scene.Find("Shipyard/Place3").GetComponentInChildren<UnitShuttle>());

            // Clearing index 12, past the last place, changes nothing, and setting a unit there
            // returns false.
            resources.ClearPlaceAtTheTavern(2);
            resources.ClearPlaceAtTheTavern(12);
            Assert.Null(resources.GetTavernPlaceData(2).UnitData);
            Assert.Null(scene.Find("Shipyard/Place2").GetComponentInChildren<UnitShuttle>());
            Assert.False(resources.SetUnitDataToTavernPlace(hero, 12));
            Assert.True(resources.SetUnitDataToTavernPlace(hero, 2));
            Assert.Same(hero, resources.GetTavernPlaceData(2).UnitData);

            // Raising the rocket class's max-mails level changes MaxMailsValue only after
            // RefreshAllUnits. It then becomes GetMaxMails(3, 2).
            PlayerData.DataProgress.GetRocketClassData(0).LevelOfMaxMailValues = 2;
            resources.RefreshAllUnits();
            Assert.Equal(Balance.GetMaxMails(3, 2), hero.MaxMailsValue);

            // Places 4 to 11 open one per call with a price. A ninth call returns false, so there
            // are 12 places.
            for (int place = 4; place < 12; place++)
            {
                Assert.True(resources.AddNewAvailableShipyardPlace());
                Assert.Equal(TypeStateOfTavernPlace.Price, resources.GetTavernPlaceData(place).State);
            }
            Assert.NotNull(scene.Find("Shipyard/Place11/Price"));
            Assert.False(resources.AddNewAvailableShipyardPlace());
        }

        [Fact]
        public void SpaceTakesShuttlesUpToItsOpenedPlacesAndLocationsStopAtTwo()
        {
            using var scene = new GameScene();
            var space = PlayerData.DataSpace;
            var first = new ShuttleGameUnitData(0, 100);
            var second = new ShuttleGameUnitData(0, 101);
            ShuttleGameUnitData removed = null;
            space.RemovedShuttle += x => removed = x;

            // Space starts with one place, so the second shuttle is not added. Removing it raises
            // no RemovedShuttle, while removing the first one does.
            space.AddShuttleToSpace(first);
            space.AddShuttleToSpace(second);
            Assert.Equal(1, space.GetNumberOfBusyPlaces);
            Assert.False(space.IsThereAFreePlaceInTheSpace);
            space.RemoveShuttleFromSpace(second);
            Assert.Null(removed);
            space.RemoveShuttleFromSpace(first);
            Assert.Same(first, removed);
            Assert.True(space.IsThereAFreePlaceInTheSpace);

            // Nine more space places reach the limit of 10, and a tenth call returns false.
            for (int i = 1; i < 10; i++)
                Assert.True(space.AddSpacePlace());
            Assert.False(space.AddSpacePlace());
            Assert.Equal(10, space.GetNumberOfAvailableSpacePlaces);

            int changed = 0;
            space.LocationChangedEvent += () => changed++;
            // Moving to location 1 gives planet 1 a manager and shows the "planet1" sprite.
            space.GoToNextLocation();
            Assert.Equal(1, space.GetIdActualLocation);
            Assert.True(PlayerData.DataResources.PlanetsDataWrapper.HasPlanetAManager(1));
            Assert.Equal("planet1", scene.Find("Space/Planet/Body").GetComponent<SpriteRenderer>().sprite.name);
            // The third call leaves the location at 2 with three planets and raises no event, so
            // changed stays at 2.
            space.GoToNextLocation();
            space.GoToNextLocation();
            Assert.Equal(2, space.GetIdActualLocation);
            Assert.Equal(3, PlayerData.DataResources.PlanetsDataWrapper.GetCountOfPlanets);
            Assert.Equal(2, changed);
        }

        [Fact]
        public void TheCollectionTakesEachIdOnceAndCountsOnlyRaisedShipUpgrades()
        {
            using var scene = new GameScene();
            var collection = PlayerData.DataProgress.CreatureCollection;
            var path = PlayerData.DataProgress.UsersPathData;
            int opened = 0;
            collection.NewHeroOpenedEvent += id => opened++;

            // The second add of id 2 is ignored. The event fires once while two ids are counted,
            // so adding id 0 raised no event.
            collection.TryAddCreatureToCollection(2);
            collection.TryAddCreatureToCollection(2);
            collection.TryAddCreatureToCollection(0);
            Assert.Equal(1, opened);
            Assert.Equal(2, collection.GetNumberOfCreaturesInColletion);

            // Only raises count: going from 0 to 3 adds 3, lowering to 1 adds none, and raising to
            // 2 adds 1, giving 4. The stored level still follows the last call, 2.
            collection.SetLevelOfShipUgrade(2, 3);
            collection.SetLevelOfShipUgrade(2, 1);
            collection.SetLevelOfShipUgrade(2, 2);
            Assert.Equal(4, path.NumberOfBoughtShipUpgrades);
            Assert.Equal(2, collection.GetCreatureCollectionItem(2).UpgradeLevel);

            // The first shuttle counts as sent only once the planet was tapped too.
            path.SetFirstShuttleAsSended();
            // SetFirstShuttleAsSended alone leaves WasFirstShuttleSended false until
            // SetPlanetAsTapped is also called.
            Assert.False(path.WasFirstShuttleSended());
            path.SetPlanetAsTapped();
            Assert.True(path.WasFirstShuttleSended());
        }
    }
}
