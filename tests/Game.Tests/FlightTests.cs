/*
 * Drives a started game scene through the host to check what the player sees in flight. One test
 * sends the first shipyard shuttle on its orbit and checks the load it takes from planet 0, the
 * coins, deliveries, sound and HUD texts a lap gives, and its recall. Another crosses the level
 * target. A third checks the coins-per-second warning once a second shuttle asks more than the
 * planet makes. The last checks the 2D and 3D sound pools. Each test opens its own GameScene and
 * advances game time only through Host.Run and Host.Frame, so every assertion reads state right
 * after those frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using Game.Space;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class FlightTests
    {
        /// <summary>
        /// Steps one frame at a time until the condition holds, for at most 2000 frames. It then
        /// asserts the condition, so a condition never met fails the test instead of looping
        /// forever.
        /// </summary>
        private static void FrameUntil(Func<bool> done)
        {
            for (int i = 0; i < 2000 && !done(); i++)
                Host.Frame();
            Assert.True(done());
        }

        [Fact]
        public void AFlyingShuttleOrbitsLoadsAtHalfALapAndDeliversEachLap()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            var planets = resources.PlanetsDataWrapper;
            var data = (ShuttleGameUnitData)resources.GetTavernPlaceData(0).UnitData;

            planets.AddNewLevelOfBourOnPlanet(0, 1);
            double stock = planets.GetResourcesOfPlanet(0);
            Host.Run(1.5f);
            // After 1.5 s the stock grows by exactly one per-second amount, not 1.5 times it, to
            // six decimals.
            Assert.Equal(stock + Balance.GetResourcesPerSecondOfPlanet(0, 1), planets.GetResourcesOfPlanet(0), 6);

            scene.Click("Shipyard/Place0");
            var shuttle = Object.FindObjectOfType<SpaceShuttle>();
            Host.Run(1);
            Vector3 position = shuttle.transform.localPosition;
            float angle = (float)(Math.Atan2(position.y, position.x) * 180 / Math.PI);
            // The shuttle's angle in degrees from the x axis, one second after launch, must lie
            // between 62.4 (30 + 32.4) and 69.6 (30 + 39.6). Its position must also match the
            // region's orbit function at that angle.
            Assert.InRange(angle, 30 + 0.9f * 36, 30 + 1.1f * 36);
            Vector3 orbit = Object.FindObjectOfType<RegionController>().OrbitalFunction(data.ShuttleClass, angle);
            Assert.Equal(orbit.x, position.x, 3);
            Assert.Equal(orbit.y, position.y, 3);

            // before is read just ahead of each frame, so the handler, fired inside the frame,
            // computes the stock taken in that frame. taken starts at -1, so the loop ends on the
            // first half lap.
            double before = 0, taken = -1;
            shuttle.OnHalfLapFinished += x => taken = before - planets.GetResourcesOfPlanet(0);
            for (int i = 0; i < 2000 && taken < 0; i++)
            {
                before = planets.GetResourcesOfPlanet(0);
                Host.Frame();
            }

            // The planet held more than a full load, so the amount taken must equal the shuttle's
            // full capacity, MaxMailsValue.
            Assert.True(before > data.MaxMailsValue);
            Assert.Equal(data.MaxMailsValue, taken);
            // The null-conditional gives null for a missing sprite, so the equality fails rather
            // than throwing.
            Assert.Equal("crystals0", Object.FindObjectOfType<SpaceCrate>().transform.Find("Crystals/Sprite").GetComponent<SpriteRenderer>().sprite?.name);

            FrameUntil(() => resources.Coins > 0);
            // The coins must equal the reward for one full load, and the deliveries counter grows
            // by the number of mails, not by one per lap.
            double reward = Balance.GetReward((ulong)data.MaxMailsValue);
            Assert.Equal(reward, resources.Coins);
            Assert.Equal((ulong)data.MaxMailsValue, resources.GetNumberOfDeliveries);
            Assert.Equal(0, data.MailsValue);
            Assert.Contains(scene.Find("Space").GetComponentsInChildren<TMPro.TextMeshPro>(), x => x.text == reward.ToPostfixNotation());
            Assert.Contains(scene.Find("Sounds").GetComponentsInChildren<AudioSource>(), x => x.isPlaying && x.clip.name == "money");
            Assert.Equal(reward.ToPostfixNotation(), scene.Text("UI/HUD/Coins"));
            Assert.Equal($"{data.MaxMailsValue}/{Balance.GetTargetDeliveriesForNextLevel(1)}", scene.Text("UI/HUD/Deliveries"));
            // The per-second label is checked only after one more second has run.
            Host.Run(1);
            Assert.Equal(((double)resources.CoinsPerSecond).ToPostfixNotation() + "/s", scene.Text("UI/HUD/CoinsPerSecond"));

            // Autopilot goes on; a Working shuttle comes back after its lap.
            Assert.True(shuttle.IsBusy);
            Assert.Equal(TypeGameUnitStates.Autopilot, data.BusyState);
            scene.Click("Shipyard/Place0");
            Assert.True(Object.FindObjectOfType<SpaceController>().TryAddShuttle(data));
            Assert.Equal(TypeGameUnitStates.Working, data.BusyState);
            FrameUntil(() => resources.Coins > reward);
            Assert.Equal(TypeGameUnitStates.Free, data.BusyState);
            Assert.Equal(0, PlayerData.DataSpace.GetNumberOfBusyPlaces);
            Assert.False(shuttle.IsBusy);
        }

        [Fact]
        public void ReachingTheTargetDeliveriesRaisesTheLevelAndOpensAPlaceAndASpacePlace()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            ulong target = Balance.GetTargetDeliveriesForNextLevel(1);
            // Starting 10 deliveries short of the target, the first shuttle's deliveries within 15
            // s must raise the level to 2. The counter then starts again at 0.
            resources.AddDeliveries(target - 10);
            Assert.Equal($"{target - 10}/{target}", scene.Text("UI/HUD/Deliveries"));

            scene.Click("Shipyard/Place0");
            Host.Run(15);
            Assert.Equal(2, resources.GetPlayerLevel);
            Assert.Equal(0UL, resources.GetNumberOfDeliveries);
            Assert.Equal("2", scene.Text("UI/HUD/Level"));
            Assert.Equal($"0/{Balance.GetTargetDeliveriesForNextLevel(2)}", scene.Text("UI/HUD/Deliveries"));
            Assert.NotNull(scene.Find("UI/Popups/LevelUpPopup"));
            // Level 2 gives place 4 a price and leaves place 5 blocked.
            Assert.Equal(TypeStateOfTavernPlace.Price, resources.GetTavernPlaceData(4).State);
            Assert.Equal(Balance.GetPriceOfShipyardPlace(4).ToPostfixNotation(true), scene.Find("Shipyard/Place4/Price").GetComponent<TextMesh>().text);
            Assert.Equal(TypeStateOfTavernPlace.Block, resources.GetTavernPlaceData(5).State);

            // After two clicks on Place1, space holds two shuttles, which the space place opened
            // by the level allows.
            scene.Click("Shipyard/Place1");
            scene.Click("Shipyard/Place1");
            Assert.Equal(2, PlayerData.DataSpace.GetNumberOfBusyPlaces);
        }

        [Fact]
        public void CoinsPerSecondSignalsAPlanetThatCannotSupplyItsShuttles()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            int signals = 0;
            resources.CoinsPerSecond.OnNotEfficent += () => signals++;

            scene.Click("Shipyard/Place0");
            Host.Run(1.5f);
            Assert.Equal(0, signals);
            double one = resources.CoinsPerSecond;
            Assert.True(one > 0);

            // A shuttle of rocket class 1 asks far more than the one planet makes.
            resources.AddNewHeroToTavern(5, 2);
            PlayerData.DataSpace.AddSpacePlace();
            scene.Click("Shipyard/Place2");
            Host.Run(1);
            Assert.True(signals > 0);
            Assert.Equal(Color.red, scene.Find("UI/HUD/CoinsPerSecond").GetComponent<UnityEngine.UI.Text>().color);
            double both = resources.CoinsPerSecond;
            Assert.Equal(both.ToPostfixNotation() + "/s", scene.Text("UI/HUD/CoinsPerSecond"));
            // Coins per second with both shuttles stays between the single-shuttle value and the
            // reward for one full load of the new shuttle.
            Assert.InRange(both, one, Balance.GetReward((ulong)((ShuttleGameUnitData)resources.GetTavernPlaceData(2).UnitData).MaxMailsValue));
        }

        [Fact]
        public void SoundsPlayByNameTakingOverABusySourceAndA3DSoundGoesBackToItsPool()
        {
            using var scene = new GameScene();
            var sources = scene.Find("Sounds/Parent 2D").GetComponentsInChildren<AudioSource>();

            // One call per 2D source fills every source with "money" at half volume. The next call
            // must take over exactly one busy source.
            for (int i = 0; i < sources.Length; i++)
                SoundController.Play2D("money", 0.5f);
            Assert.All(sources, x => Assert.True(x.isPlaying && x.clip.name == "money" && x.volume == 0.5f));
            SoundController.Play2D("send_ship");
            Assert.Single(sources, x => x.isPlaying && x.clip.name == "send_ship" && x.volume == 1);
            Assert.Throws<KeyNotFoundException>(() => SoundController.Play2D("unknown"));

            var place = scene.Find("Space/Planet").transform;
            // The 3D sound is moved under the given transform at the given local offset.
            SoundController.Play3D("level_up", 0.5f, place, new Vector3(1, 2, 0));
            var item = place.GetComponentInChildren<Sound3DItem>();
            Assert.True(item.IsPlaying);
            Assert.Equal("level_up", item.GetComponent<AudioSource>().clip.name);
            Assert.Equal(1, item.transform.localPosition.x, 5);
            Assert.Equal(2, item.transform.localPosition.y, 5);
            // After six Play3D calls onto place, only five items sit under it.
            for (int i = 0; i < 5; i++)
                SoundController.Play3D("money", 0.5f, place, Vector3.zero);
            Assert.Equal(5, place.GetComponentsInChildren<Sound3DItem>().Length);

            // After 0.6 s the first clip has ended, and its item has gone back under "Parent 3D".
            Host.Run(0.6f);
            Assert.False(item.IsPlaying);
            Assert.Equal("Parent 3D", item.transform.parent.name);
            Assert.Empty(place.GetComponentsInChildren<Sound3DItem>());

            // A source destroyed with its object is made again; Refresh takes back those playing elsewhere.
            var holder = new GameObject("Holder");
            SoundController.Play3D("money", 5, holder.transform, Vector3.zero);
            Object.DestroyImmediate(holder);
            for (int i = 0; i < 5; i++)
                SoundController.Play3D("money", 5, place, Vector3.zero);
            Assert.Equal(5, place.GetComponentsInChildren<Sound3DItem>().Length);
            Object.FindObjectOfType<SoundController>().Refresh();
            Assert.Empty(place.GetComponentsInChildren<Sound3DItem>());
        }
    }
}
