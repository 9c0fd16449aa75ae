/*
 * Drives a fresh GameScene per test through clicks, simulated time and direct PlayerData calls,
 * then checks the texts, sprites and saved state of the planet upgrade, upgrades store, crate
 * offer and level-up popups. Paths join a popup root constant with a child name, and the small
 * helpers read or grant state on planet 0 and the tavern places. Host.Run advances game time so
 * delayed effects such as sounds, glows and ad rewards can land before they are checked. The popup
 * counter test subscribes to a static event and must unsubscribe, and the health HUD test builds
 * its objects outside any GameScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Units;
using TMPro;
using UI.Popups.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PopupTests
    {
        private const string Planet = "UI/Popups/PlanetUpgradePopup/";
        private const string Store = "UI/Popups/UpgradesPopup/";
        /// <summary>
        /// Unlike the other roots, Offer has no trailing slash, so each use adds "/" before the
        /// child name.
        /// </summary>
        private const string Offer = "UI/Popups/UpgradePopup";
        private const string LevelUp = "UI/Popups/LevelUpPopup/";

        private static void Coins(double coins) => PlayerData.DataResources.AddMoney(coins, TypeMoney.Coin);

        private static int DrillLevel => PlayerData.DataResources.PlanetsDataWrapper.GetLevelOfBourOnPlanet(0);

        /// <summary>
        /// Adds exactly the deliveries the current level needs, so each call raises the player
        /// level by one; the level-up test counts levels this way.
        /// </summary>
        private static void LevelUpOnce() =>
            PlayerData.DataResources.AddDeliveries(Balance.GetTargetDeliveriesForNextLevel(PlayerData.DataResources.GetPlayerLevel));

        /// <summary>
        /// The cast throws if the place holds no creature unit, so a wrong place fails the test at
        /// once.
        /// </summary>
        private static int IdAt(int place) => ((CreatureGameUnitData)PlayerData.DataResources.GetTavernPlaceData(place).UnitData).GetId;

        /// <summary>
        /// Alpha of a shipyard place's glow sprite; the tests read above 0.5 as glowing and 0 as
        /// dark.
        /// </summary>
        private static float Glow(GameScene scene, int place) =>
            scene.Find($"Shipyard/Place{place}/Glow").GetComponent<SpriteRenderer>().color.a;

        [Fact]
        public void TappingThePlanetOpensItsPopupThatBuysDrillLevelsAndTheManager()
        {
            using var scene = new GameScene();
            var planets = PlayerData.DataResources.PlanetsDataWrapper;
            scene.Click("Space/Planet");

            Assert.True(PlayerData.DataProgress.UsersPathData.WasPlanetTapped);
            // At drill level 0 with no coins: production 1, gain per level 0.19, one level priced
            // 40, manager priced 500.
            Assert.Equal(new[] { "0 lvl", "1", "+0.19", "40", "500" },
                new[] { "DrillLevel", "Production", "Gain", "Buy", "HireManager" }.Select(x => scene.Text(Planet + x)));

            // Both purchases fail at zero coins and leave level, manager and coins unchanged.
            scene.Click(Planet + "Buy");
            scene.Click(Planet + "HireManager");
            Assert.Equal(0, DrillLevel);
            Assert.False(planets.HasPlanetAManager(0));
            Assert.Equal(0, PlayerData.DataResources.Coins);

            Coins(2300);
            // x10 prices ten levels: Buy reads 1.7K and, after buying, 595.22 of the 2300 coins
            // remain, so the ten levels cost 1704.78.
            scene.Click(Planet + "x10");
            Assert.Equal("1.7K", scene.Text(Planet + "Buy"));
            Assert.Equal("+5.19", scene.Text(Planet + "Gain"));
            scene.Click(Planet + "Buy");
            Assert.Equal(10, DrillLevel);
            Assert.Equal(595.22, PlayerData.DataResources.Coins, 2);
            // 6.19 is the old production 1 plus the announced gain 5.19.
            Assert.Equal("6.19", scene.Text(Planet + "Production"));
            double stock = planets.GetResourcesOfPlanet(0);
            // Ten seconds at 6.19 per second add about 61.9; allowing 9 to 11 seconds' worth
            // absorbs frame timing.
            Host.Run(10);
            Assert.InRange(planets.GetResourcesOfPlanet(0) - stock, 9 * 6.19, 11 * 6.2);

            double coins = PlayerData.DataResources.Coins;
            // Hiring takes exactly Balance.GetManagerPrice(0) and removes the button.
            scene.Click(Planet + "HireManager");
            Assert.True(planets.HasPlanetAManager(0));
            Assert.Equal(coins - Balance.GetManagerPrice(0), PlayerData.DataResources.Coins, 6);
            Assert.Null(scene.Find(Planet + "HireManager"));
        }

        [Fact]
        public void MaxModeBuysWhatTheCoinsCoverFollowsTheCoinsWhileOpenAndIsRemembered()
        {
            using var scene = new GameScene();
            scene.Click("Space/Planet");
            var buy = scene.Find(Planet + "Buy").GetComponent<Text>();
            // With no coins Max shows the one-level price 40; after 100 coins it shows 92, the
            // cost of what 100 covers, so the label follows coins while open.
            scene.Click(Planet + "Max");
            Assert.Equal("40", buy.text);
            Coins(100);
            Assert.Equal("92", buy.text);

            // Once closed, the label stays at 92 although coins grow to 200.
            scene.Click(Planet + "Close");
            Coins(100);
            Assert.Equal("92", buy.text);

            // Restart keeps saved data: Max is still selected, and 200 coins buy three levels for
            // 159.6, leaving 40.4.
            scene.Restart();
            scene.Click("Space/Planet");
            Assert.Equal("mode_selected", scene.Find(Planet + "Max").GetComponent<Image>().sprite.name);
            Assert.Equal("mode", scene.Find(Planet + "x1").GetComponent<Image>().sprite.name);
            Assert.Equal("159.6", scene.Text(Planet + "Buy"));
            scene.Click(Planet + "Buy");
            Assert.Equal(3, DrillLevel);
            Assert.Equal(40.4, PlayerData.DataResources.Coins, 6);

            Coins(1000);
            // Back on x1 exactly one more level is bought, and the level label reads 4 lvl.
            scene.Click(Planet + "x1");
            scene.Click(Planet + "Buy");
            Assert.Equal(4, DrillLevel);
            Assert.Equal("4 lvl", scene.Text(Planet + "DrillLevel"));
        }

        [Fact]
        public void TheStoreSellsOneDrillLevelAPlanetAndRocketClassLevelsForEveryShuttle()
        {
            using var scene = new GameScene();
            // Adds a second unit at place 2, so the rocket class upgrade has two shuttles to
            // change.
            PlayerData.DataResources.AddNewHeroToTavern(3, 2);
            scene.Click("UI/HUD/UpgradesButton");
            const string planetItem = Store + "Planets/Items/PlanetItem(Clone)/";
            const string classItem = Store + "Rockets/Items/RocketClassItem(Clone)/";
            // The store opens on the planets tab, with the rockets tab hidden.
            Assert.Null(scene.Find(Store + "Rockets"));
            Assert.Equal("0 lvl", scene.Text(planetItem + "Level"));

            scene.Click(planetItem + "Buy");
            Assert.Equal(0, DrillLevel);
            // 150 coins buy one level for 40, leaving 110, and the next level is priced 52.
            Coins(150);
            scene.Click(planetItem + "Buy");
            Assert.Equal(1, DrillLevel);
            Assert.Equal(110, PlayerData.DataResources.Coins, 6);
            Assert.Equal("52", scene.Text(planetItem + "Buy"));

            scene.Click(Store + "RocketsTab");
            Assert.Null(scene.Find(Store + "Planets"));
            // The first rocket class level costs 100, leaving 10, and sets both shuttles' mail
            // values to 12.5 and 100; the second click, with 10 coins, changes nothing.
            Assert.Equal("100", scene.Text(classItem + "Buy"));
            scene.Click(classItem + "Buy");
            Assert.Equal(1, PlayerData.DataProgress.GetRocketClassData(0).LevelOfMaxMailValues);
            Assert.Equal(10, PlayerData.DataResources.Coins, 6);
            var shuttles = PlayerData.DataResources.GetAllTavernPlacesWithUnits(TypeGameUnit.Shuttle)
                .Select(x => ((ShuttleGameUnitData)x.UnitData).MaxMailsValue);
            Assert.Equal(new[] { 12.5, 100 }, shuttles);
            scene.Click(classItem + "Buy");
            Assert.Equal(1, PlayerData.DataProgress.GetRocketClassData(0).LevelOfMaxMailValues);

            scene.Click(Store + "Close");
            // Reopening must rebuild the lists without duplicating items: each holds one child.
            scene.Click("UI/HUD/UpgradesButton");
            Assert.Equal(1, scene.Find(Store + "Planets/Items").transform.childCount);
            // scene.Find gave null for the inactive Rockets tab, so it is reached from the shared
            // parent by Transform.Find, which also finds inactive children.
            Assert.Equal(1, scene.Find(Store + "Planets").transform.parent.Find("Rockets/Items").childCount);
        }

        [Fact]
        public void OpeningACrateLeavesAShuttleOfItsIdAndOnlyMiddleIdsOfferTheNextForARewardedAd()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            // A unit of id 5 on place 0 lifts the highest crate id to 3.
            resources.AddNewHeroToTavern(5, 0);
            Assert.Equal(3, resources.GetSpawnBoxMaxId());

            // Place1 starts with a crate; clicking opens it into a real shuttle of id 0, not a
            // crate, and id 0 brings no offer.
            scene.Click("Shipyard/Place1");
            Assert.Equal(0, IdAt(1));
            Assert.Equal("shuttle0", scene.Find("Shipyard/Place1/Item").GetComponentInChildren<SpriteRenderer>().sprite.name);
            Assert.IsNotType<ShuttleCrate>(scene.Find("Shipyard/Place1").GetComponentInChildren<UnitShuttle>());
            // A crate of id 2 opens to id 2, also without the offer popup.
            resources.AddNewCrateToTavern(2, 2);
            scene.Click("Shipyard/Place2");
            Assert.Equal(2, IdAt(2));
            Assert.Null(scene.Find(Offer));

            resources.AddNewCrateToTavern(1, 2);
            Host.Run(0.5f);
            // A crate of id 1 opens with the offer, showing its own shuttle and the next id's art.
            scene.Click("Shipyard/Place2");
            Assert.Equal(1, IdAt(2));
            Assert.Equal("shuttle1", scene.Find(Offer + "/Unit").GetComponent<Image>().sprite.name);
            Assert.Equal("shuttle2", scene.Find(Offer + "/NextUnit").GetComponent<Image>().sprite.name);

            // Yes runs the rewarded ad; half a second later the place holds id 2 with matching
            // sprite, and the offer is gone.
            scene.Click(Offer + "/Yes");
            Host.Run(0.5f);
            Assert.Equal(2, IdAt(2));
            Assert.Equal("shuttle2", scene.Find("Shipyard/Place2").GetComponentInChildren<UnitShuttle>().GetComponentInChildren<SpriteRenderer>().sprite.name);
            Assert.Null(scene.Find(Offer));
        }

        [Fact]
        public void ALevelUpShowsTheLevelAndWhatItOpenedThenPlaysItsSoundWhenOpened()
        {
            using var scene = new GameScene();
            // True only while an AudioSource under Sounds is playing the level_up clip.
            bool SoundPlays() => scene.Find("Sounds").GetComponentsInChildren<AudioSource>()
                .Any(x => x.isPlaying && x.clip.name == "level_up");
            bool Shown(string name) => scene.Find(LevelUp + name) != null;

            // Level 2 shows Grid1 and NewPlace but not Grid2; the sound starts after a short
            // delay, so it is silent at once and playing at 0.3 s.
            LevelUpOnce();
            Assert.Equal("2", scene.Text(LevelUp + "Level"));
            Assert.True(Shown("Grid1") && Shown("NewPlace"));
            Assert.False(Shown("Grid2"));
            Assert.False(SoundPlays());
            Host.Run(0.3f);
            Assert.True(SoundPlays());

            // Eight more level-ups reach level 10, where Grid1 still shows but NewPlace does not.
            for (int i = 0; i < 8; i++)
                LevelUpOnce();
            Assert.Equal("10", scene.Text(LevelUp + "Level"));
            Assert.True(Shown("Grid1"));
            Assert.False(Shown("NewPlace"));

            // At level 11 none of the three sections shows.
            LevelUpOnce();
            Assert.False(Shown("Grid1") || Shown("NewPlace") || Shown("Grid2"));
        }

        [Fact]
        public void PopupsAreCountedAndAPricedPlaceGlowsOnceWhenNoneIsOpen()
        {
            using var scene = new GameScene();
            var counts = new List<int>();
            // Kept in a variable so the same delegate can be removed from the static event in
            // finally; otherwise later tests would keep adding to this list.
            Action<int> record = counts.Add;
            BasePopup.NumberOfPopupsChangedEvent += record;
            try
            {
                // With no popup open, place 3 glows within 0.3 s; after two more seconds and a
                // popup opened and closed it stays dark, so the glow is shown once.
                Host.Run(0.3f);
                Assert.True(Glow(scene, 3) > 0.5f);
                Host.Run(2);
                scene.Click("Space/Planet");
                scene.Click(Planet + "Close");
                Host.Run(0.3f);
                Assert.Equal(0, Glow(scene, 3));

                // The second planet click adds no popup, so store and level-up make three; place 4
                // stays dark while they are open and glows after all close.
                scene.Click("Space/Planet");
                scene.Click("Space/Planet");
                scene.Click("UI/HUD/UpgradesButton");
                LevelUpOnce();
                Assert.Equal(3, BasePopup.GetCountPopups);
                Host.Run(0.3f);
                Assert.Equal(0, Glow(scene, 4));
                scene.Click(Planet + "Close");
                scene.Click(Store + "Close");
                scene.Click(LevelUp + "Close");
                Host.Run(0.3f);
                Assert.True(Glow(scene, 4) > 0.5f);
                // Trace: planet opens 1, closes 0, planet again 1, store 2, level-up 3, then the
                // three closes give 2, 1, 0.
                Assert.Equal(new[] { 1, 0, 1, 2, 3, 2, 1, 0 }, counts);
            }
            finally
            {
                BasePopup.NumberOfPopupsChangedEvent -= record;
            }
        }

        [Fact]
        public void TheHealthHudShowsTheShareAsTheBarWidthAndBothValues()
        {
            var hud = new GameObject("Hud").AddComponent<UnitHealthHud>();
            var bar = new GameObject("Bar").transform;
            var text = new GameObject("Text").AddComponent<TextMeshPro>();
            // The bar and text are private fields of UnitHealthHud, filled by reflection.
            foreach (var (field, value) in new (string, object)[] { ("hud", bar), ("hudText", text) })
                typeof(UnitHealthHud).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hud, value);
            try
            {
                // 30 of 120 scales the bar's x to 0.25 with y and z kept at 1; large values are
                // shortened to 1.5K and 2.5M.
                hud.SetFillAmmount(30, 120);
                Assert.Equal(new Vector3(0.25f, 1, 1), bar.localScale);
                Assert.Equal("30 / 120", text.text);
                hud.SetFillAmmount(1500, 2500000);
                Assert.Equal("1.5K / 2.5M", text.text);
            }
            finally
            {
                // Runs even if an assertion fails, since no GameScene is disposed here.
                Host.Reset();
            }
        }
    }
}
