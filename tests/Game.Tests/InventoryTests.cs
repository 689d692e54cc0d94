/*
 * Scenario tests for the inventory and everything that pays from it: pickups and stacking, the
 * hotbar, dropping, eating, throwing, tools, crafting, trading, gas collection, saving, cheats and
 * menus. The arrays Inventory.contents, amountPerSlot and IsFull are indexed from 0, while slot
 * objects are named from "Slot 1", so array entry 0 is shown by Slot 1. Tests fill slots either
 * through PickUp or by writing the arrays with Give, then drive the game through Run scripts and
 * check amounts, spawned clones and UI state.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : Play
{
    /// <summary>
    /// Counts exact names only, so "Wood" and "Wood(Clone)" are counted separately.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(g => g.name == name);
    static string Label(int slot) => Find("Slot " + slot).GetComponentInChildren<Text>().text;
    /// <summary>
    /// Looks only at the slot's direct children for the item's button clone.
    /// </summary>
    static bool HasButton(int slot, string item) => Find("Slot " + slot).transform.Cast<Transform>().Any(t => t.name == item + " Button(Clone)");
    static void Give(int slot, int id, int amount)
    {
        Inventory.contents[slot] = id;
        Inventory.amountPerSlot[slot] = amount;
        // All three arrays are written so that the slot reads as taken, with the given item id and
        // amount.
        Inventory.IsFull[slot] = true;
    }

    /// <summary>Moves the free cursor onto an object, as the player does while a menu is open.</summary>
    static void PointAt(string name)
    {
        var cam = Camera.main; var t = cam.transform;
        // d runs from the camera to the centre of the object's collider bounds.
        var d = Find(name).GetComponent<Collider>().bounds.center - t.position;
        // z is world units per pixel at the object's depth: the depth times the tangent of half
        // the vertical field of view, divided by half the screen height. For an object 10 ahead
        // and 1 to the right, with a 90° view at 1080 high, z is 10/540 ≈ 0.0185, so x is 960 +
        // 1/0.0185 ≈ 1014.
        float z = Vector3.Dot(d, t.forward) * (float)System.Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);
        Run($"point {(int)(Screen.width / 2f + Vector3.Dot(d, t.right) / z)} {(int)(Screen.height / 2f + Vector3.Dot(d, t.up) / z)}");
    }

    [Fact]
    public void PickUpStacksThenUsesFirstEmptySlot()
    {
        PickUp("Wood"); PickUp("Wood"); PickUp("Stone");
        // Two Wood stack in entry 0 with id 1; the Stone, id 2, takes the first empty entry, 1.
        Assert.Equal(new[] { 1, 2, 0 }, Inventory.contents.Take(3));
        Assert.Equal(new[] { 2, 1, 0 }, Inventory.amountPerSlot.Take(3));
        Assert.True(HasButton(1, "Wood") && HasButton(2, "Stone"));
        Assert.Equal(("2", "1"), (Label(1), Label(2)));
        // One object named Wood is left in the world.
        Assert.Equal(1, Count("Wood"));
    }

    [Fact]
    public void PickUpRespectsStackLimitAndFullInventory()
    {
        PickUp("Wood");
        // Limits every remaining Wood to stacks of 2 after the first pickup, so the third Wood
        // starts a second stack.
        foreach (var g in Engine.Objects.Where(g => g.name == "Wood")) g.GetComponent<ResourcePickup>().StackLimit = 2;
        PickUp("Wood"); PickUp("Wood");
        Assert.Equal(new[] { 2, 1 }, Inventory.amountPerSlot.Take(2));
        Assert.True(HasButton(2, "Wood"));
        // Fills entries 2 to 7 with id 10, so all eight slots are taken and the Stone stays on the
        // ground, leaving two Stones in the world.
        for (int i = 2; i < 8; i++) Give(i, 10, 1);
        PickUp("Stone");
        Assert.Equal(2, Count("Stone"));
    }

    [Fact]
    public void HotbarKeyEquipsSlotAndShowsItsMessage()
    {
        PickUp("Wood"); PickUp("Stone");
        Run("hold 2");
        var slots = Inventory.slots.Select(s => s.GetComponent<Slot>()).ToArray();
        // Key 2 equips array entry 1 and no other of the eight slots.
        Assert.Equal(new[] { false, true, false, false, false, false, false, false }, slots.Select(s => s.IsEquipped));
        Assert.Equal(new Color(1, 1, 0), Find("Slot 2").GetComponent<Image>().color);
        // The equipped slot turns yellow (1, 1, 0) while the others stay white.
        Assert.All(new[] { 1, 3, 8 }, i => Assert.Equal(Color.white, Find("Slot " + i).GetComponent<Image>().color));
        Assert.Equal("Stone", Get<TMP_Text>("Select Text").text);
        // The item's name stays up for at least 2.9 s and is cleared by 3.1 s.
        Run("wait 2.9");
        Assert.Equal("Stone", Get<TMP_Text>("Select Text").text);
        Run("wait 0.2");
        Assert.Equal("", Get<TMP_Text>("Select Text").text);
    }

    [Fact]
    public void QDropsOneUnitInFrontAndClearsEmptiedSlot()
    {
        PickUp("Stone"); PickUp("Stone");
        Run("hold 1", "hold Q");
        Assert.Equal(1, Inventory.amountPerSlot[0]);
        var dropped = Engine.Objects.Last(g => g.name == "Stone(Clone)").transform.position;
        // The drop is expected one unit in front of the player and one unit up, within 0.2.
        var expected = Player.transform.position + Player.transform.forward + Vector3.up;
        Assert.True(Vector3.Distance(dropped, expected) < 0.2f);
        Run("hold Q");
        // Dropping the last unit empties the entry: id 0, not full, and the button is removed.
        Assert.Equal(0, Inventory.contents[0]);
        Assert.False(Inventory.IsFull[0]);
        Assert.False(HasButton(1, "Stone"));
    }

    [Fact]
    public void EatingHealsByRollAndNegativeRollHurts()
    {
        PickUp("Berries"); PickUp("Mushroom");
        Health.TakeDamage(20);
        Run("hold 1", "click right", "wait 0.1");
        // From 30 health after the 20 damage, a result of 32 to 36 means the Berries heal 2 to 6,
        // and eating them empties entry 0.
        Assert.InRange(Health.currentHeath, 32, 36);
        Assert.Equal(0, Inventory.contents[0]);
        var before = Health.currentHeath;
        // A fixed range of (-5, -5) makes the roll exactly -5, so eating the Mushroom costs 5
        // health, compared to 3 decimal places.
        Find("Slot 2").GetComponentInChildren<Food>().healthHealedRange = new Vector2(-5, -5);
        Run("hold 2", "click right");
        Assert.Equal(before - 5, Health.currentHeath, 3);
    }

    [Fact]
    public void ThrowingUsesOneUnitAndLightsTheGrenade()
    {
        PickUp("Grenade");
        Run("hold 1", "click right");
        var thrown = Find("Thrown Grenade(Clone)");
        // The throw's speed along the camera's forward must exceed 4.
        Assert.True(Vector3.Dot(thrown.GetComponent<Rigidbody>().velocity, Camera.main.transform.forward) > 4);
        Run("wait 0.1");
        Assert.Equal(0, Inventory.amountPerSlot[0]);
        Assert.False(HasButton(1, "Grenade"));
        // The grenade is gone 3.6 s after the throw.
        Run("wait 3.5");
        Assert.False(thrown);
    }

    [Fact]
    public void AxeRaisesDamageBrieflyAndFellsTreeIntoWood()
    {
        PickUp("Axe");
        GoTo("Tree", 2);
        Get<ItemSource>("Tree").ChanceToDrop = 0;
        var bounds = Get<MeshRenderer>("Tree").bounds;
        Run("hold 1", "wait 0.6", "click");
        // Half a second after equipping, the click raises tree damage to 10; the tree is gone on
        // the next step, which adds two Wood even with ChanceToDrop at 0.
        Assert.Equal(10, PlayerStats.PlayerTreeDamage);
        int wood = Count("Wood(Clone)");
        Engine.Step();
        Assert.Equal(0, Count("Tree"));
        Assert.Equal(wood + 2, Count("Wood(Clone)"));
        var chance = Engine.Objects.Last(g => g.name == "Wood(Clone)").transform.position - new Vector3(0, 0.25f, 0);
        // The newest Wood, lowered by 0.25, must lie within half the tree's bounds extents, plus
        // 0.05, of the tree's centre.
        Assert.True(Vector3.Distance(chance, bounds.center) <= bounds.extents.magnitude / 2 + 0.05f);
        Run("wait 0.5");
        // Half a second later the damage is back to 3.
        Assert.Equal(3, PlayerStats.PlayerTreeDamage);
    }

    [Fact]
    public void TrashChuteDeletesItemsFallingIn()
    {
        var wood = Find("Wood");
        // Dropped from 2 units above the chute, the Wood is destroyed within 1.5 s.
        wood.transform.position = Find("Trash Chute").transform.position + Vector3.up * 2;
        Run("wait 1.5");
        Assert.False(wood);
    }

    [Fact]
    public void ScannerShowsNamedSpheresAimedOnlyWhileLanded()
    {
        SpaceLander.IsCurrentlyLanded = true;
        PickUp("Scanner");
        Run("hold 1");
        var sphere = Find("Signal Sphere(Clone)");
        // There is one sphere for each active signal while landed.
        Assert.Equal(Signal.activeSignals.Count, Count("Signal Sphere(Clone)"));
        Assert.Equal("Distress", sphere.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal(Color.red, sphere.GetComponentInChildren<Identifier>().GetComponent<MeshRenderer>().material.color);
        var toSignal = (Find("Distress Signal").transform.position - sphere.transform.position).normalized;
        // A dot product above 0.99 keeps the sphere's forward within about 8 degrees of the
        // direction to the signal.
        Assert.True(Vector3.Dot(sphere.transform.forward, toSignal) > 0.99f);
        SpaceLander.IsCurrentlyLanded = false;
        // Two steps after landing ends no sphere is left.
        Engine.Step(); Engine.Step();
        Assert.Equal(0, Count("Signal Sphere(Clone)"));
    }

    [Fact]
    public void CraftingMenuTabsAndRecipesNeedStation()
    {
        // Entries after pickup: Wood in 0, two Stones in 1, Coal in 2, Explodium in 3.
        PickUp("Wood"); PickUp("Stone"); PickUp("Stone"); PickUp("Coal"); PickUp("Explodium");
        Run("hold Tab");
        Assert.True(Find("Tools Panel").activeSelf && !Find("Explosives Panel").activeSelf);
        Run("button Craft Pickaxe");
        // The pickaxe uses the one Wood and both Stones, emptying entries 0 and 1.
        Assert.Equal(new[] { 0, 0 }, Inventory.amountPerSlot.Take(2));
        Assert.Equal(1, Count("Pickaxe(Clone)"));
        Run("button Explosives Tab", "button Craft Grenade");
        Assert.True(!Find("Tools Panel").activeSelf && Find("Explosives Panel").activeSelf);
        // Away from the workbench the grenade recipe crafts nothing, though the tab does switch.
        Assert.Equal(0, Count("Grenade(Clone)"));
        GoTo("Workbench");
        Run("button Craft Grenade");
        // At the workbench the grenade uses the Coal and Explodium in entries 2 and 3.
        Assert.Equal(new[] { 0, 0 }, Inventory.amountPerSlot.Skip(2).Take(2));
        Assert.Equal(1, Count("Grenade(Clone)"));
    }

    [Fact]
    public void RecipePaymentTakesNothingOnFailureAndOneUnitPerEntry()
    {
        Give(0, 1, 1); Give(1, 2, 1);
        Run("hold Tab", "button Craft Pickaxe");
        // One id-1 unit and one id-2 unit are too few, and nothing is taken.
        Assert.Equal(new[] { 1, 1 }, Inventory.amountPerSlot.Take(2));
        Inventory.amountPerSlot[1] = 3;
        Run("button Craft Pickaxe");
        // With three id-2 units the craft takes one id-1 and two id-2, so amounts 1 and 3 become 0
        // and 1.
        Assert.Equal(new[] { 0, 1 }, Inventory.amountPerSlot.Take(2));
        Assert.Equal(1, Count("Pickaxe(Clone)"));
        // Two units split over two stacks are enough.
        Give(0, 1, 1); Give(2, 2, 1);
        Run("button Craft Pickaxe");
        // The two id-2 units come from entries 1 and 2, one from each.
        Assert.Equal(new[] { 0, 0, 0 }, Inventory.amountPerSlot.Take(3));
        Assert.Equal(2, Count("Pickaxe(Clone)"));
    }

    [Fact]
    public void FOnBaseTraderOpensItsTradesAndFreezesThePlayerUntilFAgain()
    {
        var trader = Get<Trader>("Base Trader");
        var look = Get<FirstPersonLook>("Camera");
        var walk = Get<FirstPersonMovement>("Player");
        // Kept to check that the trading menu sets both to zero and later restores them.
        var (sensitivity, speed) = (look.sensitivity, walk.speed);
        Object.Instantiate(Find("Base Trader"), new Vector3(5, 400, 5), Quaternion.identity).name = "Other Trader";
        GoTo("Base Trader", 2);
        Run("hold F");
        Assert.True(Find("Trading Menu").activeSelf);
        // F over another trader while this one's menu is open changes nothing.
        PointAt("Other Trader");
        Run("hold F");
        // Each of the three trade points still holds one offer, so pointing at the other trader
        // added nothing.
        for (int i = 1; i <= 3; i++) Assert.Equal(1, Find("Trade Point " + i).transform.childCount);
        Assert.Equal(trader.Name, Get<TMP_Text>("Title").text);
        Assert.NotEqual("", Get<TMP_Text>("Quote").text);
        // Offers appear as clones in MyTrades order.
        for (int i = 0; i < 3; i++) Assert.Equal(trader.MyTrades[i].name + "(Clone)", Find("Trade Point " + (i + 1)).transform.GetChild(0).name);
        Assert.Equal((0f, 0f), (look.sensitivity, walk.speed));
        // F on the same trader again closes the menu and restores the look sensitivity and walk
        // speed.
        PointAt("Base Trader");
        Run("hold F");
        Assert.False(Find("Trading Menu").activeSelf);
        Assert.Equal((sensitivity, speed), (look.sensitivity, walk.speed));
    }

    [Fact]
    public void TradeTakesPriceAndGivesGoods()
    {
        Give(0, 5, 1);
        GoTo("Base Trader", 2);
        // The id-5 unit pays for the Grenade trade, emptying entry 0.
        Run("hold F", "button Trade Titanium for Grenade");
        Assert.Equal(0, Inventory.amountPerSlot[0]);
        Assert.Equal(1, Count("Grenade(Clone)"));
    }

    [Fact]
    public void TradePaymentTakesNothingOnFailureAndOneUnitPerEntry()
    {
        Give(0, 3, 1);
        GoTo("Base Trader", 2);
        Run("hold F", "button Trade Iron for Pickaxe");
        // One id-3 unit is too few for the Iron trade, and it stays.
        Assert.Equal(1, Inventory.amountPerSlot[0]);
        Give(1, 3, 2);
        Run("button Trade Iron for Pickaxe");
        // With three units over two entries the trade takes two, one from each: amounts 1 and 2
        // become 0 and 1.
        Assert.Equal(new[] { 0, 1 }, Inventory.amountPerSlot.Take(2));
        Assert.Equal(1, Count("Pickaxe(Clone)"));
    }

    [Fact]
    public void VillagerWandersNearItsVillageCentre()
    {
        var villager = Find("Villager");
        var start = villager.transform.position;
        Run("wait 10");
        Assert.NotEqual(start, villager.transform.position);
        // After 10 s the villager has moved but stays within 6.5 of its village centre.
        Assert.True(Vector3.Distance(villager.transform.position, villager.GetComponent<Trader>().villageCentre) <= 6.5f);
    }

    [Fact]
    public void CollectGasTurnsThreeCanistersIntoXenonWhileLanded()
    {
        PickUp("Canister"); PickUp("Canister"); PickUp("Canister");
        SpaceLander.IsCurrentlyLanded = true;
        Get<Decider>("Planet").HasXenon = true;
        Player.transform.position = new Vector3(0, 100, 0);
        Run("button Collect Gas");
        // The three Canisters stack in entry 0 and are all used for one Xenon Canister.
        Assert.Equal(0, Inventory.amountPerSlot[0]);
        Assert.Equal(1, Count("Xenon Canister(Clone)"));
    }

    [Fact]
    public void GasPaymentNeedsLandingBandGasAndThreeUnits()
    {
        var gas = Get<GasCollection>("Ship Panel");
        var planet = Get<Decider>("Planet");
        Give(0, 37, 2); Give(1, 37, 2);
        (planet.HasXenon, SpaceLander.IsCurrentlyLanded) = (true, true);
        // This first call is made landed with xenon but before the player is moved to height 100,
        // the second at height 100 but not landed, the third landed without xenon; none of the
        // three takes anything.
        gas.Craft();
        Player.transform.position = new Vector3(0, 100, 0);
        SpaceLander.IsCurrentlyLanded = false;
        gas.Craft();
        (planet.HasXenon, SpaceLander.IsCurrentlyLanded) = (false, true);
        gas.Craft();
        Assert.Equal(new[] { 2, 2 }, Inventory.amountPerSlot.Take(2));
        planet.HasXenon = true;
        gas.Craft();
        // With all three conditions met, three id-37 units go: two from entry 0 and one from entry
        // 1.
        Assert.Equal(new[] { 0, 1 }, Inventory.amountPerSlot.Take(2));
        Inventory.amountPerSlot[1] = 2;
        // Two units are too few, so this call takes nothing.
        gas.Craft();
        Assert.Equal(new[] { 0, 2 }, Inventory.amountPerSlot.Take(2));
        Engine.Step();
        // A step later exactly one Xenon Canister exists, from the one successful call.
        Assert.Equal(1, Count("Xenon Canister(Clone)"));
    }

    [Fact]
    public void SaveButtonStoresHealthInventoryAndBaseItemsForTheNextStart()
    {
        PickUp("Wood");
        Health.TakeDamage(10);
        // Pickups above height 400 are the ones the save is expected to keep, recorded by id and
        // position.
        var lying = Object.FindObjectsOfType<ResourcePickup>().Where(p => p.transform.position.y > 400).Select(p => (p.ItemID, p.transform.position)).ToList();
        Run("hold Escape", "button Save");
        Load("Outdoors");
        // After saving and reloading, health is 40 from the 10 damage and the Wood is back in
        // entry 0.
        Assert.Equal(40, Health.currentHeath);
        Assert.Equal((1, 1), (Inventory.contents[0], Inventory.amountPerSlot[0]));
        Assert.True(HasButton(1, "Wood"));
        var loaded = Object.FindObjectsOfType<ResourcePickup>().Where(p => p.transform.position.y > 400).ToList();
        // The counts must match, and each recorded pickup must match exactly one loaded pickup
        // with the same id within 0.1 units.
        Assert.Equal(lying.Count, loaded.Count);
        foreach (var (id, at) in lying)
            Assert.Single(loaded, p => p.ItemID == id && Vector3.Distance(p.transform.position, at) < 0.1f);
        // The test expects Find to throw here, so a game loaded from a save has no supply drop.
        Assert.Throws<System.ArgumentException>(() => Find("Supply Drop"));
    }

    [Fact]
    public void SaveRoundTripSkipsItemsBelowTheBaseAndEmptySaveIsNewGame()
    {
        Find("Coal").transform.position = new Vector3(0, 300, 0);
        Run("hold Escape", "button Save");
        Load("Outdoors");
        // Coal moved to height 300, below 400, is not brought back.
        Assert.Equal(0, Count("Coal(Clone)"));
        File.WriteAllText(SaveFile, "");
        PickUp("Wood");
        // An empty save file loads as a new game: the Wood picked up before is gone and health is
        // the full 50.
        Load("Outdoors");
        Assert.Equal((0, 50f), (Inventory.contents[0], Health.currentHeath));
    }

    [Fact]
    public void CheatsSpawnAmountCopiesOfIndexButNothingForIndexZero()
    {
        int items = Object.FindObjectsOfType<ResourcePickup>().Length, stones = Count("Stone(Clone)");
        Run("hold Escape", "set Cheat Index 0", "set Cheat Amount 3", "button Spawn");
        // Index 0 spawns nothing even with amount 3; index 2 spawns three Stones, the same id the
        // Stone has in the other tests.
        Assert.Equal(items, Object.FindObjectsOfType<ResourcePickup>().Length);
        Run("set Cheat Index 2", "button Spawn");
        Assert.Equal(stones + 3, Count("Stone(Clone)"));
    }

    [Fact]
    public void MenuOpenerTogglesMenuCursorAndOtherOpeners()
    {
        Run("hold Tab");
        Assert.True(Find("Crafting Menu").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // While the crafting menu is open the pause opener is off, so Escape leaves the pause menu
        // shut.
        Assert.False(Get<OpenMenu>("Pause Opener").enabled);
        Run("hold Escape");
        Assert.False(Find("Pause Menu").activeSelf);
        Run("hold Tab");
        Assert.False(Find("Crafting Menu").activeSelf);
        // Closing the menu relocks the cursor and turns the pause opener back on.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Get<OpenMenu>("Pause Opener").enabled);
    }

    [Fact]
    public void WarpConsoleShowsHintAndOpensOnFOnlyWithinRange()
    {
        GoTo("Warp Console", 4);
        Run("hold F");
        // At 4 units F neither shows the hint nor opens the menu; at 2 units the hint shows, and F
        // opens the menu and sends the screen a Press trigger.
        Assert.False(Find("Hint Panel").activeSelf);
        Assert.False(Find("Warp Menu").activeSelf);
        GoTo("Warp Console", 2);
        Assert.True(Find("Hint Panel").activeSelf);
        Assert.Equal(("Warp console", "F"), (Get<TMP_Text>("Desc").text, Get<TMP_Text>("Key").text));
        Run("hold F");
        Assert.True(Find("Warp Menu").activeSelf);
        Assert.Equal(new[] { "Press" }, Get<Animator>("Console Screen").triggers);
    }
}
