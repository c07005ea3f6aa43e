// Area A: the start screen and a new game.
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    public StartTests() : base("Start") { }

    [Fact]
    public void NewGameResetsStatsKeepsListedKeysAndOpensComics()
    {
        // These keys are set before the new game; the asserts check that the listed ones keep
        // their values while the stats are reset.
        PlayerPrefs.SetInt("loadIsAvailible", 1);
        PlayerPrefs.SetInt("firstStart", 1);
        PlayerPrefs.SetInt("skipButtonActive", 1);
        PlayerPrefs.SetInt("sounds", 0);
        PlayerPrefs.SetInt("MenuControl.FirstLaunchAfterUpdate", 1);
        PersonState.SetHealth(10);
        PersonState.SetEnergy(5);
        var canvas = new GameObject("Canvas");
        var window = Inactive("StartWindow", canvas.transform).AddComponent<StartWindow>();
        Set(window, "Canvas", canvas);
        Engine.Frame();

        window.Appear();
        Assert.True(window.gameObject.activeSelf);
        window.YesBtn();
        Engine.Frame();

        Assert.Equal("Comics", Scene);
        // The health of 10 and energy of 5 set above are overwritten with the new game's starting
        // values of 98, 100 and 95.
        Assert.Equal(98, PlayerPrefs.GetInt("health"));
        Assert.Equal(100, PlayerPrefs.GetInt("energy"));
        Assert.Equal(95, PlayerPrefs.GetInt("water"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstStart"));
        Assert.Equal(1, PlayerPrefs.GetInt("skipButtonActive"));
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
        Assert.Equal(1, PlayerPrefs.GetInt("MenuControl.FirstLaunchAfterUpdate"));
    }
}
