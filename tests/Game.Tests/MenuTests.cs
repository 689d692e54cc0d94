using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    public MenuTests() : base("MainMenu") { }

    [Fact]
    public void PlayLoadsOutdoorsAndMenuLoadsMainMenu()
    {
        Run("button Play", "wait 0.1");
        Assert.Equal("Outdoors", Engine.ActiveScene);
        Run("hold Escape", "button Menu", "wait 0.1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
    }
}
