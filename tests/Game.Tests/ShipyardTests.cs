/*
 * Exercises the shipyard grid through clicks and drags on Shipyard/PlaceN objects and checks both
 * the saved tavern data and the shown units. Data reads the unit saved at a place and UnitAt the
 * shuttle component shown there, so assertions can compare model and view. The tests cover buying
 * a priced place, sending and recalling shuttles while space is full, and moving or merging units
 * by drag.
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
    public class ShipyardTests
    {
        private static GameUnitData Data(int place) => PlayerData.DataResources.GetTavernPlaceData(place).UnitData;

        private static UnitShuttle UnitAt(GameScene scene, int place) => scene.Find("Shipyard/Place" + place).GetComponentInChildren<UnitShuttle>();

        [Fact]
        public void ClickingAPricedPlaceBuysItOnlyWithEnoughCoins()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            // Coins one short of place 3's price: the click leaves it priced and the coins
            // unchanged; eleven more make price plus 10, so buying leaves 10.
            double price = Balance.GetPriceOfShipyardPlace(3);
            resources.AddMoney(price - 1, TypeMoney.Coin);

            scene.Click("Shipyard/Place3");
            Assert.Equal(TypeStateOfTavernPlace.Price, resources.GetTavernPlaceData(3).State);
            Assert.Equal(price - 1, resources.Coins);
            Assert.NotNull(scene.Find("Shipyard/Place3/Price"));

            resources.AddMoney(11, TypeMoney.Coin);
            scene.Click("Shipyard/Place3");
            Assert.Equal(TypeStateOfTavernPlace.Bought, resources.GetTavernPlaceData(3).State);
            Assert.Equal(10, resources.Coins);
            Assert.Equal("10", scene.Text("UI/HUD/Coins"));
            Assert.Null(scene.Find("Shipyard/Place3/Price"));
            // A bought place loses its price and block markers and starts empty.
            Assert.Null(scene.Find("Shipyard/Place3/Block"));
            Assert.Null(Data(3));
        }

        [Fact]
        public void ClickingAFreeShuttleSendsItAndAgainRecallsItAndAFullSpaceKeepsItFree()
        {
            using var scene = new GameScene();
            var space = PlayerData.DataSpace;
            int failures = 0;
            space.AddingShuttleFailed += () => failures++;
            var first = (ShuttleGameUnitData)Data(0);

            // Sending a free shuttle sets it to Autopilot, puts the same data object into party
            // place 0, shows its Autopilot marker and creates a busy SpaceShuttle.
            scene.Click("Shipyard/Place0");
            Assert.Equal(TypeGameUnitStates.Autopilot, first.BusyState);
            Assert.Same(first, space.GetShuttleUnitDataFromPartyPlace(0));
            Assert.True(UnitAt(scene, 0).transform.Find("Autopilot").gameObject.activeSelf);
            Assert.True(Object.FindObjectOfType<SpaceShuttle>().IsBusy);

            // The first click opens the crate at place 1, the second tries to send that shuttle;
            // with space full it stays free and one failure is counted.
            scene.Click("Shipyard/Place1");
            scene.Click("Shipyard/Place1");
            var second = (ShuttleGameUnitData)Data(1);
            Assert.Equal(TypeGameUnitStates.Free, second.BusyState);
            Assert.Equal(1, failures);
            Assert.Equal(1, space.GetNumberOfBusyPlaces);
            Assert.False(UnitAt(scene, 1).transform.Find("Autopilot").gameObject.activeSelf);

            // Clicking the flying shuttle recalls it, freeing the busy place and removing the
            // SpaceShuttle, so the second shuttle then goes out with no new failure.
            scene.Click("Shipyard/Place0");
            Assert.Equal(TypeGameUnitStates.Free, first.BusyState);
            Assert.Equal(0, space.GetNumberOfBusyPlaces);
            Assert.False(UnitAt(scene, 0).transform.Find("Autopilot").gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<SpaceShuttle>());

            scene.Click("Shipyard/Place1");
            Assert.Equal(TypeGameUnitStates.Autopilot, second.BusyState);
            Assert.Equal(1, failures);
        }

        [Fact]
        public void DraggingMovesToEmptyPlacesMergesFreeTwinsAndIgnoresTheRest()
        {
            using var scene = new GameScene();
            // Opens the crate at place 1 into a shuttle of id 0, a twin of place 0.
            scene.Click("Shipyard/Place1");
            var moved = Data(1);

            // Onto a place that is not bought, and onto a twin that is flying: nothing changes.
            scene.Drag("Shipyard/Place1", "Shipyard/Place3");
            scene.Click("Shipyard/Place0");
            scene.Drag("Shipyard/Place1", "Shipyard/Place0");
            // Neither drag changed the model, and the dragged unit is not left faded.
            Assert.Same(moved, Data(1));
            Assert.Null(Data(3));
            Assert.Equal(0, ((ShuttleGameUnitData)Data(0)).GetId);
            Assert.False(UnitAt(scene, 1).transform.Find("Skin").GetComponent<SpriteRenderer>().color.a < 1);

            // A drag onto an empty bought place moves the same data object and its view.
            scene.Drag("Shipyard/Place1", "Shipyard/Place2");
            Assert.Null(Data(1));
            Assert.Same(moved, Data(2));
            Assert.NotNull(UnitAt(scene, 2));

            // Recalling place 0 makes both twins free, so the drag merges them into id 1 at place
            // 0, counts one hand merge and adds creature 1 to the collection.
            scene.Click("Shipyard/Place0");
            scene.Drag("Shipyard/Place2", "Shipyard/Place0");
            Assert.Null(Data(2));
            Assert.Null(UnitAt(scene, 2));
            Assert.Equal(1, ((ShuttleGameUnitData)Data(0)).GetId);
            Assert.Equal("shuttle1", UnitAt(scene, 0).transform.Find("Skin").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(1UL, PlayerData.DataStatistic.NumberOfHandMerges);
            Assert.True(PlayerData.DataProgress.CreatureCollection.IsCreatureInCollection(1));

            // A reused unit of an id that has no art shows its level.
            PlayerData.DataResources.AddNewHeroToTavern(9, 1);
            PlayerData.DataResources.AddNewHeroToTavern(9, 2);
            scene.Drag("Shipyard/Place1", "Shipyard/Place2");
            // ?. turns a missing Level label into a failed comparison rather than a null
            // reference.
            Assert.Equal("11", scene.Find("Shipyard/Place2/Item/Shuttle(Clone)/Level")?.GetComponent<TextMesh>().text);
        }
    }
}
