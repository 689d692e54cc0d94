/*
 * Scenario tests for the world's hazards and props: charges and detonators, damage zones, planet
 * water, storms, creatures, lights and scenery. Most tests move the player with GoTo, Put or
 * scripted Run commands, advance the engine by single steps or timed waits, then check health,
 * which starts at 50, along with which objects exist, component state and material values. Cases
 * that need a generated planet first build one through Decide. The helpers below find clones by
 * name, aim the player, and measure distance on the ground plane.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class HazardTests : Play
{
    /// <summary>
    /// Takes the last object named with the "(Clone)" suffix, so the newest copy wins; gives null
    /// when there is none.
    /// </summary>
    static GameObject Clone(string name) => Engine.Objects.LastOrDefault(g => g.name == name + "(Clone)");
    static bool Exists(string name) => Engine.Objects.Any(g => g.name == name);
    /// <summary>
    /// Aims at the target and steps, then does both again, so each aim is followed by a full frame
    /// before the test goes on.
    /// </summary>
    static void Face(GameObject target) { Program.Face(target); Engine.Step(); Program.Face(target); Engine.Step(); }
    /// <summary>
    /// Moves the player directly, with no walking, and runs one step at the new place.
    /// </summary>
    static void Put(Vector3 at) { Player.transform.position = at; Engine.Step(); }
    /// <summary>
    /// Horizontal distance on x and z with height ignored: (0, 5, 0) to (3, 0, 4) gives 5.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => new Vector2(a.x - b.x, a.z - b.z).magnitude;

    /// <summary>Builds a planet of the type, as the warp does.</summary>
    static void Decide(Decider.PlanetTypes type)
    {
        var decider = Get<Decider>("Planet");
        decider.planetType = type;
        decider.Decide();
        Engine.Step();
    }

    [Fact]
    public void ChargeFlashesThenBlastsThePlayerAndSourcesAndLeavesADecal()
    {
        PickUp("Charge");
        GoTo("Boulder", 3);
        // Equips the first slot and drops the charge with Q, then lets it settle for half a
        // second.
        Run("hold 1", "hold Q", "wait 0.5");
        var charge = Clone("Charge");
        var (boulder, tree, at) = (Find("Boulder"), Find("Tree"), charge.transform.position);
        Face(charge);
        // Kept so the later assert can show that the blast pushed the player more than 0.05
        // further from the charge.
        float before = Vector3.Distance(Player.transform.position, at);
        Run("hold F", "wait 0.7");
        // 0.7 s after F the charge shows the Flash material; 1.4 s later the charge, the boulder
        // and the tree are all gone.
        Assert.Equal("Flash", charge.GetComponent<MeshRenderer>().material.name);
        Run("wait 1.4");
        Assert.True(!charge && !boulder && !tree);
        // The boulder leaves a Stone within 1 flat unit of (-6, 0, -3).
        Assert.Contains(Engine.Objects, g => g.name == "Stone(Clone)" && Flat(g.transform.position, new Vector3(-6, 0, -3)) < 1);
        Assert.True(Vector3.Distance(Player.transform.position, at) > before + 0.05f);
        Assert.True(Exists("Explosion Effect(Clone)") && Exists("Explosion Decal(Clone)"));
        // The effect and the decal are both gone within five more seconds.
        Run("wait 5");
        Assert.False(Exists("Explosion Effect(Clone)") || Exists("Explosion Decal(Clone)"));
    }

    [Fact]
    public void DetonatorArmsThenFiresTheNearestChargeWhichSetsOffTheOther()
    {
        // near is the first object named Charge and far is the last.
        var (near, far) = (Find("Charge"), Engine.Objects.Last(g => g.name == "Charge"));
        GoTo("Detonator");
        Run("hold F");
        // The first F only arms: the light comes on and both charges still exist.
        Assert.True(Find("Armed Light").activeSelf && near && far);
        Run("hold F", "wait 0.1");
        Assert.False(Find("Armed Light").activeSelf);
        // The second F fires only the near charge; the far one goes off 0.2 s later, from that
        // blast rather than from the detonator.
        Assert.True(!near && far);
        Run("wait 0.2");
        Assert.True(!far);
    }

    [Fact]
    public void MasterDetonatorFiresEveryChargeAtOnce()
    {
        var charges = Engine.Objects.Where(g => g.name == "Charge").ToList();
        Assert.Equal(2, charges.Count);
        // A third in range of both, which only their blasts set off.
        var third = UnityEngine.Object.Instantiate(charges[0], charges[0].transform.position + new Vector3(0.5f, 0, -1), Quaternion.identity);
        third.GetComponent<Explosive>().CanManuallyDetonate = false;
        GoTo("Master Detonator");
        Run("hold F", "wait 0.1");
        Assert.All(charges, c => Assert.True(!c));
        Run("wait 0.2");
        Assert.True(!third);
        // Three effects in all: one for each of the two charges fired directly and one for the
        // third, set off by their blasts.
        Assert.Equal(3, Engine.Objects.Count(g => g.name == "Explosion Effect(Clone)"));
    }

    [Fact]
    public void SpikeTrapHurtsAndPushesOnTouchThenWaitsItsTimer()
    {
        GoTo("Spike Trap", 1);
        // Touching the trap costs 5 of the 50 health points.
        Assert.Equal(45, Health.currentHeath);
        var away = Player.transform.position - Find("Spike Trap").transform.position;
        // A positive dot product with the trap-to-player vector means the push points away from
        // the trap.
        Assert.True(Vector3.Dot(Player.GetComponent<Rigidbody>().velocity, away) > 0);
        Run("wait 0.8");
        // There is no second hit 0.8 s later, but one lands by 1.1 s, bringing health to 40.
        Assert.Equal(45, Health.currentHeath);
        Run("wait 0.3");
        Assert.Equal(40, Health.currentHeath);
    }

    [Fact]
    public void AcidPoolHurtsOnceUntilThePlayerStepsAway()
    {
        GoTo("Acid Pool", 0.5f);
        Run("wait 1.5");
        // Standing in the pool for 1.5 s still costs only one hit of 5.
        Assert.Equal(45, Health.currentHeath);
        GoTo("Acid Pool", 2);
        // Stepping out to 2 units does not re-arm the pool while stepping out to 4 does, so its
        // re-arm distance lies between the two.
        GoTo("Acid Pool", 0.5f);
        Assert.Equal(45, Health.currentHeath);
        GoTo("Acid Pool", 4);
        GoTo("Acid Pool", 0.5f);
        Assert.Equal(40, Health.currentHeath);
    }

    [Theory]
    [InlineData(Damager.coolType.Timer, 0, 0, 1)]
    [InlineData(Damager.coolType.Distance, 0, 1, 0)]
    public void DamagerCooldownKinds(Damager.coolType kind, int hitsOverTenSteps, int hitsOnReturn, int hitsOverASecond)
    {
        var pool = Get<Damager>("Acid Pool");
        pool.CoolType = kind;
        pool.damage = 0.25f;
        pool.timer = 1;
        // Hits are counted from lost health: with damage 0.25, health 49.75 gives one hit and 49.5
        // gives two.
        float Hits() => (50 - Health.currentHeath) / pool.damage;
        GoTo("Acid Pool", 0.5f);
        Assert.Equal(1, Hits());
        // Ten steps are 1/6 s at the stub's fixed 1/60 s frame, short of the one-second timer, and
        // the Distance kind needs the player to leave first, so neither kind hits again.
        Engine.Run(10);
        Assert.Equal(1 + hitsOverTenSteps, Hits());
        GoTo("Acid Pool", 4);
        GoTo("Acid Pool", 0.5f);
        // Only the Distance kind counts leaving and coming back as grounds for a new hit.
        Assert.Equal(1 + hitsOverTenSteps + hitsOnReturn, Hits());
        // Sixty steps make one second, so only the Timer kind gets a further hit here.
        Engine.Run(60);
        Assert.Equal(1 + hitsOverTenSteps + hitsOnReturn + hitsOverASecond, Hits());
    }

    [Theory]
    [InlineData("Acid Pool", Damager.contactType.Collision)]
    [InlineData("Spike Trap", Damager.contactType.Trigger)]
    public void DamagerIgnoresContactsOfTheOtherType(string name, Damager.contactType type)
    {
        // Each hazard is switched to the other contact type, so touching it must leave health at
        // the full 50.
        Get<Damager>(name).Type = type;
        GoTo(name, 0.5f);
        Run("wait 0.2");
        Assert.Equal(50, Health.currentHeath);
    }

    [Fact]
    public void RadiationPoolHurtsOnEveryStepWhileThePlayerStandsInIt()
    {
        Decide(Decider.PlanetTypes.Radiated);
        var pool = Clone("Radiation Pool").transform.position;
        Put(pool + Vector3.up * 0.1f);
        float before = Health.currentHeath;
        // Three steps inside cost 15, so the pool hurts 5 on every step; five units to the side
        // nothing more is lost.
        Engine.Run(3);
        Assert.Equal(before - 15, Health.currentHeath);
        Put(pool + new Vector3(5, 0.1f, 0));
        Engine.Run(3);
        Assert.Equal(before - 15, Health.currentHeath);
    }

    [Fact]
    public void PlanetWaterTakesItsColoursAndHurtsAndSplashesThePlayer()
    {
        Decide(Decider.PlanetTypes.Radiated);
        var water = Find("Water");
        var types = Get<ScatterTypes>("Planet");
        var material = water.GetComponent<MeshRenderer>().material;
        // The water's A colour must be one of the planet's listed A colours, and its B colour must
        // be the entry at the same index.
        int colour = Array.IndexOf(types.watercolourAs, material.GetColor("_Water_A"));
        Assert.True(colour >= 0);
        Assert.Equal(types.watercolourBs[colour], material.GetColor("_Water_B"));
        // The player is put above the lowest terrain vertex, one unit below the water surface, so
        // that spot is in the water.
        var deepest = Get<MeshFilter>("Terrain").sharedMesh.vertices.OrderBy(v => v.y).First();
        Put(new Vector3(deepest.x, water.transform.position.y - 1, deepest.z));
        Engine.Step();
        // One step in the water costs 5 and spawns a splash, which is gone 0.4 s later.
        Assert.Equal(45, Health.currentHeath);
        Assert.True(Exists("Splash Effect(Clone)"));
        Run("wait 0.4");
        Assert.False(Exists("Splash Effect(Clone)"));
    }

    [Fact]
    public void DuneCarverClosesInHitsThroughItsDamagePointAndPauses()
    {
        // Spawns the arid hazard 12 units from the player along -z.
        var carver = UnityEngine.Object.Instantiate(Get<ScatterTypes>("Planet").AridHazards, Player.transform.position + new Vector3(0, 0, -12), Quaternion.identity);
        var (agent, attacks) = (carver.GetComponent<NavMeshAgent>(), carver.GetComponent<Animator>().triggers);
        Run("wait 5");
        // Within 5 s it has closed to 3 units, fired one Attack trigger and stopped its agent.
        Assert.InRange(Vector3.Distance(carver.transform.position, Player.transform.position), 0, 3);
        Assert.Equal(new[] { "Attack" }, attacks);
        Assert.True(agent.isStopped);
        var damagePoint = carver.GetComponent<DuneCarverAI>().damagePoint.position;
        // The damage point sits nearer the player than the carver's own position, measured on the
        // ground plane.
        Assert.True(Flat(damagePoint, Player.transform.position) < Flat(carver.transform.position, Player.transform.position));
        // Half a second after holding S the player has lost 10, down to 40.
        Run("hold S 20", "wait 0.5");
        Assert.Equal(40, Health.currentHeath);
        Run("wait 4.5");
        // 4.5 s later it is still paused with a single attack; 1.5 s after that it has attacked
        // again.
        Assert.True(agent.isStopped);
        Assert.Single(attacks);
        Run("wait 1.5");
        Assert.Equal(2, attacks.Count);
    }

    [Fact]
    public void ShockLilySendsOneWaveWhenThePlayerComesNear()
    {
        var lily = Get<shockLily>("Shock Lily");
        var wave = lily.shockWave.gameObject;
        Assert.False(wave.activeSelf);
        // Coming to 5 units raises the wave within 0.1 s; a second later the wave is off and the
        // lily shows its used colour.
        GoTo("Shock Lily", 5);
        Run("wait 0.1");
        Assert.True(wave.activeSelf);
        Run("wait 1");
        Assert.False(wave.activeSelf);
        Assert.Equal(lily.usedColour, lily.GetComponent<Renderer>().material.color);
        GoTo("Shock Lily", 10);
        // Leaving to 10 units and coming back to 3 raises no second wave.
        GoTo("Shock Lily", 3);
        Assert.False(wave.activeSelf);
    }

    [Fact]
    public void StormsComeNearThePlayerPushStrikeAndFadeAtTheirTarget()
    {
        Get<StormSpawner>("Planet").frequency = new Vector2(1, 1);
        Decide(Decider.PlanetTypes.Rocky);
        Put(new Vector3(125, 40, 125));
        // One second after the player is put at (125, 40, 125), a storm stands within 80 flat
        // units of the player, aimed at a target also within 80, and sits at the terrain's lowest
        // height.
        Run("wait 1");
        var storm = UnityEngine.Object.FindObjectOfType<StormTrigger>();
        var body = Player.GetComponent<Rigidbody>();
        Assert.InRange(Flat(storm.transform.position, Player.transform.position), 0, 80);
        Assert.InRange(Flat(storm.target, Player.transform.position), 0, 80);
        Assert.Equal(Get<MeshGenerator>("Terrain").minTerrainY, storm.transform.position.y);
        // The loop below is capped at 300 steps, five seconds at 1/60 s each.
        var bolt = storm.lightningRenderers[0];
        // The player keeps under the storm's bolt until it strikes.
        for (int i = 0; i < 300 && !bolt.enabled; i++)
        {
            body.transform.position = new Vector3(bolt.transform.position.x, body.transform.position.y, bolt.transform.position.z);
            Engine.Step();
        }
        Assert.True(body.velocity.z > 0);
        // The strike pushes toward +z and takes 125 from 50, leaving -75, so health is not held at
        // zero.
        Assert.Equal(50 - 125, Health.currentHeath);
        // With the storm's parent moved 30 units off the target along x, the dissolve has begun
        // within 0.5 s and the storm is destroyed within 4 s.
        storm.transform.parent.position = storm.target + new Vector3(30, 0, 0);
        Run("wait 0.5");
        Assert.True(storm.rend.material.GetFloat("_Dissolve") > 0);
        Run("wait 3.5");
        Assert.True(!storm);
    }

    [Fact]
    public void SunOrbitsTheOriginFacingIt()
    {
        var sun = Find("Sun").transform;
        // The sun's angle in degrees in the plane of y and -z.
        float Elevation() => Mathf.Atan2(sun.position.y, -sun.position.z) * Mathf.Rad2Deg;
        float before = Elevation();
        Run("wait 1");
        // One second of play moves the sun about one degree, between 0.95 and 1.05.
        Assert.InRange(Elevation() - before, 0.95f, 1.05f);
        Assert.Equal(141.42f, sun.position.magnitude, 1);
        // Its forward matches the direction from the sun to the origin, so it faces the centre of
        // its orbit.
        Assert.True(Vector3.Distance(sun.forward, -sun.position.normalized) < 0.001f);
    }

    [Fact]
    public void DarkCornerDimsEveryLightWhileThePlayerIsInside()
    {
        var lights = new[] { Get<Light>("Sun"), Get<Light>("Base Lamp") };
        GoTo("Dark Corner", 0.1f);
        // Inside the corner both the sun and the base lamp drop to 0.1 intensity; five units away
        // they are back at 1.
        Assert.All(lights, l => Assert.Equal(0.1f, l.intensity));
        GoTo("Dark Corner", 5);
        Assert.All(lights, l => Assert.Equal(1f, l.intensity));
    }

    [Fact]
    public void GrassSquashesWhileThePlayerStandsInItAndRisesAfter()
    {
        var blades = Get<GrassTrigger>("Grass").grass;
        GoTo("Grass", 0.1f);
        Run("wait 0.5");
        // Half a second in the grass flattens the blades below 0.15 of their z scale; half a
        // second after leaving they are back above 0.95.
        Assert.True(blades.localScale.z < 0.15f);
        GoTo("Grass", 3);
        Run("wait 0.5");
        Assert.True(blades.localScale.z > 0.95f);
    }

    [Fact]
    public void CaveEntranceLeadsToACaveBelowAndBack()
    {
        Decide(Decider.PlanetTypes.Rocky);
        var (entrance, cave) = (Find("Cave Entrance").transform, Find("Cave").transform);
        // The cave sits straight under the entrance at height -30.
        Assert.Equal(new Vector3(entrance.position.x, -30, entrance.position.z), cave.position);
        // Starting 1.5 units to the entrance's right and 3 up, walking through the entrance
        // trigger ends within 2 flat units of the cave arrival point.
        Put(entrance.position + entrance.right * 1.5f + Vector3.up * 3);
        Run("wait 0.5", "face Entrance Trigger", "face Entrance Trigger", "hold W 30");
        Assert.InRange(Flat(Player.transform.position, Find("Cave Arrival").transform.position), 0, 2);
        // Walking through the cave exit brings the player back within 2 units of the entrance
        // arrival point.
        Run("face Cave Exit", "face Cave Exit", "hold W 100");
        Assert.InRange(Flat(Player.transform.position, Find("Entrance Arrival").transform.position), 0, 2);
    }

    [Fact]
    public void ViewChunksShowsAndWakesThingsOnlyNearThePlayer()
    {
        var (light, crate) = (Find("Beacon Light"), Get<Rigidbody>("Crate"));
        Assert.False(light.activeSelf);
        // At the start the beacon's light is off and the crate is asleep, kinematic and not
        // colliding.
        Assert.True(crate.isKinematic && !crate.detectCollisions);
        GoTo("Distant Beacon", 5);
        Assert.True(light.activeSelf);
        GoTo("Crate", 5);
        // Moving on to the crate turns the beacon light off again and wakes the crate.
        Assert.False(light.activeSelf);
        Assert.True(!crate.isKinematic && crate.detectCollisions);
    }

    [Fact]
    public void SupplyDropAndSignAreSetUpAtStart()
    {
        // The newest Wood and Stone clones each lie within 1 flat unit of the drop.
        var drop = Find("Supply Drop").transform.position;
        foreach (var item in new[] { "Wood", "Stone" })
            Assert.InRange(Flat(Clone(item).transform.position, drop), 0, 1);
        Assert.Equal(3, Get<Renderer>("Sign").sortingOrder);
    }

    [Fact]
    public void CrystalDissolvesAndRockSnowsOverTime()
    {
        var crystal = Get<MeshRenderer>("Dissolving Crystal").material;
        var rock = Get<MeshRenderer>("Snowy Rock").material;
        Run("wait 1");
        // After 1 s the cutoff is between 0.4 and 0.55 and the snow between 0.05 and 0.2; by 3 s
        // the cutoff has reached at least 0.95 and the snow lies between 0.5 and 0.7.
        Assert.InRange(crystal.GetFloat("_Cutoff"), 0.4f, 0.55f);
        Assert.InRange(rock.GetFloat("_SnowAmount"), 0.05f, 0.2f);
        Run("wait 2");
        Assert.InRange(crystal.GetFloat("_Cutoff"), 0.95f, 1);
        Assert.InRange(rock.GetFloat("_SnowAmount"), 0.5f, 0.7f);
    }

    [Fact]
    public void ExampleReviewStepsThroughExamplesWithTheArrowKeys()
    {
        var text = Get<UnityEngine.UI.Text>("Example Name");
        bool[] Shown() => Enumerable.Range(1, 3).Select(i => Find("Example Object " + i).activeSelf).ToArray();
        Assert.Equal("Example 1", text.text);
        Run("hold RightArrow", "hold RightArrow", "hold RightArrow");
        // Three presses from Example 1 end on Example 3, so a press past the last example stays
        // there; only the shown example's object is active.
        Assert.Equal("Example 3", text.text);
        Assert.Equal(new[] { false, false, true }, Shown());
        Run("hold LeftArrow");
        Assert.Equal("Example 2", text.text);
        Assert.Equal(new[] { false, true, false }, Shown());
    }

    [Fact]
    public void SprinklerValveStartsTheSprinklerThatPutsOutTheCampfire()
    {
        GoTo("Sprinkler Valve");
        Run("hold F", "wait 0.1");
        // F at the valve alone leaves the fire burning; a click starts the sprinkler, and 0.1 s
        // later the fire is out and its flames have stopped.
        Assert.False(Get<ExtinguishableFire>("Campfire").IsExtinguished);
        Run("click", "wait 0.1");
        Assert.True(Get<ExtinguishableFire>("Campfire").IsExtinguished);
        Assert.False(Get<ParticleSystem>("Flames").isPlaying);
    }
}
