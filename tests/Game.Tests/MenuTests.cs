/*
 * Drives the main menu scene through typed commands and checks its results: the scene it loads,
 * the splash text, the world seed, stored settings, new games and the dated winter decorations.
 * Each test starts from the base class constructor, which gives it an empty save and PlayerPrefs
 * file in a fresh temporary folder and seeds Random with 7. The last two tests build their own
 * ShowBetweenDates object through the Shown helper. They step the engine once so it can decide
 * whether to show itself.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Passing "MainMenu" makes the base constructor load the menu instead of the default
    /// "Outdoors" scene.
    /// </summary>
    public MenuTests() : base("MainMenu") { }

    [Fact]
    public void PlayLoadsOutdoorsAndMenuLoadsMainMenu()
    {
        Run("button Play", "wait 0.1");
        Assert.Equal("Outdoors", Engine.ActiveScene);
        // Escape opens the in-game pause menu, whose Menu button returns to the main menu.
        Run("hold Escape", "button Menu", "wait 0.1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        Run("button Quit");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void SplashShowsOneOfItsMessagesPickedAtRandom()
    {
        var messages = Get<SplashText>("Splash").Messages;
        // Reloads the menu eight times and reads the splash text after each load. Each reload
        // draws from Random again, so the eight texts can differ.
        var shown = Enumerable.Range(0, 8).Select(_ => { Load("MainMenu"); return Get<TMP_Text>("Splash").text; }).ToList();
        Assert.All(shown, text => Assert.Contains(text, messages));
        // With eight draws, at least two different messages must appear, or the pick is not
        // random.
        Assert.True(shown.Distinct().Count() > 1);
    }

    [Fact]
    public void SeedFieldSetsWorldSeedAndNoNumberGivesZero()
    {
        Run("set Seed 1234");
        Assert.Equal(1234, Seed.WorldSeed);
        // Text that does not parse as a number leaves the world seed at zero, not at the previous
        // 1234.
        Run("set Seed abc");
        Assert.Equal(0, Seed.WorldSeed);
    }

    [Fact]
    public void TerrainFollowsTheSeedTypedInTheMenu()
    {
        var first = TerrainFor("1234");
        // The same seed must give identical vertex heights, and a different seed must give
        // different ones.
        Assert.Equal(first, TerrainFor("1234"));
        Assert.NotEqual(first, TerrainFor("99"));
    }

    // Same Random state each time, so only the typed seed differs between the planets.
    float[] TerrainFor(string seed)
    {
        UnityEngine.Random.InitState(7);
        Load("MainMenu");
        Run("set Seed " + seed, "button Play", "wait 0.1");
        var decider = Get<Decider>("Planet");
        // The planet type is set and decided again here, so both compared meshes are always Rocky
        // terrain.
        decider.planetType = Decider.PlanetTypes.Rocky;
        decider.Decide();
        // The terrain is compared by the heights of its mesh vertices alone.
        return Get<MeshFilter>("Terrain").mesh.vertices.Select(v => v.y).ToArray();
    }

    [Fact]
    public void SettingsAreStoredAndRestoredOnTheNextStart()
    {
        // Texture quality index 2 is also expected to become the texture limit, as the test checks
        // after reloading.
        Run("set Texture Quality 2", "set Water Quality on", "set Post Processing on", "set Fullscreen on");
        // The next start: statics cleared and PlayerPrefs read back from its file.
        SettingE.GoodWater = SettingE.PP = false;
        QualitySettings.masterTextureLimit = 0;
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Load("MainMenu");
        Assert.Equal(2, Get<Dropdown>("Texture Quality").value);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.True(Get<Toggle>("Water Quality").isOn && SettingE.GoodWater);
        Assert.True(Get<Toggle>("Post Processing").isOn && SettingE.PP);
        // Fullscreen is checked through its stored preference, not through a toggle.
        Assert.Equal(1, PlayerPrefs.GetInt("FullscreenPreference"));
    }

    [Fact]
    public void NewGameStartsFromAnEmptySave()
    {
        Run("button Play", "wait 0.1");
        // Drops health from the starting 50 to 30, so that the saved game differs from a new one.
        Health.TakeDamage(20);
        Run("hold Escape", "button Save", "button Menu", "wait 0.1");
        Assert.NotEmpty(System.IO.File.ReadAllText(SaveFile));
        Run("button New Game", "wait 0.1");
        Assert.Equal("Outdoors", Engine.ActiveScene);
        // Full starting health shows that New Game ignored the non-empty save written above.
        Assert.Equal(50, Health.currentHeath);
    }

    [Fact]
    public void WinterDecorationsShowOnlyInDecemberBeforeTheEndDate()
    {
        var today = DateTime.Now;
        // The decorations must be active exactly when the current month is December and the day is
        // before the 31st.
        Assert.Equal(today.Month == 12 && today.Day < 31, Find("Winter Decorations").activeSelf);
    }

    [Fact]
    public void ShowBetweenDatesBoundsAreExclusive()
    {
        // A leap year is used, so today's month and day always form a valid date. The test expects
        // the year to be ignored, because Annually is true by default.
        var today = new DateTime(2020, DateTime.Today.Month, DateTime.Today.Day);
        Assert.True(Shown(today, today.AddDays(1)));
        // A window that ends today is hidden, and so is one that starts tomorrow.
        Assert.False(Shown(today.AddDays(-1), today));
        Assert.False(Shown(today.AddDays(1), today.AddDays(2)));
    }

    [Fact]
    public void ShowBetweenDatesForOneYearNeedsThatYear()
    {
        var today = DateTime.Today;
        Assert.True(Shown(today, today.AddDays(1), false, today.Year));
        Assert.False(Shown(today, today.AddDays(1), false, today.Year - 1));
        var leap = new DateTime(2020, today.Month, today.Day);
        // A window in a past year, limited to that year, stays hidden today.
        Assert.False(Shown(leap, leap.AddDays(1), false, 2020));
    }

    static bool Shown(DateTime start, DateTime end, bool annually = true, int year = 0)
    {
        var show = new GameObject("Dated").AddComponent<ShowBetweenDates>();
        show.StartDate = new Vector3Int(start.Year, start.Month, start.Day);
        show.EndDate = new Vector3Int(end.Year, end.Month, end.Day);
        show.Annually = annually;
        show.YearToShow = year;
        // One engine step lets the new component decide its visibility.
        Engine.Step();
        return show.gameObject.activeSelf;
    }
}
