/*
 * Builds planets in the "Outdoors" scene and checks how the world is generated. The Decider on
 * "Planet" picks water and gas flags. It builds a seeded terrain mesh of size + 1 squared
 * vertices, then fills it through the scatter, ore and village spawners. The Floor and Stand
 * helpers let tests control the ground and the player's position without generated terrain. The
 * later tests drive the warp console, lander, flight ship, anomaly portal, noise views and builder
 * through typed commands. Counts are read from the engine's live objects by their "(Clone)" names,
 * so objects from earlier calls in the same test are counted too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Planets = Decider.PlanetTypes;

public class WorldTests : Play
{
    /// <summary>
    /// Decides a planet of the given type and size, then steps once so that objects destroyed or
    /// started by Decide are settled before checks.
    /// </summary>
    static Decider Planet(Planets type, int size = 250)
    {
        var d = Get<Decider>("Planet");
        d.planetType = type;
        d.Size = size;
        d.Decide();
        Engine.Step();
        return d;
    }

    static List<Transform> Children(string name) => Find(name).transform.Cast<Transform>().ToList();
    /// <summary>
    /// Counts every live instance of a prefab, wherever it is parented.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(g => g.name == name + "(Clone)");
    static Vector3[] Vertices => Get<MeshFilter>("Terrain").sharedMesh.vertices;

    /// <summary>A wide flat box whose top is at the given height, under the whole map.</summary>
    static GameObject Floor(float top)
    {
        var floor = new GameObject("Test Floor");
        floor.AddComponent<BoxCollider>().size = new Vector3(600, 1, 600);
        // The 1-unit-high box is centred half a unit below top, so its upper face lies exactly at
        // top. Being 600 wide around (125, 125), it covers the whole 250 map.
        floor.transform.position = new Vector3(125, top - 0.5f, 125);
        return floor;
    }

    /// <summary>Puts the player on the ground at a point, as walking there would.</summary>
    static void Stand(Vector3 at)
    {
        // Casts down from height 60, above the generated ground, and stands the player 0.1 above
        // the first hit.
        Physics.Raycast(new Vector3(at.x, 60, at.z), Vector3.down, out var hit);
        Player.transform.position = hit.point + Vector3.up * 0.1f;
    }

    [Fact]
    public void TerrainFollowsTheSeedAndIsColouredByThePlanetTypeGradients()
    {
        Assert.InRange(Get<MeshGenerator>("Terrain").PerlinNoiseMult, 8, 14);
        Seed.WorldSeed = 5;
        Planet(Planets.Glacial);
        var mesh = Get<MeshFilter>("Terrain").sharedMesh;
        var heights = mesh.vertices.Select(v => v.y).ToArray();
        // Size 250 gives 251 vertices per side, one per unit including both edges.
        Assert.Equal(251 * 251, heights.Length);
        // The highest vertex takes the glacial gradient's top colour, white, and the lowest takes
        // black or gray.
        Assert.True(mesh.colors[System.Array.IndexOf(heights, heights.Max())] == Color.white);
        var lowest = mesh.colors[System.Array.IndexOf(heights, heights.Min())];
        Assert.True(lowest == Color.black || lowest == Color.gray);
        // The terrain mesh also carries a collider that raycasts hit.
        Assert.True(Physics.Raycast(new Vector3(100, 60, 100), Vector3.down, out var hit) && hit.collider.name == "Terrain");

        Planet(Planets.Glacial);
        // Deciding again with seed 5 must repeat the heights exactly. Seed 6 must change them.
        Assert.Equal(heights, Vertices.Select(v => v.y));
        Seed.WorldSeed = 6;
        Planet(Planets.Glacial);
        Assert.NotEqual(heights, Vertices.Select(v => v.y));
    }

    [Fact]
    public void DecideBuildsThePlanetAndClearRemovesIt()
    {
        var d = Planet(Planets.Lush);
        Assert.True(Find("Water").activeSelf);
        // The water plane sits at the planet's water level over the map centre, (125, 125).
        Assert.True(Find("Water").transform.position == new Vector3(125, d.WaterLevel, 125));
        Assert.True(d.HasXenon || d.HasOxygen || d.HasNitrogen || d.HasCarbonDioxide || d.HasHydrogen || d.HasMethane);
        // A lush planet of size 250 gets 20 lush trees, 1 probe, 1 portal, 1 cave entrance and 6
        // iron deposits.
        Assert.Equal(new[] { 20, 1, 1, 1, 6 }, new[] { "Lush Tree", "Probe", "Anomaly Portal", "Cave Entrance", "Iron Deposit" }.Select(Count));
        Assert.NotEmpty(Children("Villages"));
        Assert.True(Get<StormSpawner>("Planet").enabled);
        Assert.False(Find("Load Screen").activeSelf);

        d.Clear();
        Engine.Step();
        Assert.Empty(Children("Scatters"));
        Assert.Empty(Children("Villages"));
        Assert.False(Find("Water").activeSelf);
        // After Clear, nothing under the map is hit, so the terrain collider is gone too.
        Assert.False(Physics.Raycast(new Vector3(100, 60, 100), Vector3.down, out _));
        Assert.False(Get<StormSpawner>("Planet").enabled);
        Assert.False(d.HasWater || d.HasXenon || d.HasOxygen || d.HasNitrogen || d.HasCarbonDioxide || d.HasHydrogen || d.HasMethane);
    }

    [Theory]
    [InlineData(Planets.Lush, true, false)]
    [InlineData(Planets.Arid, false, false)]
    [InlineData(Planets.Rocky, false, false)]
    [InlineData(Planets.Radiated, true, true)]
    [InlineData(Planets.Molten, true, true)]
    public void PlanetTypeDecidesWaterAndWaterDamage(Planets type, bool water, bool hurts)
    {
        var d = Planet(type);
        Assert.Equal(water, d.HasWater);
        Assert.Equal(water, Find("Water").activeSelf);
        Assert.Equal(water, Get<MeshGenerator>("Terrain").HasWater);
        Assert.Equal(hurts, LoadWaterSettings.DoDamage);
        var damager = Get<Damager>("Water");
        // A planet with water carries a Damager on the water. It is active and deals 5 only where
        // the water hurts. Planets without water keep a water level of 0.
        if (water) Assert.Equal((hurts, hurts ? 5f : 0f), (damager.IsActivated, damager.damage));
        else Assert.Equal(0, d.WaterLevel);
    }

    [Fact]
    public void DecideScattersOnlyOnValidGround()
    {
        var d = Planet(Planets.Lush);
        // Placers drop their rocks onto dry ground and are removed; one whose ray missed stays at 15.
        var placed = Children("Scatters").Where(s => s.name == "Rock(Clone)" && s.GetChild(0).tag != "Scenery").ToList();
        Assert.NotEmpty(placed);
        // Each dropped rock is at or above water and rests on terrain: a ray starting 0.01 above
        // it hits Terrain within 0.1.
        Assert.All(placed, s => Assert.True(s.position.y >= d.WaterLevel && Physics.Raycast(s.position + Vector3.up * 0.01f, Vector3.down, out var ground, 0.1f) && ground.collider.name == "Terrain"));
        // Five placers were made, and each either dropped its rock and was removed or is still
        // there.
        Assert.Equal(5, placed.Count + Count("Scatter Placer"));
        // Not scattered: placers (at 15), caves (30 below) and the supply drop's item.
        foreach (var s in Children("Scatters").Except(placed).Where(s => !new[] { "Grass Placer(Clone)", "Scatter Placer(Clone)", "Cave(Clone)", "Iron(Clone)" }.Contains(s.name)))
        {
            // Directly scattered objects lie between -5 and 25. Coral must be at or below water,
            // and everything else at least 1 above it.
            Assert.InRange(s.position.y, -5, 25);
            if (s.name.Contains("Coral")) Assert.True(s.position.y <= d.WaterLevel, s.name);
            else Assert.True(s.position.y >= d.WaterLevel + 1, s.name);
            if (s.name.Contains("Lush Tree")) Assert.True(s.position.y <= 20);
        }
        // Size 250 gives 6, 6, 3, 2 and 2 deposits, the same numbers OreScatterer sets for 250
        // below.
        Assert.Equal(new[] { 6, 6, 3, 2, 2 }, new[] { "Iron", "Coal", "Titanium", "Explodium", "Exosilicon" }.Select(n => Count(n + " Deposit")));
        var grass = Engine.Objects.Where(g => g.name == "Grass(Clone)").ToList();
        Assert.NotEmpty(grass);
        Assert.All(grass, g => Assert.True(g.transform.position.y >= d.WaterLevel));
    }

    [Fact]
    public void ScatterObjectsRejectsGroundOutsideItsRules()
    {
        var sm = Get<ScatterManager>("Planet");
        var rock = Get<ScatterTypes>("Planet").Rocks;
        var floor = Floor(0);
        // Moves the floor so its top is at the given height, scatters 3 rocks, and returns how
        // many new ones appeared. The new ones are deactivated so the next call counts only its
        // own.
        int Placed(float top, bool limit = false, bool underwater = false)
        {
            floor.transform.position = new Vector3(125, top - 0.5f, 125);
            var placed = Children("Scatters").Where(t => t.gameObject.activeSelf).ToList();
            sm.ScatterObjects(rock, 3, limit, underwater, 20);
            var added = Children("Scatters").Where(t => t.gameObject.activeSelf).Except(placed).ToList();
            added.ForEach(t => t.gameObject.SetActive(false));
            return added.Count;
        }
        Assert.Equal(3, Placed(25));
        // Ground at 25 is accepted, but 25.2 and -5 are refused.
        Assert.Equal(0, Placed(25.2f));
        Assert.Equal(0, Placed(-5));
        Assert.Equal(3, Placed(21));
        // With the limit flag, ground at 21 is refused, though it passes without the flag.
        Assert.Equal(0, Placed(21, limit: true));
        Get<MeshGenerator>("Terrain").WaterLevel = 10;
        Assert.Equal(3, Placed(10.5f));
        sm.CheckUnderwater = true;
        // With CheckUnderwater, ground 0.5 above a water level of 10 is refused, while 1.2 above
        // is accepted.
        Assert.Equal(0, Placed(10.5f));
        Assert.Equal(3, Placed(11.2f));
        // With the underwater flag the rule flips: ground above water is refused and ground at 9,
        // below it, is accepted.
        Assert.Equal(0, Placed(11.2f, underwater: true));
        Assert.Equal(3, Placed(9, underwater: true));
        floor.layer = LayerMask.NameToLayer("Scenery");
        // Ground on the Scenery layer or tagged Scenery is refused at a height that otherwise
        // passes.
        Assert.Equal(0, Placed(12));
        floor.layer = 0;
        floor.tag = "Scenery";
        Assert.Equal(0, Placed(12));
    }

    [Fact]
    public void OreCountsFollowThePlanetSize()
    {
        var ores = Get<OreScatterer>("Planet");
        Floor(2);
        float[] Counts(float size)
        {
            ores.Begin(size);
            return new[] { ores.IronDistrib, ores.CoalDistrib, ores.TitanDistrib, ores.ExplodiumDistrib, ores.ExosilDistrib };
        }
        // Size 1500 gives 36, 36, 18, 12 and 12. Sizes 600 and 1000 both give 24, 24, 12, 8 and 8,
        // and 250 gives 6, 6, 3, 2 and 2, keeping the 6:6:3:2:2 ratio.
        Assert.Equal(new float[] { 36, 36, 18, 12, 12 }, Counts(1500));
        // Begin also spawns that many deposits, as the Explodium and Exosilicon counts show right
        // after the size 1500 call.
        Assert.Equal((12, 12), (Count("Explodium Deposit"), Count("Exosilicon Deposit")));
        Assert.Equal(new float[] { 6, 6, 3, 2, 2 }, Counts(250));
        Assert.Equal(new float[] { 24, 24, 12, 8, 8 }, Counts(1000));
        Assert.Equal(new float[] { 24, 24, 12, 8, 8 }, Counts(600));
        // Deposits from every Begin call stay, so iron adds up to 36 + 6 + 24 + 24 = 90.
        Assert.Equal(36 + 6 + 24 + 24, Count("Iron Deposit"));
    }

    [Fact]
    public void ScatterPlacerDropsItsPickOnValidGroundOnly()
    {
        var floor = Floor(3);
        var prefab = Get<ScatterTypes>("Planet").Grasses.Single(g => g.GetComponent<ScatterPlacer>());
        GameObject Placer()
        {
            var placer = Object.Instantiate(prefab, new Vector3(50, 15, 50), Quaternion.identity, Find("Scatters").transform);
            Engine.Step();
            return placer;
        }
        Assert.False(Placer());
        // The pick lands on the floor's top at height 3, under "Scatters".
        Assert.True(Find("Rock").transform.position == new Vector3(50, 3, 50));
        Assert.Equal(Find("Scatters").transform, Find("Rock").transform.parent);
        var lost = Object.Instantiate(prefab, new Vector3(1000, 15, 1000), Quaternion.identity);
        // A placer far off the map finds no ground, logs no exception and stays in place.
        Assert.DoesNotContain("Exception", Printed(Engine.Step));
        Assert.True(lost);
        var mg = Get<MeshGenerator>("Terrain");
        mg.HasWater = true;
        mg.WaterLevel = 4;
        Find("Rock").SetActive(false);
        // With water at 4 above the floor at 3, the placer refuses to drop and stays.
        Assert.True(Placer());
        mg.WaterLevel = 2;
        floor.layer = LayerMask.NameToLayer("Scenery");
        // With water below the floor at 2 but the floor on the Scenery layer, it refuses again.
        // The rock count stays at one.
        Assert.True(Placer());
        Assert.Equal(1, Count("Rock"));

        // On a slope the pick stands along the ground's normal.
        floor.layer = 0;
        prefab.GetComponent<ScatterPlacer>().OrientToNormal = true;
        // The ramp rises 10 over 20 in x, so its upward normal points along (-10, 20, 0), that is
        // (-1, 2, 0) normalised.
        new GameObject("Ramp").AddComponent<MeshCollider>().sharedMesh = new Mesh { vertices = new[] { new Vector3(40, 3, 40), new Vector3(60, 13, 40), new Vector3(40, 3, 60), new Vector3(60, 13, 60) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
        Assert.False(Placer());
        Assert.True(Vector3.Dot(Find("Rock").transform.up, new Vector3(-1, 2, 0).normalized) > 0.999f);
    }

    [Fact]
    public void ScatterByLayerPicksTheObjectByHeightAndSkipsBadGround()
    {
        var sm = Get<ScatterManager>("Planet");
        var types = Get<ScatterTypes>("Planet");
        var floor = Floor(3);
        // Moves the floor top to the given height and runs one ScatterByLayer call with the rock
        // and probe prefabs.
        void Scatter(float top) { floor.transform.position = new Vector3(125, top - 0.5f, 125); sm.ScatterByLayer(types.Rocks, 5, types.Probe, 10, 1, 20); }
        floor.tag = "Scenery";
        Scatter(12);
        floor.tag = "Untagged";
        Scatter(22);
        Scatter(-6);
        // Ground tagged Scenery, ground at 22 and ground at -6 all yield nothing.
        Assert.Equal((0, 0), (Count("Rock"), Count("Probe")));
        Scatter(3);
        Assert.Equal((1, 0), (Count("Rock"), Count("Probe")));
        Scatter(8);
        // Ground at 3 yields a rock and ground at 8 yields the probe, so the height picks between
        // the two.
        Assert.Equal((1, 1), (Count("Rock"), Count("Probe")));
        // Each copy and each retry takes a new point; points off the ground are tried again.
        floor.transform.position = new Vector3(125, 2.5f, 125);
        sm.ScatterByLayer(types.Rocks, 5, types.Probe, 10, 3, 20);
        // Three more copies add three rocks at new x positions, for 4 distinct x values in all.
        Assert.Equal(4, Engine.Objects.Where(g => g.name == "Rock(Clone)").Select(g => g.transform.position.x).Distinct().Count());
        floor.transform.position = new Vector3(325, 2.5f, 325);
        sm.ScatterByLayer(types.Rocks, 5, types.Probe, 10, 3, 20);
        // After the floor is moved to (325, 325), the call adds no rock and the count stays 4.
        Assert.Equal(4, Count("Rock"));
    }

    [Fact]
    public void VillagesHaveTheirBuildingsAndVillagersAroundTheirCentres()
    {
        var d = Planet(Planets.Lush);
        var all = Children("Villages");
        var centres = all.Where(t => t.name == "Village Centre(Clone)").Select(t => t.position).ToList();
        // A lush planet of size 250 gets 2 village centres with 6 houses, 2 workshops and 2
        // shrines in all.
        Assert.Equal(2, centres.Count);
        Assert.Equal(new[] { 6, 2, 2 }, new[] { "House", "Workshop", "Shrine" }.Select(Count));
        // Buildings and villagers lie within 12 of their centre along both x and z.
        bool Near(Vector3 p, Vector3 c) => Mathf.Abs(p.x - c.x) <= 12 && Mathf.Abs(p.z - c.z) <= 12;
        foreach (var b in all.Where(t => t.name != "Villager(Clone)"))
        {
            Assert.InRange(b.position.y, d.WaterLevel, 25);
            Assert.Contains(centres, c => Near(b.position, c));
        }
        foreach (var centre in centres)
        {
            // Villagers are matched to their village through the Trader component's stored centre,
            // 2 to 4 per village.
            var villagers = all.Where(t => t.name == "Villager(Clone)" && t.GetComponent<Trader>().villageCentre == centre).ToList();
            Assert.InRange(villagers.Count, 2, 4);
            Assert.All(villagers, v => Assert.True(Near(v.position, centre)));
        }
        Get<VillageSpawner>("Planet").ClearAllVillages();
        Engine.Step();
        Assert.Empty(Children("Villages"));

        // With no water and a radius past the map's edge, spots off the map are tried again.
        Get<MeshGenerator>("Terrain").HasWater = false;
        var spawner = Get<VillageSpawner>("Planet");
        spawner.BuildingRadius = 300;
        spawner.BeginProcess();
        // Without water, and with a building radius of 300 that reaches past the 250 map, the full
        // set of buildings is still placed.
        Assert.Equal(new[] { 6, 2, 2 }, new[] { "House", "Workshop", "Shrine" }.Select(Count));
    }

    [Fact]
    public void NoiseCloudDrawsThePointsInsideItsSphereAndNoiseViewPansWithTheMouse()
    {
        // Reads the private positions buffer of the Perlin3d component by reflection, since it is
        // not exposed.
        var buffer = (ComputeBuffer)typeof(Perlin3d).GetField("positionsBuffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Get<Perlin3d>("Noise Cloud"));
        // Zero entries are dropped. The origin is 8.66 from (5, 5, 5), outside the radius-5
        // sphere, so no real point is lost.
        var points = ((Vector3[])buffer.data).Where(p => p != Vector3.zero).ToList();
        var grid = Enumerable.Range(0, 11);
        // Rebuilds the expected set from an 11 × 11 × 11 grid: noise sampled at a step of 0.15,
        // kept where the noise is at least 0.5 and the point lies within 5 of the centre.
        var inside = from y in grid from x in grid from z in grid
                     where Perlin3d.Perlin3D(x * 0.15f, y * 0.15f, z * 0.15f) >= 0.5f && Vector3.Distance(new Vector3(5, 5, 5), new Vector3(x, y, z)) < 5
                     select new Vector3(x, y, z);
        Assert.NotEmpty(points);
        Assert.Equal(inside, points);
        int draws = Graphics.instancedDraws;
        Engine.Run(3);
        // The cloud issues one instanced draw per frame.
        Assert.Equal(draws + 3, Graphics.instancedDraws);

        var view = Get<PerlinVisualiser>("Noise View");
        Run("point 300 300", "point 300 300");
        float left = view.offsetX;
        var before = ((Texture2D)Get<Renderer>("Noise View").material.mainTexture).GetPixel(0, 0);
        Run("point 1600 300", "point 1600 300");
        var texture = (Texture2D)Get<Renderer>("Noise View").material.mainTexture;
        // Pointing further right pans the view's offset up in x.
        Assert.True(view.offsetX > left);
        Assert.Equal(view.width, texture.width);
        // The first pixel's red channel is the noise at the current offsets.
        Assert.Equal(Mathf.PerlinNoise(view.offsetX, view.offsetY), texture.GetPixel(0, 0).r, 4);
        Assert.False(texture.GetPixel(0, 0) == before);
        Engine.Step();
        Assert.False(texture); // each frame's texture replaces and destroys the last
    }

    [Fact]
    public void WarpConsoleOpensTheMenuAndWarpsToTheChosenPlanet()
    {
        Planet(Planets.Lush);
        GoTo("Warp Console");
        Run("hold F");
        // F at the console opens the warp menu, and walking while it is open does not move the
        // player.
        Assert.True(Find("Warp Menu").activeSelf);
        var at = Player.transform.position;
        Run("hold W 30");
        Assert.True(Vector3.Distance(at, Player.transform.position) < 0.01f);
        Run("set Size 1");
        // Size index 1 switches to the Types-Large dropdown. Type index 1 there is Arid, and the
        // size becomes 500.
        Assert.True(Find("Types-Large").activeSelf);
        Run("set Types-Large 1", "button Warp", "button Land");
        Assert.False(Find("Warp Menu").activeSelf);
        Assert.Empty(Children("Scatters"));
        Assert.True(Get<ParticleSystem>("Warp Lights").isPlaying);
        Run("wait 5");
        Assert.True(Find("Black Hole").transform.localScale.x > 4.5f);
        // Steps up to 300 frames until the warp lights stop, then the load screen shows for one
        // frame.
        for (int i = 0; i < 300 && Get<ParticleSystem>("Warp Lights").isPlaying; i++) Engine.Step();
        Assert.True(Find("Load Screen").activeSelf);
        Engine.Step();
        Assert.False(Find("Load Screen").activeSelf);
        var d = Get<Decider>("Planet");
        Assert.Equal((500, Planets.Arid), (d.Size, d.planetType));
        // Size 500 gives 501 × 501 vertices.
        Assert.Equal(501 * 501, Vertices.Length);
        Assert.True(Count("Arid Tree") > 0);
        Assert.True(SpaceShip.HasEnteredOrbit);
        // The Land press came before the new ground existed, so the lander stayed at the dock.
        Assert.True(Find("Lander").transform.position == Find("Space Dock").transform.position); // Land waited for the ground
    }

    [Fact]
    public void LanderBoardsLandsOnDryGroundTakesOffAndLetsThePlayerOut()
    {
        var d = Planet(Planets.Lush);
        // Land only works once the orbit flag is set, as the next-to-last test shows.
        SpaceShip.HasEnteredOrbit = true; // as a warp leaves it
        GoTo("Lander", 3);
        Run("hold F");
        Assert.Equal(Find("Seat").transform, Player.transform.parent);
        Run("button Land", "wait 3.1");
        var ship = Find("Lander").transform.position;
        Assert.True(SpaceLander.IsCurrentlyLanded && Find("Landing Beacon").activeSelf);
        Assert.True(ship.y > d.WaterLevel, "above water");
        // The landing point lies in the middle third of the 250 map, between about 83 and 167.
        Assert.InRange(ship.x, 83, 167);
        Assert.True(Vector3.Distance(Find("Seat").transform.position, Player.transform.position) < 0.01f);
        Assert.Equal((false, true), (Find("Land").activeSelf, Find("Take Off").activeSelf));

        Run("button Take Off", "wait 3.1");
        // Take Off returns the lander to within 0.5 of the dock and swaps the Land and Take Off
        // buttons back.
        Assert.True(Vector3.Distance(Find("Space Dock").transform.position, Find("Lander").transform.position) <= 0.5f);
        Assert.False(SpaceLander.IsCurrentlyLanded || Find("Landing Beacon").activeSelf);
        Assert.Equal((true, false), (Find("Land").activeSelf, Find("Take Off").activeSelf));
        Run("hold F");
        Assert.Null(Player.transform.parent);
        Assert.True(Get<FirstPersonMovement>("Player").CanMove);
        // Leaving the lander unparents the player, restores movement and puts them at the hatch.
        Assert.True(Vector3.Distance(Find("Hatch").transform.position, Player.transform.position) < 0.1f);
    }

    [Fact]
    public void LanderLetsThePlayerOutOntoGroundHigherThanItsLandingPoint()
    {
        Planet(Planets.Lush);
        SpaceShip.HasEnteredOrbit = true;
        GoTo("Lander", 3);
        Run("hold F", "button Land", "wait 3.1");
        var hatch = Find("Hatch").transform.position;
        var block = new GameObject("Rising Ground");
        block.transform.position = hatch;
        block.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3); // its top 1.5 above the landing point
        Run("hold F", "wait 1");
        Assert.Null(Player.transform.parent);
        // The player ends on top of the block, 1.5 above the hatch, within 0.05.
        Assert.InRange(Player.transform.position.y, hatch.y + 1.45f, hatch.y + 1.55f);
    }

    [Fact]
    public void LandDoesNothingBeforeAWarp()
    {
        Run("button Land", "wait 0.5");
        Assert.True(Find("Lander").transform.position == Find("Space Dock").transform.position);
        Assert.False(SpaceLander.IsCurrentlyLanded || Find("Landing Beacon").activeSelf);
        Assert.True(Find("Land").activeSelf);
    }

    [Fact]
    public void FlightShipEasesAlongItsAxesAndSteersWithTheMouse()
    {
        var ship = Find("Flight Ship").transform;
        var start = ship.position;
        Run("hold W 60");
        var moved = ship.position - start;
        // Sixty steps of W move the ship 10 to 20 along z and nowhere else.
        Assert.InRange(Mathf.Abs(moved.z), 10, 20); // eased: short of the 25 units a second at full speed
        Assert.Equal(0, new Vector2(moved.x, moved.y).magnitude, 3);
        start = ship.position;
        Run("wait 1");
        // After the key is released, the ship keeps drifting over the next second.
        Assert.True(Mathf.Abs(ship.position.z - start.z) > 1);
        start = ship.position;
        Run("hold D 30", "hold E 30");
        Assert.True(Mathf.Abs(ship.position.x - start.x) > 2 && Mathf.Abs(ship.position.y - start.y) > 1);

        Run("point 1440 540", "wait 0.5");
        // Pointing right of centre turns the ship between 5 and 15 degrees of yaw.
        Assert.InRange(ship.eulerAngles.y, 5, 15);
        Assert.Equal(180, ship.eulerAngles.z, 3);
    }

    [Fact]
    public void PortalOpensNearThePlayerAndTheExitBringsThePlayerBackWithDrops()
    {
        Planet(Planets.Rocky);
        var portal = Find("Anomaly Portal").transform.position;
        float top = Find("Top").transform.position.y;
        // Standing 3 from the portal opens it: rays play and its top rises by 0.75.
        Stand(portal + new Vector3(3, 0, 0));
        Run("wait 0.3");
        Assert.True(Get<ParticleSystem>("Rays").isPlaying);
        Assert.Equal(top + 0.75f, Find("Top").transform.position.y, 3);
        Run("hold F", "wait 1");
        Assert.True(Find("AnomalyChallenge").activeSelf);
        // F sends the player to a challenge at x 0 or 20, and one level-1 challenge is marked
        // current.
        Assert.Contains(System.MathF.Round(Player.transform.position.x), new[] { 0f, 20f });
        Assert.Single(Get<AnomalyChallenges>("Anomaly Challenges").L1Current);

        Run("hold F", "wait 2");
        // F again returns the player to the object named Q23Q23Q23, with Titanium and Exosilicon
        // dropped within 3.
        Assert.True(Vector3.Distance(Find("Q23Q23Q23").transform.position, Player.transform.position) < 0.1f);
        Assert.False(Find("AnomalyChallenge").activeSelf);
        Assert.True(Vector3.Distance(Find("Titanium").transform.position, Player.transform.position) < 3);
        Assert.True(Vector3.Distance(Find("Exosilicon").transform.position, Player.transform.position) < 3);
        Assert.Single(Get<AnomalyChallenges>("Anomaly Challenges").L1Current);
    }

    [Fact]
    public void PortalSendsThePlayerToUnusedChallengesLowestLevelFirst()
    {
        Planet(Planets.Rocky);
        var portal = Find("Anomaly Portal").transform.position;
        var visited = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            Stand(portal + new Vector3(3, 0, 0));
            Run("hold F", "wait 1.8");
            visited.Add(System.MathF.Round(Player.transform.position.x));
        }
        // The first two trips visit both level-1 challenges at x 0 and 20, in either order. The
        // next two go to 40 and 60.
        Assert.Equal(new[] { 0f, 20f }, visited.Take(2).OrderBy(x => x));
        // On the fifth try no unused challenge is left, so the player stays where they stood, 3
        // from the portal.
        Assert.Equal(new[] { 40f, 60f, System.MathF.Round(portal.x + 3) }, visited.Skip(2));
    }

    [Fact]
    public void BuilderPlacesAGhostAtTheMouseAndRightClickRemovesIt()
    {
        // Q with no piece chosen must not throw.
        Assert.DoesNotContain("Exception", Printed(() => Run("hold Q")));
        Run("hold 2", "hold Q");
        Assert.Equal(1, Count("Tall Cube"));
        Run("hold Q");
        // Q again cancels the ghost of the tall cube.
        Assert.Equal(0, Count("Tall Cube"));
        Run("hold 1", "hold Q", "point 960 200");
        var ghost = Find("Cube").transform;
        var first = ghost.position;
        // Pointing at the ground puts the cube's ghost at ground height 400.
        Assert.Equal(400, first.y, 2);
        Run("point 1100 200", "scroll 3");
        Assert.True(ghost.position.x > first.x);
        // Three scroll steps rotate the ghost to 30 degrees.
        Assert.Equal(30, ghost.eulerAngles.y, 1);
        Run("click");
        // A click places it: the ghost becomes a BuiltObject on the default layer and no longer
        // follows the mouse.
        Assert.Equal(("BuiltObject", 0), (ghost.tag, ghost.gameObject.layer));
        var placed = ghost.position;
        Run("point 960 300");
        Assert.True(ghost.position == placed);
        Run("face Cube", "click right");
        // A right click on the placed cube removes it.
        Assert.Equal(0, Count("Cube"));
    }
}
