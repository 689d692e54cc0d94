// The engine's part: builds the scenes "MainMenu" and "Outdoors" in code, wired as Unity's inspector would wire them.
// Prefabs are blank placeholders: an object, a collider and the game's scripts that the code looks up on it; no art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer indices for objects built here: Scenery for scatter bodies, Item for pick-up objects,
    /// and IgnoreRaycast for storm clouds and builder pieces. 2 is the index of Unity's built-in
    /// Ignore Raycast layer.
    /// </summary>
    const int Scenery = 8, Item = 9, IgnoreRaycast = 2;

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Outdoors", Outdoors);
    }

    // One helper makes an object; With sets a component's fields as the inspector would.
    static GameObject Obj(string name, Transform parent = null, Vector3 at = default, string tag = null, int layer = 0, bool active = true)
    {
        var g = new GameObject(name) { layer = layer };
        // Passing false keeps local values, so `at` is an offset from the parent. A child made
        // under an object that is not in the scene is handed to Engine.Prefab as well, like its
        // parent.
        if (parent != null) g.transform.SetParent(parent, false);
        if (parent != null && !Engine.InScene(parent.gameObject)) Engine.Prefab(g);
        g.transform.localPosition = at;
        if (tag != null) g.tag = tag;
        // Activation comes last, after layer, parent, position and tag are set.
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// The setter runs on the freshly added component before it is returned, so the values it sets
    /// replace the defaults and calls can be chained.
    /// </summary>
    static T With<T>(this GameObject g, Action<T> set = null) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }
    static GameObject Solid(this GameObject g, Vector3 size, bool trigger = false, Vector3 center = default)
    {
        // Builds a box collider plus a renderer. trigger makes the box a trigger instead of solid,
        // and center offsets the box from the pivot.
        g.With<BoxCollider>(c => { c.size = size; c.center = center; c.isTrigger = trigger; });
        g.With<MeshRenderer>();
        return g;
    }
    static Button OnClick(this GameObject g, UnityAction call) { var b = g.With<Button>(); b.onClick.AddListener(call); return b; }
    static UnityEvent Event(UnityAction call) { var e = new UnityEvent(); e.AddListener(call); return e; }
    /// <summary>
    /// Looks only at non-public instance fields on the runtime type. A private field declared on a
    /// base class isn't found by GetField this way.
    /// </summary>
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    static GameObject Place(GameObject prefab, Vector3 at)
    {
        // Instantiate names the copy with "(Clone)" appended. Resetting the name to the prefab's
        // lets Program.Find match the plain name.
        var g = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
        g.name = prefab.name;
        return g;
    }
    /// <summary>
    /// A two-key gradient running from low at 0 to high at 1.
    /// </summary>
    static Gradient Grad(Color low, Color high) => new Gradient { colorKeys = new[] { new GradientColorKey(low, 0), new GradientColorKey(high, 1) } };
    /// <summary>
    /// Every material made here gets a "_Dissolve" float; only the teleport effect passes 1, and
    /// all others use 0.
    /// </summary>
    static Material Mat(string name, float dissolve = 0) { var m = new Material { name = name }; m.SetFloat("_Dissolve", dissolve); return m; }
    /// <summary>A placeholder scatter: a root and a first child that carries the collider, on the Scenery layer.</summary>
    static GameObject Scatter(string name, Vector3 size, Action<GameObject> model = null)
    {
        var root = Obj(name);
        // The body is raised by half its height so the box's bottom rests on the root's origin: a
        // size.y of 4 gives local y 2, spanning 0 to 4. Only the body is on the Scenery layer.
        // model adds scripts to the body, while the caller's later With calls go on the root.
        var body = Obj(name + " Model", root.transform, new Vector3(0, size.y / 2, 0), layer: Scenery).Solid(size);
        model?.Invoke(body);
        return Engine.Prefab(root);
    }

    static void MainMenu()
    {
        // The tag lets Camera.main find this camera.
        Obj("Main Camera", tag: "MainCamera").With<Camera>();
        var canvas = Obj("Canvas").transform;
        var splash = Obj("Splash", canvas);
        splash.With<TMP_Text>();
        // The splash object carries both the TMP text and SplashText with three messages.
        splash.With<SplashText>(s => s.Messages = new[] { "Now with storms!", "Mind the dune carvers.", "Bring a scanner." });

        var seed = Obj("Seed", canvas).With<InputField>();
        // SeedInput is given the InputField built just above.
        Obj("Seed Input", canvas).With<SeedInput>(s => s.field = seed);

        var settings = Obj("Settings", canvas).With<Settings>();
        // Each dropdown and toggle is stored on Settings and also wired to a Settings method. A
        // console "set" on these controls therefore calls that method through onValueChanged.
        settings.textureDropdown = Obj("Texture Quality", canvas).With<Dropdown>();
        settings.textureDropdown.onValueChanged.AddListener(settings.SetTextureQuality);
        settings.WaterToggle = Obj("Water Quality", canvas).With<Toggle>();
        settings.WaterToggle.onValueChanged.AddListener(settings.SetGoodWater);
        settings.PPToggle = Obj("Post Processing", canvas).With<Toggle>();
        settings.PPToggle.onValueChanged.AddListener(settings.SetPP);
        // Fullscreen is only wired as a listener and is not kept in a Settings field.
        Obj("Fullscreen", canvas).With<Toggle>().onValueChanged.AddListener(settings.SetFullscreen);

        var scenes = Obj("Scene Switcher", canvas).With<SceneSwitchFunctions>();
        Obj("Play", canvas).OnClick(scenes.Play);
        // Within one click, the save file is emptied before Play runs.
        Obj("New Game", canvas).OnClick(() => { SaveData.MakeEmptySaveFile(); scenes.Play(); });
        Obj("Quit", canvas).OnClick(scenes.Quit);

        // The start and end are packed as year, month and day in a Vector3Int.
        Obj("Winter Decorations", canvas).With<ShowBetweenDates>(s => { s.StartDate = new Vector3Int(2020, 12, 1); s.EndDate = new Vector3Int(2020, 12, 31); });
    }

    static void Outdoors()
    {
        // ---- Prefabs ----
        var hitEffect = Engine.Prefab(Obj("Hit Effect"));
        var swing = Engine.Prefab(Obj("Swing"));
        var explosion = Engine.Prefab(Obj("Explosion Effect"));
        var decal = Engine.Prefab(Obj("Explosion Decal"));
        decal.With<DecalDestroyer>();
        var tpEffect = Obj("Teleport Effect");
        // The dissolve material is set before the object becomes a prefab, so every copy starts
        // with _Dissolve at 1.
        tpEffect.With<MeshRenderer>().sharedMaterial = Mat("Dissolve", 1);
        Engine.Prefab(tpEffect);
        var splashEffect = Engine.Prefab(Obj("Splash Effect"));

        // Items by ID: a world object to pick up and the button that shows it in a slot.
        var items = new GameObject[40];
        GameObject MakeItem(int id, string name, Action<GameObject> button = null, Action<GameObject> world = null)
        {
            // Each world item is a 0.5 box on the Item layer with a Rigidbody, so a copy placed
            // 0.25 above a surface rests on it.
            var worldItem = Obj(name, layer: Item).Solid(Vector3.one * 0.5f);
            worldItem.With<Rigidbody>();
            world?.Invoke(worldItem);
            var itemButton = Obj(name + " Button");
            itemButton.With<Image>();
            // The slot button and the world item point at each other: Spawn.DroppedItem leads to
            // the world item, and ResourcePickup.ItemButton leads back to the button.
            itemButton.With<Spawn>(s => { s.DroppedItem = worldItem; s.Message = name; });
            button?.Invoke(itemButton);
            worldItem.With<ResourcePickup>(p => { p.ItemID = id; p.ItemButton = Engine.Prefab(itemButton); });
            // Stores the prefab under its ID and returns it, so callers can keep a local name as
            // well.
            return items[id] = Engine.Prefab(worldItem);
        }
        var thrownGrenade = Obj("Thrown Grenade").Solid(Vector3.one * 0.3f);
        thrownGrenade.With<Rigidbody>();
        // This is the thrown copy, separate from the Grenade item (ID 12). It counts down 3 and
        // can't be detonated by hand.
        thrownGrenade.With<Explosive>(e => { e.baseDamage = 20; e.maxRange = 5; e.Countdown = 3; e.CanManuallyDetonate = false; e.effect = explosion; e.decal = decal; e.flashMat = Mat("Flash"); });
        Engine.Prefab(thrownGrenade);
        var signalSphere = Obj("Signal Sphere");
        Obj("Label", signalSphere.transform).With<TMP_Text>();
        // The pointer sits one unit ahead of the sphere's centre on its local z.
        var pointer = Obj("Pointer", signalSphere.transform, new Vector3(0, 0, 1));
        pointer.With<Identifier>();
        pointer.With<MeshRenderer>();
        Engine.Prefab(signalSphere);

        var wood = MakeItem(1, "Wood");
        var stone = MakeItem(2, "Stone");
        var iron = MakeItem(3, "Iron");
        var coal = MakeItem(4, "Coal");
        var titanium = MakeItem(5, "Titanium");
        var explodium = MakeItem(6, "Explodium");
        var exosilicon = MakeItem(7, "Exosilicon");
        // The Axe sets DoTreeDam and the Pickaxe sets DoRockDam, matching the TakeTreeDamage and
        // TakeRockDamage flags that Source sets on trees and rocks. The Axe field holds the swing
        // prefab for both tools.
        MakeItem(8, "Axe", b => b.With<Weapon>(w => { w.Axe = swing; w.damage = 10; w.DoTreeDam = true; }));
        var pickaxe = MakeItem(9, "Pickaxe", b => b.With<Weapon>(w => { w.Axe = swing; w.damage = 10; w.DoRockDam = true; }));
        var berries = MakeItem(10, "Berries", b => b.With<Food>(f => f.healthHealedRange = new Vector2(2, 6)));
        // The mushroom's range runs from −5 to 10, so its low end is negative.
        MakeItem(11, "Mushroom", b => b.With<Food>(f => f.healthHealedRange = new Vector2(-5, 10)));
        var grenade = MakeItem(12, "Grenade", b => b.With<Throwable>(t => { t.ThrowableObject = thrownGrenade; t.force = 300; t.LightExplosive = true; }));
        MakeItem(13, "Scanner", b => b.With<Scanner>(s => { s.SignalSphere = signalSphere; s.defaultMaterial = Mat("Signal"); }));
        // The charge's Explosive sits on the world object itself, with a countdown of 2, not on
        // its slot button.
        var charge = MakeItem(14, "Charge", world: w => w.With<Explosive>(e => { e.baseDamage = 20; e.maxRange = 5; e.Countdown = 2; e.effect = explosion; e.decal = decal; e.flashMat = Mat("Flash"); }));
        // IDs 15 to 36 and 39 get no item and stay null in items.
        MakeItem(37, "Canister");
        var xenon = MakeItem(38, "Xenon Canister");

        // Trees get TakeTreeDamage with DamThresh 3, and rocks get TakeRockDamage with DamThresh
        // 1. The same drop is used for both the default and the chance drops, at a 0.5 chance.
        // health defaults to 10.
        GameObject Source(string name, Vector3 size, bool tree, GameObject drop, float health = 10) => Scatter(name, size, m =>
            m.With<ItemSource>(s => { s.health = health; s.TakeTreeDamage = tree; s.TakeRockDamage = !tree; s.DamThresh = tree ? 3 : 1; s.DefDrops = new[] { drop }; s.ChanceDrops = new[] { drop }; s.ChanceToDrop = 0.5f; s.DamageEffect = hitEffect; }));

        // A price lists item IDs from MakeItem, one entry per unit: "Trade Stone for Iron" lists
        // ID 2, Stone, three times.
        var trade = new Func<string, int[], GameObject, GameObject>((name, price, goods) =>
        {
            var t = Obj(name);
            var b = t.With<TradeButton>(tb => { tb.required = price; tb.results = new[] { goods }; });
            // The button is made before the trade so its click can call that TradeButton's Trade.
            t.OnClick(b.Trade);
            return Engine.Prefab(t);
        });
        var villageTrades = new[] { trade("Trade Wood for Berries", new[] { 1, 1 }, berries), trade("Trade Stone for Iron", new[] { 2, 2, 2 }, iron), trade("Trade Iron for Titanium", new[] { 3, 3 }, titanium), trade("Trade Coal for Explodium", new[] { 4, 4 }, explodium) };
        var baseTrades = new[] { trade("Trade Iron for Pickaxe", new[] { 3, 3 }, pickaxe), trade("Trade Titanium for Grenade", new[] { 5 }, grenade), trade("Trade Exosilicon for Xenon", new[] { 7, 7 }, xenon) };

        // Raising the collider's centre by 1 makes the 2-high box span from the feet at 0 up to 2.
        var villager = Obj("Villager").Solid(new Vector3(1, 2, 1), center: new Vector3(0, 1, 0));
        villager.With<Animator>();
        villager.With<NavMeshAgent>(a => a.speed = 2);
        villager.With<Trader>(t => { t.Type = Trader.type.villager; t.distance = 4; t.DoWander = true; t.wanderTimer = 3; t.wanderRadius = 6; });
        villager.With<HoverText>(h => { h.Distance = 4; h.HoveredText = "Trade"; h.ShowKeyBind = true; h.ShownKey = "F"; });
        Engine.Prefab(villager);

        var lily = Scatter("Shock Lily", new Vector3(1, 1, 1));
        // The shockwave is a child of the lily's root, beside the collider body, so shockLily
        // moves a separate transform.
        var wave = Obj("Shockwave", lily.transform);
        wave.With<MeshRenderer>();
        lily.With<MeshRenderer>();
        lily.With<shockLily>(s => { s.shockWave = wave.transform; s.expandSpeed = 0.5f; s.usedColour = Color.gray; s.Speed = 0.02f; s.endDissolve = 1; });
        var carver = Scatter("Dune Carver", new Vector3(2, 1, 4));
        // The damage point sits 2 ahead on z at half height, at the carver's front. DuneCarverAI
        // and the NavMeshAgent are on the root, not on the collider body.
        var damagePoint = Obj("Damage Point", carver.transform, new Vector3(0, 0.5f, 2)).transform;
        carver.With<Animator>();
        carver.With<NavMeshAgent>();
        carver.With<DuneCarverAI>(d => { d.damagePoint = damagePoint; d.playerRadius = 20; d.ChaseRange = 15; d.AttackRange = 3; d.Damage = 10; d.force = 50; d.walkTime = 2; });
        GameObject Hazard(string name, Damager.contactType type, Damager.coolType cool) => Scatter(name, new Vector3(2, 1, 2), m =>
        {
            // Only trigger hazards get a trigger box; collision hazards stay solid so contact
            // registers as a collision.
            m.GetComponent<BoxCollider>().isTrigger = type == Damager.contactType.Trigger;
            m.With<Damager>(d => { d.Type = type; d.CoolType = cool; d.damage = 5; d.force = 50; d.timer = 1; d.distance = 3; d.particle = new ParticleSystem[0]; });
        });
        // The flames start playing at build time, so copies begin with the particle system already
        // played.
        var fire = Scatter("Fire Vent", new Vector3(1, 1, 1), m => { m.With<ExtinguishableFire>(); Obj("Flames", m.transform).With<ParticleSystem>().Play(); });

        var portal = Scatter("Anomaly Portal", new Vector3(2, 4, 2));
        var rays = Obj("Rays", portal.transform).With<ParticleSystem>();
        portal.With<Signal>(s => { s.SignalName = "Anomaly"; s.signalColour = new Color(0.6f, 0, 1); });
        // The top part sits at height 4, matching the portal's 4-high box, and the bottom part
        // sits at its foot.
        portal.With<AnomalyScatter>(a => { a.topPart = Obj("Top", portal.transform, new Vector3(0, 4, 0)).transform; a.bottomPart = Obj("Bottom", portal.transform).transform; a.rays = rays; a.TPeffect = tpEffect; a.tpChangeSpeed = 0.02f; });
        var probe = Scatter("Probe", new Vector3(1, 2, 1));
        probe.With<Signal>(s => { s.SignalName = "Probe"; s.signalColour = Color.green; });

        // The cave and its entrance mirror each other: each holds a trigger carrying a Teletrigger
        // and an arrival marker carrying an Identifier. The entrance's CaveGenerator is given the
        // cave prefab.
        var cave = Scatter("Cave", new Vector3(10, 1, 10));
        Obj("Cave Exit", cave.transform, new Vector3(3, 1, 0)).With<BoxCollider>(c => c.isTrigger = true).gameObject.With<Teletrigger>();
        Obj("Cave Arrival", cave.transform, new Vector3(-3, 2, 0)).With<Identifier>();
        var caveEntrance = Scatter("Cave Entrance", new Vector3(3, 1, 3));
        caveEntrance.With<CaveGenerator>(c => c.caves = new[] { cave });
        Obj("Entrance Trigger", caveEntrance.transform, new Vector3(0, 1.5f, 0)).With<BoxCollider>(c => c.isTrigger = true).gameObject.With<Teletrigger>();
        Obj("Entrance Arrival", caveEntrance.transform, new Vector3(3, 2, 0)).With<Identifier>();

        var grass = Obj("Grass");
        var blades = Obj("Blades", grass.transform);
        grass.With<BoxCollider>(c => c.isTrigger = true);
        grass.With<GrassTrigger>(g => g.grass = blades.transform);
        Engine.Prefab(grass);
        var grassPlacer = Engine.Prefab(Obj("Grass Placer"));
        // Places between 3 and 8 copies of the grass prefab per placer, within a 10×1×10 box.
        grassPlacer.With<GrassPlacer>(g => { g.boundsSize = new Vector3(10, 1, 10); g.amountRange = new Vector2Int(3, 8); g.PlaceList = new[] { grass }; });

        GameObject Storm(string name)
        {
            var root = Obj(name);
            var body = Obj(name + " Cloud", root.transform, layer: IgnoreRaycast);
            // The cloud box spans 0 to 60 above the storm's root, since a height of 60 is centred
            // at 30. The lightning line starts at 50, inside it. The cloud is on Ignore Raycast.
            body.With<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(30, 60, 30); c.center = new Vector3(0, 30, 0); });
            var bolt = Obj("Lightning", body.transform, new Vector3(0, 50, 0)).With<LineRenderer>();
            // The MeshRenderer is added to the cloud inside the setter and handed to rend.
            body.With<StormTrigger>(s => { s.rend = body.With<MeshRenderer>(); s.force = 20; s.MoveSpeed = 0.1f; s.DoLightning = true; s.LightningFrequency = new Vector2(2, 5); s.lightningIterations = 8; s.flashTime = 0.2f; s.lightningRenderers = new[] { bolt }; });
            return Engine.Prefab(root);
        }


        // ---- Player ----
        var player = Obj("Player", at: new Vector3(0, 400, 0), tag: "Player");
        player.With<PlayerLocManager>();
        // Freezing rotation keeps physics from tipping the body over.
        player.With<Rigidbody>(r => r.constraints = RigidbodyConstraints.FreezeRotation);
        player.With<CapsuleCollider>(c => c.center = new Vector3(0, 1, 0));
        player.With<Animator>();
        var movement = player.With<FirstPersonMovement>(m => m.swimSpeed = 0.3f);
        // The ground check sits 0.01 above the feet.
        var groundCheck = Obj("Ground check", player.transform, new Vector3(0, 0.01f, 0)).With<GroundCheck>();
        // Jump's groundCheck is private, so it is filled by reflection.
        SetPrivate(player.With<Jump>(), "groundCheck", groundCheck);
        // The camera is the player's child at eye height 1.6 and tagged MainCamera. This is the
        // parent and child pair that Program.Face turns.
        var cam = Obj("Camera", player.transform, new Vector3(0, 1.6f, 0), "MainCamera");
        cam.With<Camera>();
        cam.With<FirstPersonLook>();
        cam.With<Zoom>();
        var hand = Obj("Hand", cam.transform, new Vector3(0.4f, -0.3f, 0.5f), "Hand").With<Animator>();

        // ---- UI ----
        var canvas = Obj("Canvas").transform;
        var slots = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            slots[i] = Obj("Slot " + (i + 1), canvas);
            slots[i].With<Image>();
            int index = i;
            // The slot's i is zero-based while its name is one-based: "Slot 1" has i 0. IsFull
            // below has the same 8 entries.
            slots[i].With<Slot>(s => s.i = index);
            Obj("Count", slots[i].transform).With<Text>();
        }
        var inventory = player.With<Inventory>(inv => { inv.slots = slots; inv.IsFull = new bool[8]; });
        Obj("Select Text", canvas).With<TMP_Text>().gameObject.With<SelectText>();
        var healthBar = Obj("Health Bar", canvas).With<Slider>();
        // The cooldown slider tops out at 0.6.
        var cooldown = Obj("Attack Cooldown", canvas).With<Slider>(s => s.maxValue = 0.6f);
        player.With<AnimControl>(a => { a.HandAnim = hand; a.slider = cooldown; });
        // The death menu starts inactive, and its Respawn button calls ResetPlayerHealth. The
        // respawn point is one unit from the start, at z 1.
        var deathMenu = Obj("Death Menu", canvas, active: false);
        var health = player.With<playerHealth>(h => { h.MaxHealth = 50; h.slider = healthBar; h.handAnim = hand; h.deathForce = 5; h.DiedMenu = deathMenu; h.RespawnPos = Obj("Respawn Point", at: new Vector3(0, 400, 1)).transform; });
        Obj("Respawn", deathMenu.transform).OnClick(health.ResetPlayerHealth);

        var hint = Obj("Hint Panel", canvas);
        Obj("Hint Manager", canvas).With<ShowKeyManager>(s => { s.GameOB = hint; s.Key = Obj("Key", hint.transform).With<TMP_Text>(); s.Desc = Obj("Desc", hint.transform).With<TMP_Text>(); });

        var tradingMenu = Obj("Trading Menu", canvas);
        Obj("Title", tradingMenu.transform).With<TMP_Text>();
        Obj("Quote", tradingMenu.transform).With<TMP_Text>();
        var tradePoints = Enumerable.Range(1, 3).Select(i => Obj("Trade Point " + i, tradingMenu.transform).transform).ToArray();
        // TradesList takes both trade sets, the three trade points under the trading menu, and
        // word lists for making names and quotes.
        Obj("Trades").With<TradesList>(t =>
        {
            t.VillageTrades = villageTrades; t.BaseTrades = baseTrades; t.tradePoints = tradePoints; t.villagerMenu = tradingMenu;
            t.NameStarts = new[] { "Ka", "Zor", "Mi" }; t.NameParts = new[] { "ra", "lo", "vin" }; t.NameEnds = new[] { "th", "a", "ek" }; t.LengthRange = new Vector2(1, 3);
            t.Subjects = new[] { "The dunes", "My goats", "Storms" }; t.Verbs = new[] { "are", "seem", "look" }; t.Adverbs = new[] { "very", "rather" };
            t.Adjectives = new[] { "restless", "hungry", "bright" }; t.Conjunctions = new[] { "and", "but" };
        });

        var craftingMenu = Obj("Crafting Menu", canvas);
        var tools = Obj("Tools Panel", craftingMenu.transform);
        var explosives = Obj("Explosives Panel", craftingMenu.transform);
        // The order of menus fixes the tab indexes: Tools is 0 and Explosives is 1.
        var tabs = craftingMenu.With<CraftingMenu>(c => c.menus = new[] { tools, explosives });
        Obj("Tools Tab", craftingMenu.transform).OnClick(() => tabs.SetMenuActive(0));
        Obj("Explosives Tab", craftingMenu.transform).OnClick(() => tabs.SetMenuActive(1));
        // The recipe lists IDs, one per unit: one Wood (1) and two Stone (2).
        var pickaxeRecipe = Obj("Craft Pickaxe", tools.transform).With<craftingReciepe>(r => { r.Reciepe = new[] { 1, 2, 2 }; r.results = new[] { pickaxe }; });
        pickaxeRecipe.gameObject.OnClick(pickaxeRecipe.Craft);
        // This recipe needs an object tagged Workbench, such as the workbench built in the base.
        var grenadeRecipe = Obj("Craft Grenade", explosives.transform).With<craftingReciepe>(r => { r.Reciepe = new[] { 6, 4 }; r.results = new[] { grenade }; r.NeedCraftingPlace = true; r.reqTag = "Workbench"; });
        grenadeRecipe.gameObject.OnClick(grenadeRecipe.Craft);
        // Tab opens crafting, and Escape opens the pause menu below.
        Obj("Crafting Opener", canvas).With<OpenMenu>(o => { o.Menu = craftingMenu; o.Button = KeyCode.Tab; });

        var pauseMenu = Obj("Pause Menu", canvas);
        var saveData = Obj("Save System").With<SaveData>(s => s.Items = items);
        Obj("Save", pauseMenu.transform).OnClick(saveData.Save);
        var switcher = pauseMenu.With<SceneSwitchFunctions>();
        Obj("Menu", pauseMenu.transform).OnClick(switcher.Menu);
        Obj("Quit", pauseMenu.transform).OnClick(switcher.Quit);
        var cheats = pauseMenu.With<CheatsController>(c => c.Items = items);
        // Each cheat field is wired to its setter, so a console "set Cheat Index 12" followed by
        // "button Spawn" works through these listeners.
        Obj("Cheat Index", pauseMenu.transform).With<InputField>().onValueChanged.AddListener(cheats.IndexSetter);
        Obj("Cheat Amount", pauseMenu.transform).With<InputField>().onValueChanged.AddListener(cheats.AmountSetter);
        Obj("Spawn", pauseMenu.transform).OnClick(cheats.Spawn);
        Obj("Pause Opener", canvas).With<OpenMenu>(o => { o.Menu = pauseMenu; o.Button = KeyCode.Escape; });

        var warpMenu = Obj("Warp Menu", canvas);
        var sizeChoice = Obj("Size", warpMenu.transform).With<TMP_Dropdown>();
        var typeChoice = Obj("Types-Large", warpMenu.transform).With<TMP_Dropdown>();
        var shipPanel = Obj("Ship Panel", canvas);
        var landButton = Obj("Land", shipPanel.transform);
        var takeOffButton = Obj("Take Off", shipPanel.transform);
        // Gas collection requires Xenon and yields the Xenon Canister prefab.
        var gas = shipPanel.With<GasCollection>(g => { g.gasRequired = GasCollection.GasRequired.Xenon; g.results = xenon; });
        Obj("Collect Gas", shipPanel.transform).OnClick(gas.Craft);
        var loadScreen = Obj("Load Screen", canvas);
        var exampleName = Obj("Example Name", canvas).With<Text>();

        // ---- The base, above y 400 ----
        Obj("Base Floor", at: new Vector3(0, 399.5f, 0)).Solid(new Vector3(80, 1, 80));
        Obj("Sun", at: new Vector3(0, 100, -100)).With<Light>().gameObject.With<DayNight>(d => d.DayNightSpeed = 1);
        Obj("Base Lamp", at: new Vector3(0, 404, 0)).With<Light>();
        Obj("Q23Q23Q23", at: new Vector3(0, 400, -4));
        // The Workbench tag matches the grenade recipe's reqTag.
        Obj("Workbench", at: new Vector3(-4, 400.5f, 4), tag: "Workbench").Solid(new Vector3(2, 1, 1));

        // The starter items lie in the base only in a new game; a saved game loads what was saved.
        var save = File.ReadAllText(Application.dataPath + "/SAVE_FILE_DO_NOT_EDIT.txt");
        // An empty file, or one whose HasSaved is false, counts as a new game.
        bool newGame = string.IsNullOrEmpty(save) || !JsonUtility.FromJson<Data>(save).HasSaved;
        if (newGame)
        {
            // Items are placed at 400.25, half their 0.5 height above the floor top, so they rest
            // on it.
            Place(wood, new Vector3(1, 400.25f, 2)); Place(wood, new Vector3(1.6f, 400.25f, 2)); Place(wood, new Vector3(2.2f, 400.25f, 2));
            Place(stone, new Vector3(-1, 400.25f, 2)); Place(stone, new Vector3(-1.6f, 400.25f, 2));
            Place(berries, new Vector3(0, 400.25f, 2.5f)); Place(items[11], new Vector3(0.6f, 400.25f, 2.8f));
            Place(items[8], new Vector3(-2, 400.25f, 0)); Place(grenade, new Vector3(-2, 400.25f, -1)); Place(items[13], new Vector3(2, 400.25f, 0));
            // Three canisters are placed at x 2, 2.6 and 3.2.
            for (int i = 0; i < 3; i++) Place(items[37], new Vector3(2 + i * 0.6f, 400.25f, -1));
            Place(coal, new Vector3(-1, 400.25f, -2)); Place(explodium, new Vector3(-1.6f, 400.25f, -2));
            Place(charge, new Vector3(12, 400.25f, -12)); Place(charge, new Vector3(13, 400.25f, -12));
        }

        // These scripts sit directly on the collider object, not on a Scatter body.
        var baseTree = Obj("Tree", at: new Vector3(-6, 400, 0)).Solid(new Vector3(1, 4, 1), center: new Vector3(0, 2, 0));
        baseTree.With<ItemSource>(s => { s.health = 10; s.TakeTreeDamage = true; s.DamThresh = 3; s.DefDrops = new[] { wood }; s.ChanceDrops = new[] { wood }; s.ChanceToDrop = 0.5f; s.DamageEffect = hitEffect; });
        var boulder = Obj("Boulder", at: new Vector3(-6, 400, -3)).Solid(new Vector3(2, 1.5f, 2), center: new Vector3(0, 0.75f, 0));
        // The boulder has an empty chance-drop list, so it has only its stone default drop.
        boulder.With<ItemSource>(s => { s.health = 20; s.TakeRockDamage = true; s.DamThresh = 1; s.DefDrops = new[] { stone }; s.ChanceDrops = new GameObject[0]; s.DamageEffect = hitEffect; });
        Obj("Trash Chute", at: new Vector3(0, 400.5f, -8)).With<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(2, 1, 2); }).gameObject.With<ItemDeleter>();

        // The spike trap is solid and damages on collision on a timer. The acid pool is a trigger
        // and uses distance cooling.
        Obj("Spike Trap", at: new Vector3(6, 400.25f, -6)).Solid(new Vector3(2, 0.5f, 2)).With<Damager>(d => { d.Type = Damager.contactType.Collision; d.CoolType = Damager.coolType.Timer; d.timer = 1; d.damage = 5; d.force = 50; d.particle = new ParticleSystem[0]; });
        Obj("Acid Pool", at: new Vector3(10, 400.5f, -6)).Solid(new Vector3(2, 1, 2), true).With<Damager>(d => { d.Type = Damager.contactType.Trigger; d.CoolType = Damager.coolType.Distance; d.distance = 3; d.damage = 5; d.particle = new ParticleSystem[0]; });
        Obj("Ladder", at: new Vector3(-9, 402, 6)).Solid(new Vector3(1, 4, 0.2f)).With<Ladder>();
        Obj("Detonator", at: new Vector3(3, 400.5f, -10)).Solid(Vector3.one * 0.5f).With<RemoteDetonator>(r => { r.activateRadius = 3; r.armedindicator = Obj("Armed Light", active: false); });
        // The master detonator sets All where the other detonator keeps its default.
        Obj("Master Detonator", at: new Vector3(5, 400.5f, -10)).Solid(Vector3.one * 0.5f).With<RemoteDetonator>(r => { r.activateRadius = 3; r.allorClosest = RemoteDetonator.AllorClosest.All; r.armedindicator = Obj("Master Armed Light", active: false); });
        Place(lily, new Vector3(-20, 400, -20));
        Obj("Dark Corner", at: new Vector3(-20, 401, 20)).With<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(4, 2, 4); }).gameObject.With<DarknessTrigger>();
        var patch = Place(grass, new Vector3(-10, 400.5f, -10));
        // The collider is resized on this copy only; the grass prefab keeps its own size.
        patch.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        var campfire = Obj("Campfire", at: new Vector3(10, 400.5f, 12)).Solid(Vector3.one);
        campfire.With<ExtinguishableFire>();
        Obj("Flames", campfire.transform).With<ParticleSystem>().Play();
        var sprinkler = Obj("Sprinkler", at: new Vector3(10, 403, 12));
        // An x rotation of 90 turns the object's forward axis to point straight down.
        sprinkler.transform.rotation = Quaternion.Euler(90, 0, 0);
        var spray = sprinkler.With<ParticleSystem>();
        sprinkler.With<ParticleCollision>();
        // Clicking the valve plays the sprinkler's particles.
        Obj("Sprinkler Valve", at: new Vector3(10, 400.5f, 17)).Solid(Vector3.one * 0.5f).With<MultiPurposeButton>(b => { b.input = MultiPurposeButton.InputToUse.Click; b.TheEvent = Event(spray.Play); });
        var beacon = Obj("Distant Beacon", at: new Vector3(25, 400, 25));
        Obj("Beacon Light", beacon.transform).With<Light>();
        beacon.With<ViewChunks>();
        Obj("Crate", at: new Vector3(-25, 400.5f, 25)).Solid(Vector3.one).With<Rigidbody>().gameObject.With<ViewChunks>(v => v.DisableRigidbody = true);
        // The supply drop exists only in a new game, like the starter items.
        if (newGame) Obj("Supply Drop", at: new Vector3(0, 401, 20)).With<RandomSpawner>(r => { r.sphereRadius = 1; r.defDrops = new[] { wood, stone }; r.chanceDrops = new[] { iron }; r.DropChance = 0.5f; });
        Obj("Sign", at: new Vector3(0, 402, 6)).With<MeshRenderer>().gameObject.With<SetSortingOrder>(s => s.setTo = 3);
        Obj("Dissolving Crystal", at: new Vector3(-3, 401, 8)).With<MeshRenderer>().gameObject.With<U10PS_DissolveOverTime>();
        Obj("Snowy Rock", at: new Vector3(3, 401, 8)).With<MeshRenderer>().gameObject.With<U10PS_SnowOverTime>();
        // Three inactive objects are made at x −18, −16 and −14 (−20 + i·2).
        var examples = Enumerable.Range(1, 3).Select(i => new Example { name = "Example " + i, objects = new[] { Obj("Example Object " + i, at: new Vector3(-20 + i * 2, 401, 0), active: false) } }).ToArray();
        Obj("Example Review", at: new Vector3(-20, 400, 0)).With<U10PS_ExampleReview>(e => { e.exampleName = exampleName; e.examples = examples; });
        var triangle = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
        Obj("Noise Cloud", at: new Vector3(0, 420, 40)).With<Perlin3d>(p => { p.mesh = triangle; p.material = Mat("Points"); p.Xsize = p.Ysize = p.Zsize = 10; p.noiseMult = 0.15f; p.SphereSize = 5; });
        Obj("Noise View", at: new Vector3(0, 410, 40)).With<MeshRenderer>().gameObject.With<PerlinVisualiser>(p => { p.width = p.height = 32; p.moveSpeed = 10; });
        Obj("Distress Signal", at: new Vector3(20, 400, 0)).With<Signal>(s => { s.SignalName = "Distress"; s.signalColour = Color.red; });
        Obj("Builder").With<PlaceObjects>(p =>
        {
            // The builder pieces are prefabs on Ignore Raycast.
            GameObject Piece(string name, Vector3 size) => Engine.Prefab(Obj(name, layer: IgnoreRaycast).Solid(size));
            p.Cube = Piece("Cube", Vector3.one); p.TallCube = Piece("Tall Cube", new Vector3(1, 2, 1)); p.Torch = Piece("Torch", new Vector3(0.2f, 1, 0.2f));
        });

        var baseTrader = Obj("Base Trader", at: new Vector3(4, 400, 6)).Solid(new Vector3(1, 2, 1), center: new Vector3(0, 1, 0));
        // The base trader uses the baser type and is given no wandering.
        baseTrader.With<Trader>(t => { t.Type = Trader.type.baser; t.distance = 4; });
        baseTrader.With<HoverText>(h => { h.Distance = 4; h.HoveredText = "Trade"; h.ShowKeyBind = true; h.ShownKey = "F"; });
        var villageTrader = Place(villager, new Vector3(20, 400, 20));
        // The village centre is set on the placed copy, not on the villager prefab.
        villageTrader.GetComponent<Trader>().villageCentre = new Vector3(20, 400, 20);

        var spaceShip = Obj("Space Ship", at: new Vector3(0, 480, 80)).With<SpaceShip>();
        var console = Obj("Warp Console", at: new Vector3(-3, 400.5f, -3)).Solid(Vector3.one);
        var screen = Obj("Console Screen", console.transform, new Vector3(0, 0.6f, 0)).With<Animator>();
        // The F key toggles the ship's menu and plays the screen's "Press" trigger.
        var warpButton = console.With<MultiPurposeButton>(b => { b.input = MultiPurposeButton.InputToUse.key_F; b.TheEvent = Event(spaceShip.ToggleMenu); b.PlayAnim = true; b.anims = new[] { screen }; b.triggers = new[] { "Press" }; });
        console.With<HoverText>(h => { h.Distance = 3; h.HoveredText = "Warp console"; h.ShowKeyBind = true; h.ShownKey = "F"; });
        spaceShip.menu = warpMenu; spaceShip.loadScreen = loadScreen; spaceShip.TypesButton = typeChoice.gameObject; spaceShip.warpButton = warpButton;
        spaceShip.blackHole = Obj("Black Hole", at: new Vector3(0, 480, 100)).transform;
        spaceShip.warpLights = Obj("Warp Lights", at: new Vector3(0, 480, 90)).With<ParticleSystem>();
        spaceShip.sizes = new[] { 250, 500, 750, 1000, 1500 };
        // The dropdown indexes go to SetSize and SetType, so "set Size 2" passes 2.
        sizeChoice.onValueChanged.AddListener(spaceShip.SetSize);
        typeChoice.onValueChanged.AddListener(spaceShip.SetType);
        Obj("Warp", warpMenu.transform).OnClick(spaceShip.Interplanetary);

        var dock = Obj("Space Dock", at: new Vector3(15, 401, 0)).transform;
        // The lander starts at the dock's position.
        var lander = Obj("Lander", at: dock.position).Solid(new Vector3(4, 2, 6));
        lander.With<SpaceLander>(l =>
        {
            l.Ship = lander.transform; l.spaceDock = dock; l.flightTime = 3; l.BoardingDistance = 5;
            l.PlayerInnerPos = Obj("Seat", lander.transform, new Vector3(0, 0.5f, 0)).transform;
            l.PlayerExitPos = Obj("Hatch", lander.transform, new Vector3(0, 0, 4)).transform;
            l.beacon = Obj("Landing Beacon", lander.transform, active: false);
            l.landButton = landButton; l.takeoffButton = takeOffButton;
            // The land and take-off buttons are wired inside the setter, where the lander's
            // component is at hand.
            landButton.OnClick(l.Land);
            takeOffButton.OnClick(l.TakeOff);
        });
        lander.With<HoverText>(h => { h.Distance = 5; h.HoveredText = "Board the lander"; h.ShowKeyBind = true; h.ShownKey = "F"; });
        var flightShip = Obj("Flight Ship", at: new Vector3(0, 450, 60));
        // A z rotation of 180 sets the flight ship upside down.
        flightShip.transform.rotation = Quaternion.Euler(0, 0, 180);
        flightShip.With<ShipControl>();

        // ---- The planet side ----
        var scatters = Obj("Scatters").transform;
        var terrain = Obj("Terrain");
        terrain.With<MeshFilter>();
        terrain.With<MeshCollider>();
        terrain.With<MeshRenderer>();
        // The Scatters transform is the parent given to both MeshGenerator and ScatterManager.
        var mg = terrain.With<MeshGenerator>(m => m.ScatterParent = scatters);
        terrain.With<TerrainDecider>(t =>
        {
            t.MG = mg; t.TerrainSmoothingRange = new Vector2(0.02f, 0.04f); t.TerrainMultiplierRange = new Vector2(8, 14);
            t.MountainThresholdRange = new Vector2(0.55f, 0.65f); t.MountainHeightRange = new Vector2(20, 30); t.MountMaskRange = new Vector2(0.5f, 0.6f);
            t.BiomeThreshRange = new Vector2(0.4f, 0.6f); t.MountMaskFreqDiv = new Vector2(80, 120); t.MountNoiseFreqMult = new Vector2(0.03f, 0.06f);
        });

        var rock = Source("Rock", new Vector3(1, 1, 1), false, stone);
        var scatterPlacer = Engine.Prefab(Obj("Scatter Placer"));
        // ToDestroy points at the placer prefab itself. Instantiate remaps such self-references,
        // so each copy refers to itself.
        scatterPlacer.With<ScatterPlacer>(p => { p.AvailiableScatters = new[] { rock }; p.ToDestroy = scatterPlacer; p.CannotBeUnderwater = true; });
        var planet = Obj("Planet");
        var types = planet.With<ScatterTypes>(s =>
        {
            s.Probe = probe; s.Rocks = rock;
            s.ExoticHazards = lily; s.AridHazards = carver;
            s.MoltenHazards = fire; s.GlacialHazards = Hazard("Ice Spikes", Damager.contactType.Collision, Damager.coolType.Timer);
            s.RadiatedHazards = Hazard("Radiation Pool", Damager.contactType.Trigger, Damager.coolType.None);
            // There are seven amounts, one for each of the seven biome colours below.
            s.HazardAmounts = new float[] { 0, 2, 3, 3, 0, 3, 3 };
            s.Grasses = new[] { grassPlacer, scatterPlacer };
            s.Specials = new[] { caveEntrance }; s.Anomalies = new[] { portal };
            s.watercolourAs = new[] { new Color(0, 0.3f, 0.8f), new Color(0, 0.6f, 0.4f), new Color(0.8f, 0.2f, 0) };
            s.watercolourBs = new[] { new Color(0, 0.1f, 0.4f), new Color(0, 0.3f, 0.2f), new Color(0.4f, 0.1f, 0) };
            s.Hurricane = Storm("Hurricane"); s.Tornado = Storm("Tornado");
            var colours = new Dictionary<string, Color> { ["Rocky"] = Color.gray, ["Lush"] = Color.green, ["Arid"] = new Color(0.9f, 0.7f, 0.3f), ["Exotic"] = new Color(0.7f, 0, 0.9f), ["Radiated"] = new Color(0.5f, 0.9f, 0), ["Molten"] = Color.red, ["Glacial"] = Color.white };
            // The field names are built from each key: "Lush" sets Lush, LushTrees, LushShrubs and
            // LushSTs. Rocky gets only its gradients. A missing field makes GetField return null
            // and SetValue throw.
            foreach (var type in colours.Keys)
            {
                typeof(ScatterTypes).GetField(type).SetValue(s, new[] { Grad(Color.black, colours[type]), Grad(Color.gray, colours[type]) });
                if (type == "Rocky") continue;
                typeof(ScatterTypes).GetField(type + "Trees").SetValue(s, Source(type + " Tree", new Vector3(1, 4, 1), true, wood));
                typeof(ScatterTypes).GetField(type + "Shrubs").SetValue(s, Scatter(type + " Shrub", new Vector3(1, 1, 1)));
                typeof(ScatterTypes).GetField(type + "STs").SetValue(s, Scatter(type + " Small Tree", new Vector3(1, 2, 1)));
            }
            s.LushUWs = new[] { Scatter("Lush Coral", Vector3.one) }; s.ExoticUWs = new[] { Scatter("Exotic Coral", Vector3.one) }; s.RadiatedUWs = new[] { Scatter("Radiated Coral", Vector3.one) };
        });
        var scatterManager = planet.With<ScatterManager>(s => s.ScatterParent = scatters);
        var ores = planet.With<OreScatterer>(o =>
        {
            o.Iron = Source("Iron Deposit", Vector3.one, false, iron, 5); o.Coal = Source("Coal Deposit", Vector3.one, false, coal, 5);
            o.Titan = Source("Titanium Deposit", Vector3.one, false, titanium, 5); o.Explodium = Source("Explodium Deposit", Vector3.one, false, explodium, 5);
            o.Exosilicon = Source("Exosilicon Deposit", Vector3.one, false, exosilicon, 5);
            // Each distribution list has five entries.
            o.IronDistributions = new[] { 6, 12, 18, 24, 36 }; o.CoalDistributions = new[] { 6, 12, 18, 24, 36 }; o.TitanDistributions = new[] { 3, 6, 9, 12, 18 };
            o.ExplodiumDistribs = new[] { 2, 4, 6, 8, 12 }; o.ExosilDistribs = new[] { 2, 4, 6, 8, 12 };
        });
        var villages = planet.With<VillageSpawner>(v =>
        {
            v.MG = mg; v.VillageParent = Obj("Villages").transform; v.Styles = new[] { 0 };
            v.VillageCentres = new[] { Scatter("Village Centre", new Vector3(4, 3, 4)) }; v.VillageResidentials = new[] { Scatter("House", new Vector3(3, 3, 3)) };
            v.WorkBuildings = new[] { Scatter("Workshop", new Vector3(3, 2, 4)) }; v.SpecialBuildings = new[] { Scatter("Shrine", new Vector3(2, 4, 2)) };
            v.VillageAmount = 2; v.BuildingRadius = 12; v.ResidentialAmount = 3; v.WorkAmount = 1; v.Villagers = new[] { villager }; v.villagerAmount = new Vector2(2, 4);
        });
        var storms = planet.With<StormSpawner>(s => { s.spawnRadius = 80; s.destinationRadius = 80; s.frequency = new Vector2(20, 40); });
        // The storm spawner starts disabled.
        storms.enabled = false;

        // The water starts inactive. Its unit box, centred at −0.5 and scaled by 20, spans y −20
        // to 0, so its top is at the object's own height.
        var water = Obj("Water", layer: LayerMask.NameToLayer("Water"), active: false);
        water.transform.localScale = new Vector3(250, 20, 250);
        var waterDamage = water.With<Damager>(d => { d.Type = Damager.contactType.Trigger; d.CoolType = Damager.coolType.Timer; d.timer = 1; d.particle = new ParticleSystem[0]; });
        water.With<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, -0.5f, 0); });
        water.With<LoadWaterSettings>(l => { l.Water = Mat("Water"); l.damager = waterDamage; l.renderer = water.With<MeshRenderer>(); });
        water.With<WaterTrigger>();
        water.With<Splash>(s => s.SplashEffect = splashEffect);

        var challenge = Obj("AnomalyChallenge", at: new Vector3(0, 1000, 0), active: false);
        Obj("Challenge Floor", challenge.transform).Solid(new Vector3(100, 1, 10), center: new Vector3(30, -0.5f, 0));
        var spots = new[] { new Vector3(0, 1000, 0), new Vector3(20, 1000, 0), new Vector3(40, 1000, 0), new Vector3(60, 1000, 0) };
        int[] levels = { 1, 1, 2, 3 }, indices = { 0, 1, 0, 0 };
        // The exits are placed local to the challenge root, at (0, 1000, 0): the spot (20, 1000,
        // 0) becomes local (22, 0.5, 0). The setter uses i safely because With runs it before the
        // loop moves on.
        for (int i = 0; i < spots.Length; i++)
            Obj("Challenge Exit", challenge.transform, spots[i] - challenge.transform.position + new Vector3(2, 0.5f, 0)).Solid(Vector3.one)
                .With<AnomalyExit>(e => { e.Distance = 3; e.ChallengeWorld = challenge; e.TPeffect = tpEffect; e.tpChangeSpeed = 0.02f; e.Drops = new[] { titanium, exosilicon }; e.levelIndex = levels[i]; e.ChalIndex = indices[i]; });
        // The spots are split 2, 1 and 1 across levels 1 to 3, matching the levels array, with
        // indices counting within each level's list.
        Obj("Anomaly Challenges").With<AnomalyChallenges>(a => { a.Lvl1Challenges = spots.Take(2).ToList(); a.Lvl2Challenges = spots.Skip(2).Take(1).ToList(); a.Lvl3Challenges = spots.Skip(3).ToList(); });

        // Decider receives the terrain, scatter, ore, village and storm components, the water and
        // the challenge world.
        planet.With<Decider>(d =>
        {
            d.MG = mg; d.SM = scatterManager; d.ST = types; d.OS = ores; d.VS = villages; d.SS = storms; d.Water = water; d.AnomalyChallenge = challenge;
        });
    }
}
