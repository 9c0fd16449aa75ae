/*
 * Builds the example's two scenes in code and registers them with Host, with "ads" and
 * "DordevelAdsTestScene2" sharing one builder. Each builder makes its root objects through Node,
 * which leaves them inactive. It then hangs children, components and prefabs under them, fills
 * serialized fields by reflection through Set, and attaches button listeners through ButtonTo. The
 * roots are switched on only at the end, so every reference is in place before any component
 * wakes. Prefab registers an object with Host as a prefab rather than a scene object. Sprites and
 * clips are plain objects that carry only a name, and clips also a one-second length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dordevel;
using Dordevel.Example;
using Game;
using Game.Planets;
using Game.Space;
using Game.Space.FX;
using Game.Tavern;
using Game.Tavern.InteractiveLogics;
using Game.Units;
using Tools;
using UI;
using UI.Elements;
using UI.GameUI;
using UI.Popups.Controllers;
using UnityEngine;
using UnityEngine.UI;
using CoreScripts.BaseScripts;

namespace Example
{
    /// <summary>
    /// Builds in code the scenes that Unity would load: objects, components, prefabs, the fields set
    /// as the editor would, buttons wired to the scripts' methods, blank sprites and sounds.
    /// </summary>
    public static class SceneBuilder
    {
        public static void RegisterScenes()
        {
            // Start calls this before LoadScene, so the scene name given on the command line must
            // be one of these three.
            Host.RegisterScene("game", BuildGame);
            Host.RegisterScene("ads", BuildAds);
            Host.RegisterScene("DordevelAdsTestScene2", BuildAds);
        }

        public static void BuildGame()
        {
            // Every object in this list is an inactive root; the list grows with the later roots
            // and is activated as a whole at the end.
            var roots = new List<GameObject> { Camera(), Sdk(), Sounds(), Node("Clock", null, typeof(CounterOfSecond)) };
            // Ten shuttle sprites (shuttle0 to shuttle9) and three planet sprites, both paired
            // with crystals resource sprites by index.
            var shuttles = Database("Shuttles", "shuttle", 10, "crystals");
            var planets = Database("Planets", "planet", 3, "crystals");

            // UI: the HUD and the popups.
            var ui = Node("UI", null, typeof(GameSceneUIController));
            var popups = Node("Popups", ui, typeof(GameScenePopupController));
            var hud = Node("HUD", ui, typeof(GameSceneUIManager));
            // Label returns a GameObject; Set turns it into the component type the field declares,
            // so the field gets that object's component.
            Set(hud, "coinsText", Label("Coins", hud));
            Set(hud, "coinsPerSecondText", Label("CoinsPerSecond", hud));
            Set(hud, "levelText", Label("Level", hud));
            Set(hud, "deliveriesText", Label("Deliveries", hud));
            Set(hud, "popupController", popups);
            // The method group is bound now to the GameSceneUIManager instance Node added, so the
            // button calls that instance.
            ButtonTo("UpgradesButton", hud, Get<GameSceneUIManager>(hud).OpenUpgradesPopup);
            Set(ui, "gameSceneUI", hud);
            Set(ui, "gameScenePopupController", popups);

            // Popup must run before any lookup of its children, such as Close later, because it
            // creates Window and Close.
            var levelUp = Popup<PlayerLevelUpPopup>("LevelUpPopup", popups);
            Set(levelUp, "levelText", Label("Level", levelUp));
            Set(levelUp, "grid1", Node("Grid1", levelUp));
            Set(levelUp, "grid2", Node("Grid2", levelUp));
            Set(levelUp, "tavernPlace", Node("NewPlace", levelUp));
            SetSound(levelUp, "levelUpSound", "level_up");

            var upgrade = Popup<UpgradePopup>("UpgradePopup", popups);
            Set(upgrade, "units", shuttles);
            Set(upgrade, "leftUnitView", Node("Unit", upgrade, typeof(Image)));
            Set(upgrade, "rightUnitView", Node("NextUnit", upgrade, typeof(Image)));
            ButtonTo("Yes", upgrade, Get<UpgradePopup>(upgrade).PressYes);

            var planetUpgrade = Popup<PlanetUpgradePopup>("PlanetUpgradePopup", popups);
            var planetPopup = Get<PlanetUpgradePopup>(planetUpgrade);
            Set(planetUpgrade, "planetDB", planets);
            Set(planetUpgrade, "planetImage", Node("Planet", planetUpgrade, typeof(Image)));
            Set(planetUpgrade, "managerBuyButton", BuyButton("HireManager", planetUpgrade));
            Set(planetUpgrade, "drillLevelText", Label("DrillLevel", planetUpgrade));
            Set(planetUpgrade, "drillProductionText", Label("Production", planetUpgrade));
            Set(planetUpgrade, "drillNextText", Label("Gain", planetUpgrade));
            Set(planetUpgrade, "drillBuyButton", BuyButton("Buy", planetUpgrade));
            // Find locates the Close child that Popup created; Set passes a Transform through as
            // is, or swaps it for its GameObject if the field wants one.
            Set(planetUpgrade, "closeButton", planetUpgrade.transform.Find("Close"));
            var modes = new[] { "x1", "x10", "x100", "Max" };
            // Each button captures its own index, so x1 calls SetMode(0) and Max calls SetMode(3).
            // The Image added through ButtonTo is what the field stores. ToArray builds the
            // buttons here and gives the array value that reflection assigns.
            Set(planetUpgrade, "modalButtons", modes.Select((mode, i) =>
                Get<Image>(ButtonTo(mode, planetUpgrade, () => planetPopup.SetMode(i), typeof(Image)))).ToArray());
            Set(planetUpgrade, "modalSprites", new[] { Sprite("mode"), Sprite("mode_selected") });

            var store = Popup<UpgradesPopup>("UpgradesPopup", popups);
            var planetsContent = Node("Planets", store);
            var rocketsContent = Node("Rockets", store);
            Set(store, "planetsStoreItemPrefab", StoreItem<PlanetUpgradeStoreItem>("PlanetItem"));
            Set(store, "rocketsStoreItemPrefab", StoreItem<ClassRocketsUpgradeStoreItem>("RocketClassItem"));
            // Each Items container gets a RectTransform; both are named Items, but they sit under
            // different parents.
            Set(store, "planetsContainerTransform", Node("Items", planetsContent, typeof(RectTransform)));
            Set(store, "rocketsContainerTransform", Node("Items", rocketsContent, typeof(RectTransform)));
            Set(store, "planetsContent", planetsContent);
            Set(store, "rocketsContent", rocketsContent);
            ButtonTo("PlanetsTab", store, Get<UpgradesPopup>(store).OpenPlanetsTab);
            ButtonTo("RocketsTab", store, Get<UpgradesPopup>(store).OpenRocketsTab);
            Set(popups, "playerLevelUpPopup", levelUp);
            Set(popups, "upgradePopup", upgrade);
            Set(popups, "planetUpgradePopup", planetUpgrade);
            Set(popups, "upgradesPopup", store);

            // Space: the region with its orbit and planet, the shuttle and crate pools, the money effects.
            var space = Node("Space", null, typeof(SpaceController), typeof(SpaceObjectsPool), typeof(FXPool));
            var region = Node("Region", space, typeof(RegionController), typeof(Region));
            // With the region at (0, 4.5, 0) and the end point at local (3.5, 0, 0), the end point
            // sits at world (3.5, 4.5, 0), which is MaxR from the region's centre.
            region.transform.position = new Vector3(0, 4.5f, 0);
            var endPoint = Node("EndPoint", region);
            endPoint.transform.localPosition = new Vector3(3.5f, 0, 0);
            Set(region, "orbitArray", new[]
            {
                new Orbit
                {
                    DashCount = 12, EndPoint = endPoint.transform, FrontOrbitColor = Color.white,
                    BackOrbitColor = new Color(1, 1, 1, 0.5f), MinR = 2.5f, MaxR = 3.5f
                }
            });
            Set(region, "planetTargets", new[] { Node("PlanetTarget", region).transform });
            var planet = Node("Planet", space, typeof(PlanetObject), typeof(FlyingCycleAnimation));
            var planetBody = Node("Body", planet, typeof(SpriteRenderer));
            Set(planet, "planetsDataBase", planets);
            Set(planet, "planetRenderer", planetBody);
            Set(planet, "target", planetBody.transform);
            Set(planet, "sinValue", 0.1f);
            // The region list holds the Region component on this same node.
            Set(region, "regions", new[] { Get<Region>(region) });
            Set(region, "orbitDashPrefab", Prefab("Dash", typeof(SpriteRenderer)));
            Set(region, "planets", new[] { Get<PlanetObject>(planet) });
            Set(region, "stopSign", Node("StopSign", region, typeof(SpriteRenderer)).transform);
            Set(region, "guiController", popups);

            var spaceShuttle = Prefab("SpaceShuttle", typeof(SpaceShuttle), typeof(SpriteRenderer));
            Set(spaceShuttle, "spriteDB", shuttles);
            // Passing the prefab itself makes Set store its own SpriteRenderer.
            Set(spaceShuttle, "renderer", spaceShuttle);
            var crate = Prefab("SpaceCrate", typeof(SpaceCrate));
            var crystals = Node("Crystals", crate);
            Node("Sprite", crystals, typeof(SpriteRenderer));
            var bar = Node("ProgressBar", crate, typeof(ProgressBar));
            Set(bar, "fill", Node("Fill", bar, typeof(SpriteRenderer)).transform);
            Set(crate, "planetsInfo", planets);
            // A Vector3 is not a GameObject or Component, so Set stores it unchanged.
            Set(crate, "targetPivot", new Vector3(0, -1.5f, 0));
            Set(crate, "crystalls", crystals);
            Set(crate, "loadText", Node("Load", crate, typeof(TextMesh)));
            Set(crate, "progressBar", bar);
            Set(space, "cratePrefab", crate);
            var moneyEffect = Prefab("MoneyFX", typeof(TextEffect));
            var group = Node("Group", moneyEffect, typeof(RendererGroup));
            Set(moneyEffect, "group", group);
            Set(moneyEffect, "effectText", Node("Text", group, typeof(TMPro.TextMeshPro)));
            Set(space, "fxContainer", space.transform);
            Set(space, "moneyEffectPrefab", moneyEffect);
            Set(space, "regionController", region);
            Set(space, "shuttlePrefab", spaceShuttle);
            Set(space, "spacePool", space);
            Set(space, "fXPool", space);
            SetSound(space, "addMoneySound", "money");
            SetSound(space, "sendShipSound", "send_ship");
            SetSound(space, "returnShipSound", "return_ship");

            // The shipyard: 12 places made from the place prefab, and the unit prefabs.
            var shipyard = Node("Shipyard", null, typeof(TavernController));
            // The place prefab's interactiveLogicOfTavernCell below is set to the place itself, so
            // it resolves to whichever of these components matches the field's type.
            var place = Prefab("Place", typeof(TavernCell), typeof(TavernCellInteractiveLogicWrapper), typeof(BoxCollider2D));
            Set(place, "interactiveLogicOfTavernCell", place);
            Set(place, "placeForItem", Node("Item", place).transform);
            Set(place, "price", Node("Price", place, typeof(TextMesh)));
            Set(place, "block", Node("Block", place, typeof(SpriteRenderer)));
            Set(place, "Glow", Node("Glow", place, typeof(SpriteRenderer)));
            // Glow starts fully transparent.
            Get<SpriteRenderer>(place.transform.Find("Glow").gameObject).color = new Color(1, 1, 1, 0);
            Set(place, "upgradeIndicator", Node("UpgradeIndicator", place, typeof(SpriteRenderer)).transform);
            Set(shipyard, "popupController", popups);
            Set(shipyard, "prefabOfTavernCell", place);
            Set(shipyard, "parentOfTavernCells", shipyard.transform);
            // Twelve copies of the prefab's TavernCell are made under the shipyard, named Place0
            // to Place11. The list holds the copies' components, and they stay inactive until the
            // shipyard root is activated.
            Set(shipyard, "tavernCells", Enumerable.Range(0, 12).Select(i =>
            {
                var cell = UnityEngine.Object.Instantiate(Get<TavernCell>(place), shipyard.transform);
                cell.name = "Place" + i;
                return cell;
            }).ToList());

            var game = Node("Game", null, typeof(GameSceneController));
            Set(game, "gameSceneUIController", ui);
            Set(game, "fxPool", space);
            Set(game, "spaceController", space);
            Set(game, "tavernController", shipyard);
            // The shuttle and crate unit prefabs both read the shuttle database.
            Set(game, "shuttlePrefab", Unit<UnitShuttle>("Shuttle", shuttles));
            Set(game, "cratePrefab", Unit<ShuttleCrate>("Crate", shuttles));

            // As a loaded scene: every object is in place before the first Awake.
            roots.AddRange(new[] { space, shipyard, ui, game });
            foreach (var root in roots)
                root.SetActive(true);
        }

        /// <summary>
        /// The SDK's example scene: its controller with a text, an image, a receiver and a button
        /// for each of its public methods.
        /// </summary>
        public static void BuildAds()
        {
            var roots = new List<GameObject> { Camera(), Sdk() };
            var example = Node("AdsExample", null, typeof(EvvovioAdsController));
            var controller = Get<EvvovioAdsController>(example);
            controller.textField = Get<Text>(Label("Text", example));
            controller.buttonText = Get<Text>(Label("ButtonText", example));
            controller.image = Get<Image>(Node("Image", example, typeof(Image)));
            controller.Receiver = Get<MopubReceiver>(Node("Receiver", example, typeof(MopubReceiver)));
            // Only public instance methods declared on the controller itself get a button named
            // after them. Each button invokes its method on this controller with no arguments, and
            // each loop iteration captures its own method.
            foreach (var method in typeof(EvvovioAdsController).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                ButtonTo(method.Name, example, () => method.Invoke(controller, null));
            roots.Add(example);
            foreach (var root in roots)
                root.SetActive(true);
        }

        private static GameObject Camera()
        {
            var camera = Node("Main Camera", null, typeof(Camera));
            // At z -10 the camera sits in front of the scene objects, which stay at z 0.
            camera.transform.position = new Vector3(0, 0, -10);
            Get<Camera>(camera).orthographicSize = 10;
            return camera;
        }

        private static GameObject Sdk()
        {
            return Node("SDK", null, typeof(DordevelAds), typeof(AnalyticsManager));
        }

        /// <summary>
        /// The sound controller with its 3D source prefab, and the sounds list asset it loads.
        /// </summary>
        private static GameObject Sounds()
        {
            var list = ScriptableObject.CreateInstance<SoundsList>();
            // These four names match the ones SetSound uses, and the list is registered under
            // "SoundsListAsset".
            list.All = new[] { "money", "send_ship", "return_ship", "level_up" }
                .Select(name => new SoundItem { Name = name, Audio = new AudioClip { name = name, length = 1 } }).ToList();
            Host.AddResource("SoundsListAsset", list);
            var sounds = Node("Sounds", null, typeof(SoundController));
            Set(sounds, "prefab3DSound", Prefab("Sound3D", typeof(AudioSource)));
            return sounds;
        }

        /// <summary>
        /// A prefab of unit art: sprites NAME0.., their names, and the crystals of each.
        /// </summary>
        private static DataBaseOfUnits Database(string name, string sprite, int count, string resource)
        {
            var database = Prefab(name, typeof(DataBaseOfUnits));
            Set(database, "unknownUnit", Sprite("unknown"));
            // For "shuttle" with count 10, the sprites run shuttle0 to shuttle9 and the names
            // below run "shuttle 1" to "shuttle 10".
            Set(database, "db", Enumerable.Range(0, count).Select(i => Sprite(sprite + i)).ToArray());
            Set(database, "names", Enumerable.Range(0, count).Select(i => sprite + " " + (i + 1)).ToArray());
            Set(database, "resources", Enumerable.Range(0, count).Select(i =>
                new DataBaseOfUnits.UnitResource { apart = new Sprite[0], union = Sprite(resource + i) }).ToArray());
            return Get<DataBaseOfUnits>(database);
        }

        private static T Unit<T>(string name, DataBaseOfUnits database) where T : UnitShuttle
        {
            var unit = Prefab(name, typeof(T));
            Set(unit, "level", Node("Level", unit, typeof(TextMesh)));
            Set(unit, "skin", Node("Skin", unit, typeof(SpriteRenderer)));
            Set(unit, "dataBaseOfUnits", database);
            Set(unit, "autopilotStatus", Node("Autopilot", unit, typeof(SpriteRenderer)));
            Set(unit, "workingStatus", Node("Working", unit, typeof(SpriteRenderer)));
            // The status children exist for the fields but start hidden in the prefab.
            unit.transform.Find("Autopilot").gameObject.SetActive(false);
            unit.transform.Find("Working").gameObject.SetActive(false);
            return Get<T>(unit);
        }

        private static T StoreItem<T>(string name) where T : StoreItem
        {
            var item = Prefab(name, typeof(T));
            Set(item, "buyButton", BuyButton("Buy", item));
            Set(item, "levelText", Label("Level", item));
            return Get<T>(item);
        }

        /// <summary>
        /// An inactive popup with its growing window and close button.
        /// </summary>
        private static GameObject Popup<T>(string name, GameObject parent) where T : UI.Popups.Core.AnimatedPopups.ScaleGrowingPopup
        {
            var popup = Node(name, parent);
            // Deactivating the popup itself keeps it hidden after its root is activated; the
            // component is added while it is inactive.
            popup.SetActive(false);
            popup.AddComponent<T>();
            Set(popup, "window", Node("Window", popup).transform);
            ButtonTo("Close", popup, Get<T>(popup).Close);
            return popup;
        }

        private static GameObject BuyButton(string name, GameObject parent)
        {
            var button = Node(name, parent, typeof(BuyButton), typeof(Text));
            // The price text is the Text on the button's own node, and the Button added next sits
            // on that node as well.
            Set(button, "priceText", button);
            ButtonTo(null, button, Get<BuyButton>(button).OnPress);
            return button;
        }

        private static GameObject ButtonTo(string name, GameObject parent, Action onClick, params Type[] components)
        {
            // With no name the parent itself becomes the button. An existing Button is reused, so
            // listeners add up rather than replace one another.
            var button = name == null ? parent : Node(name, parent, components);
            (Get<Button>(button) ?? button.AddComponent<Button>()).onClick.AddListener(onClick);
            return button;
        }

        private static GameObject Label(string name, GameObject parent)
        {
            return Node(name, parent, typeof(Text));
        }

        private static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        private static GameObject Prefab(string name, params Type[] components)
        {
            var prefab = new GameObject(name);
            // Children made with Node under a prefab stay part of it; the prefab is never
            // activated here.
            Host.MakePrefab(prefab);
            foreach (var type in components)
                prefab.AddComponent(type);
            return prefab;
        }

        /// <summary>
        /// A new object under the parent (a scene root, inactive until the scene is built, when none).
        /// </summary>
        private static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var node = new GameObject(name);
            // Only roots are deactivated; children keep their own active flag but stay inactive
            // while their root is.
            if (parent == null)
                node.SetActive(false);
            else
                node.transform.SetParent(parent.transform, false);
            foreach (var type in components)
                node.AddComponent(type);
            return node;
        }

        private static T Get<T>(GameObject node)
        {
            return node.GetComponent<T>();
        }

        private static void SetSound(GameObject node, string field, string sound)
        {
            // Held as object so that, if SoundName is a value type, SetValue changes this boxed
            // instance, which is what Set then assigns.
            object name = new SoundName();
            typeof(SoundName).GetField("name", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(name, sound);
            Set(node, field, name);
        }

        /// <summary>
        /// Sets a serialized field on the node's component that declares it, as the editor would; a
        /// GameObject value becomes the field's component type when the field is not a GameObject.
        /// </summary>
        private static void Set(GameObject node, string field, object value)
        {
            // Components are searched in order, and for each one its type and then every base
            // type, with DeclaredOnly so that private fields of base classes are found. The first
            // declaring type wins. If no component declares the field, an ArgumentException names
            // the field and the node.
            foreach (var component in node.GetComponents<Component>())
            {
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    var info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (info == null) continue;
                    if (value is GameObject source && info.FieldType != typeof(GameObject))
                        value = source.GetComponent(info.FieldType);
                    else if (value is Component part && info.FieldType == typeof(GameObject))
                        value = part.gameObject;
                    info.SetValue(component, value);
                    return;
                }
            }

            throw new ArgumentException($"no field {field} on {node.name}");
        }
    }
}
