// Area A3-A10: new game of the older version, the intro comic, language, sound and music, rate and
// feedback, rewarded ads and their rewards, energy refill and restarting a level.
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuAndAdsTests : SceneTest
{
    /// <summary>
    /// Each test here starts in the Start scene, as given to the base constructor.
    /// </summary>
    public MenuAndAdsTests() : base("Start") { }

    [Fact]
    public void OlderNewGameResetsProgressPrefsAndOpensComics()
    {
        // Saved progress: a save marked available, camp level 4 and energy down to 10.
        PlayerPrefs.SetInt("loadIsAvailible", 1);
        PlayerPrefs.SetInt("campLevel", 4);
        PersonState.SetEnergy(10);
        var window = Inactive("tutorialWindow").AddComponent<tutorialWindow>();
        // The world control exists but is disabled, so Unity calls none of its per-frame updates
        // during the test.
        new GameObject("WorldControl").AddComponent<WorldControl>().enabled = false;

        window.Appear();
        Assert.True(window.gameObject.activeSelf);
        // Answering No already refills energy and hunger to 100.
        window.No();
        Assert.Equal(100, PersonState.GetEnergy());
        Assert.Equal(100, PersonState.GetHungry());
        // Yes resets the camp level from 4 to 1, sets dryness to 95, and one frame later the
        // Comics scene is loaded.
        window.Yes();
        Engine.Frame();

        Assert.Equal(1, PlayerPrefs.GetInt("campLevel"));
        Assert.Equal(95, PersonState.GetDry());
        Assert.Equal("Comics", Scene);
    }

    /// <summary>
    /// One shadow with an Animator per panel; canvas and shadows are assigned before activation so
    /// they are in place when the comic starts.
    /// </summary>
    Touch BuildComic(int panels)
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<CanvasScaler>();
        var comic = Inactive("Comics").AddComponent<Touch>();
        comic.Canvas = canvas;
        comic.Shadows = Enumerable.Range(0, panels).Select(i => new GameObject("Shadow" + i)).ToArray();
        foreach (var s in comic.Shadows) s.AddComponent<Animator>();
        comic.gameObject.SetActive(true);
        return comic;
    }

    [Fact]
    public void ComicTakesTapsOnlyAfterLaunchAndEndsAtHome()
    {
        Engine.Reset("Comics");
        var comic = BuildComic(3);
        // Before anything marks the comic interactable, a tap is ignored and the frame stays 0.
        comic.Down();
        Assert.Equal(0, comic.currentFrame);
        new GameObject("Interectable").AddComponent<Interectable>().panel = comic.gameObject;
        Object.FindObjectOfType<Interectable>().SetInteractable();
        Assert.True(comic.interactible);
        // The flag is cleared again, yet after 1.1 seconds the first shadow is in its appear
        // state.
        comic.interactible = false;
        Engine.Run(1.1f);
        Assert.Equal("appear", comic.Shadows[0].GetComponent<Animator>().State);

        // Each further tap shows the next panel: two taps bring the third shadow to appear.
        comic.Down();
        comic.Down();
        Assert.Equal("appear", comic.Shadows[2].GetComponent<Animator>().State);
        // A tap past the last panel followed by a skip loads Home once: the history holds a single
        // entry.
        comic.Down();
        comic.SkipComics();
        Engine.Frame();

        Assert.Equal("Home", Scene);
        Assert.Equal(new[] { "Home" }, UnityEngine.SceneManagement.SceneManager.History);
    }

    [Fact]
    public void ComicBackAndEscapeReturnToStart()
    {
        Engine.Reset("Comics");
        BuildComic(2);
        // Both Escape on a later frame and the Back button return to Start.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Start", Scene);

        Engine.Reset("Comics");
        var comic = BuildComic(2);
        comic.Back();
        Engine.Frame();
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void LanguageDropdownChangesWhatLocalizedTextShows()
    {
        // With the system language German, the game starts in German and the label shows the
        // German text for the key.
        Application.systemLanguage = SystemLanguage.German;
        var root = Inactive("Settings");
        var dropdown = Child("Dropdown", root.transform).AddComponent<Dropdown>();
        root.AddComponent<DropdownLanguage>().dropdown = dropdown;
        var label = Inactive("Label");
        label.AddComponent<Text>();
        label.AddComponent<LocalizedText>().key = "Common.Yes";
        root.SetActive(true);
        label.SetActive(true);
        Engine.Frame();
        Assert.Equal(Localizator.Language.German, Localizator.activeLanguage);
        Assert.Equal(Localizator.GetTextValueForLanguage("Common.Yes", Localizator.Language.German), label.GetComponent<Text>().text);

        // Picking Russian saves its index under ActiveLanguage and, two frames later, the label
        // shows the Russian value.
        dropdown.value = (int)Localizator.Language.Russian;
        Engine.Frame();
        Engine.Frame();

        Assert.Equal("ДА", label.GetComponent<Text>().text);
        Assert.Equal((int)Localizator.Language.Russian, PlayerPrefs.GetInt("ActiveLanguage"));
        // Switching by index through the static call still yields non-empty text for the key.
        Localizator.ChangeLanguage((int)Localizator.Language.Polish);
        Assert.NotEqual("", Localizator.GetTextValue("Common.Yes"));
    }

    [Fact]
    public void UpperCaseKeepsTheTextInCapitals()
    {
        var go = Inactive("Caption");
        var text = go.AddComponent<Text>();
        text.text = "start";
        go.AddComponent<UpperCase>();
        go.SetActive(true);
        Assert.Equal("START", text.text);
        text.text = "later";
        Engine.Frame(0.05f);
        Assert.Equal("LATER", text.text);
    }

    GameObject MusicObject()
    {
        // A tagged music object with two sources, each with a clip, both of which the buttons and
        // credits act on.
        var music = Inactive("MusicObject");
        music.tag = "MusicObject";
        music.AddComponent<AudioSource>().clip = new AudioClip();
        music.AddComponent<AudioSource>().clip = new AudioClip();
        music.AddComponent<MusicObject>();
        music.SetActive(true);
        return music;
    }

    [Fact]
    public void MusicAndSoundButtonsMuteAndRemember()
    {
        var music = MusicObject();
        var sounds = new GameObject("Sounds");
        sounds.AddComponent<AudioSource>();
        var settings = Inactive("Settings");
        var buttons = settings.AddComponent<SoundButton>();
        var soundBtn = Child("Sound", settings.transform); soundBtn.AddComponent<Image>();
        var musicBtn = Child("Music", settings.transform); musicBtn.AddComponent<Image>();
        Set(buttons, "SoundBtn", soundBtn);
        Set(buttons, "MusicBtn", musicBtn);
        Set(buttons, "Sounds", sounds);
        var musicOff = new Sprite();
        Set(buttons, "BtnMusicOff", musicOff);
        settings.SetActive(true);
        // After the first frame the player holds 10 crystals.
        Engine.Frame();
        Assert.Equal(10, PersonResources.GetResource(PersonResources.AvailibleResources.Crystals));

        // Music mutes both sources, saves 0 under SoundButton.Music and shows the off sprite;
        // Sound mutes the separate sound source; a second Music unmutes both.
        buttons.Music();
        Assert.All(music.GetComponents<AudioSource>(), a => Assert.True(a.mute));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundButton.Music"));
        Assert.Same(musicOff, musicBtn.GetComponent<Image>().sprite);
        buttons.Sound();
        Assert.True(sounds.GetComponent<AudioSource>().mute);

        buttons.Music();
        Assert.All(music.GetComponents<AudioSource>(), a => Assert.False(a.mute));
    }

    [Fact]
    public void CreditsSilenceTheMusicAndFinalBringsItBack()
    {
        var music = MusicObject();
        var credits = Inactive("Credits");
        credits.AddComponent<AudioSource>();
        credits.AddComponent<SoundScriptForCredits>();
        credits.SetActive(true);
        // Credits disable the music component, set both music volumes to 0 and play their own
        // source at 0.15; Final restores the component and volume 1 and removes the Credits
        // object.
        Engine.Frame();
        Assert.False(music.GetComponent<MusicObject>().enabled);
        Assert.All(music.GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
        Assert.Equal(0.15f, credits.GetComponent<AudioSource>().volume);

        new GameObject("Final").AddComponent<Final>().StartscreenTransition();
        Engine.Frame();
        Assert.True(music.GetComponent<MusicObject>().enabled);
        Assert.All(music.GetComponents<AudioSource>(), a => Assert.Equal(1f, a.volume));
        Assert.Null(GameObject.Find("Credits"));
    }

    [Fact]
    public void ClickSoundsPlayAndEatNeedsFood()
    {
        var go = Inactive("Sounds");
        go.AddComponent<AudioSource>();
        var sounds = go.AddComponent<Sounds1>();
        sounds.click = new AudioClip(); sounds.eat = new AudioClip();
        go.SetActive(true);
        Engine.Frame();
        // Eating with no food plays nothing, so only the click is recorded; with 1 food the eat
        // clip is set on the source.
        sounds.soundEat();
        sounds.soundClick();
        Assert.Equal(new[] { sounds.click }, go.GetComponent<AudioSource>().PlayedClips);
        PersonResources.AddResource(PersonResources.AvailibleResources.Food, 1);
        sounds.soundEat();
        Assert.Same(sounds.eat, go.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void ClearedTileSpawnsOneMatchSoundThatGoesWhenItEnds()
    {
        var prefab = Engine.Prefab("MatchSound");
        var source = prefab.AddComponent<AudioSource>();
        Set(prefab.AddComponent<MatchSound>(), "aud", source);
        // The clip lasts 0.5 seconds, so after one second its sound object must be gone.
        var clip = new AudioClip { length = 0.5f };
        GameObject MakeTile()
        {
            var tile = Inactive("Tile");
            var launcher = tile.AddComponent<MathSoundLauncher>();
            Set(launcher, "MathSoundPrefab", prefab);
            Set(launcher, "Sound", clip);
            tile.SetActive(true);
            return tile;
        }
        var a = MakeTile();
        var b = MakeTile();
        // Two tiles destroyed in the same frame spawn a single sound object, not one per tile.
        Object.Destroy(a);
        Object.Destroy(b);
        Engine.Frame();

        var spawned = Object.FindObjectsOfType<MatchSound>();
        Assert.Single(spawned);
        Assert.Same(clip, spawned[0].GetComponent<AudioSource>().clip);
        Engine.Run(1f);
        Assert.Empty(Object.FindObjectsOfType<MatchSound>());
    }

    [Fact]
    public void RateFeedbackAndCrossPromotionPanels()
    {
        // The rate window shows only while RateWindow.AllowAppear is 1; Yes sets it to 0 and opens
        // the app's store page, so the next AppearPanel keeps it hidden.
        PlayerPrefs.SetInt("RateWindow.AllowAppear", 1);
        var rate = Inactive("Rate").AddComponent<RatePanel>();
        rate.AppearPanel();
        Assert.True(rate.gameObject.activeSelf);
        rate.Yes();
        Assert.Equal(0, PlayerPrefs.GetInt("RateWindow.AllowAppear"));
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Application.OpenedUrls.Single());
        rate.AppearPanel();
        Assert.False(rate.gameObject.activeSelf);

        var commit = Inactive("Commit").AddComponent<CommitPanel>();
        commit.inputField = new GameObject("Input");
        commit.inputField.AddComponent<Text>().text = "great game";
        commit.Appear();
        // Commit saves the typed text under rate and closes the panel.
        commit.Commit();
        Assert.Equal("great game", PlayerPrefs.GetString("rate"));
        Assert.False(commit.gameObject.activeSelf);

        var cat = Inactive("Cat").AddComponent<CatWindow>();
        cat.Appear();
        // Transit opens a second link and closes the window.
        cat.Transit();
        Assert.Equal(2, Application.OpenedUrls.Count);
        Assert.False(cat.gameObject.activeSelf);
    }

    static UnityAds AdsController()
    {
        // The ad counter is static, so it is reset to 0 before each controller starts.
        UnityAds.AdCounter = 0;
        var go = Inactive("UnityAds");
        go.AddComponent<UnityAds>();
        go.SetActive(true);
        return go.GetComponent<UnityAds>();
    }

    [Fact]
    public void RewardedAdForEnergyGrantsAQuarterOfTheMaximum()
    {
        // The rewarded ad raises energy by MaxEnergy / 4 in integer division, records one
        // rewardedVideo show and the finish event, and closes the window.
        AdsController();
        PersonState.SetEnergy(10);
        var window = Inactive("EnergyWindow").AddComponent<EnergyWindow>();
        window.windowAppear();
        window.Ads();
        Engine.Frame();

        Assert.Equal(10 + PersonState.MaxEnergy / 4, PersonState.GetEnergy());
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
        Assert.Contains("AD_REWARDED_EnergyTime_FINISH", FirebaseAnalytics.Events);
        Assert.False(window.gameObject.activeSelf);
    }

    [Fact]
    public void RewardedAdsAlternateSdksAndStopAtTheLimit()
    {
        AdsController();
        var adsButton = new GameObject("AdsButton");
        var button = adsButton.AddComponent<Button>();
        adsButton.AddComponent<DisableAdsButtons>();

        // Two rewarded ads pay 10 crystals each, 20 in all, yet only one is recorded as shown
        // through Unity Ads, so the two calls took different sources.
        UnityAds.ShowAd(6);
        Engine.Frame();
        UnityAds.ShowAd(6);
        Engine.Frame();
        Assert.Equal(20, PersonResources.GetResource(PersonResources.AvailibleResources.Crystals));
        Assert.Single(Advertisement.Shown);
        Assert.True(button.interactable);

        // Starts at 2 because two ads were already shown; after MaxAdCounter ads the button is
        // off, and one more call pays nothing, leaving 10 * MaxAdCounter crystals.
        for (int i = 2; i < UnityAds.MaxAdCounter; i++) { UnityAds.ShowAd(6); Engine.Frame(); }
        Assert.False(button.interactable);
        UnityAds.ShowAd(6);
        Engine.Frame();
        Assert.Equal(10 * UnityAds.MaxAdCounter, PersonResources.GetResource(PersonResources.AvailibleResources.Crystals));
    }

    [Fact]
    public void InterstitialOfTheOlderVersionShowsThenLoadsTheScene()
    {
        var ads = new GameObject("AdsControl").AddComponent<ADS>();
        Engine.Frame();
        ads.BannerViewShow();
        ads.BannerViewHide();
        // After the banner is shown and hidden, ShowBack loads the named scene and records it as
        // current.
        ads.ShowBack("Startscreen");
        Engine.Frame();

        Assert.Equal("Startscreen", Scene);
        Assert.Equal("Startscreen", ADS.currentScene);
    }

    [Fact]
    public void EnergyForCrystalsNeedsTenAndRoom()
    {
        var store = Inactive("Store");
        var window = Inactive("EnergyWindow").AddComponent<EnergyWindow>();
        window.Store = store;
        PersonState.SetEnergy(50);
        // With 0 crystals, buying energy opens the store and leaves energy at 50.
        window.Crystals();
        Assert.True(store.activeSelf);
        Assert.Equal(50, PersonState.GetEnergy());

        PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 12);
        // With 12 crystals the purchase costs 10, leaving 2, and adds MaxEnergy / 4.
        window.Crystals();
        Assert.Equal(50 + PersonState.MaxEnergy / 4, PersonState.GetEnergy());
        Assert.Equal(2, PersonResources.GetResource(PersonResources.AvailibleResources.Crystals));

        var crystalsButton = new GameObject("CrystalsButton").AddComponent<Button>();
        var panel = Inactive("EnergyPanel").AddComponent<UIEnergyConditionPanel>();
        Set(panel, "CrystalsButton", crystalsButton.gameObject);
        panel.gameObject.SetActive(true);
        Engine.Frame();
        // At 2 crystals the panel's crystal button is off; pressing anyway adds no energy and
        // closes the panel.
        Assert.False(crystalsButton.interactable);
        panel.Crystals();
        Assert.Equal(50 + PersonState.MaxEnergy / 4, PersonState.GetEnergy());
        Assert.False(panel.gameObject.activeSelf);
        PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 8);
        panel.gameObject.SetActive(true);
        // With 8 more, 2 + 8 = 10 crystals, the panel adds its own EnergyValue and spends all 10.
        panel.Crystals();
        Assert.Equal(50 + PersonState.MaxEnergy / 4 + panel.EnergyValue, PersonState.GetEnergy());
        Assert.Equal(0, PersonResources.GetResource(PersonResources.AvailibleResources.Crystals));

        // The energy icon pulses while energy is at 7 or below and settles back when refilled.
        var icon = Inactive("EnergyIcon");
        icon.AddComponent<AddEnergyAnimate>();
        PersonState.SetEnergy(5);
        icon.SetActive(true);
        // Runs in 0.1 second steps: 2 seconds at energy 5 moves the scale off one; 1.5 seconds
        // after the refill to 50 it is back at exactly one.
        Engine.Run(2f, 0.1f);
        Assert.NotEqual(Vector3.one, icon.transform.localScale);
        PersonState.SetEnergy(50);
        Engine.Run(1.5f, 0.1f);
        Assert.Equal(Vector3.one, icon.transform.localScale);
    }

    [Fact]
    public void RestartSpendsTheEntryCostAndReloadsTheLevel()
    {
        Engine.Reset("PlayScene");
        // The restart takes the static entry cost, here 7; with 20 energy the button is on.
        EnterLocation.Cost = 7;
        PersonState.SetHealth(50);
        PersonState.SetEnergy(20);
        var btn = new GameObject("Restart").AddComponent<Button>();
        var restart = Inactive("RestartPanel").AddComponent<Restart>();
        Set(restart, "BtnRestart", btn.gameObject);
        restart.gameObject.SetActive(true);
        Engine.Frame();
        Assert.True(btn.interactable);

        // Restarting spends 20 - 7 = 13 and reloads PlayScene once.
        restart.RestartBtn();
        Engine.Frame();
        Assert.Equal(13, PersonState.GetEnergy());
        Assert.Equal(new[] { "PlayScene" }, UnityEngine.SceneManagement.SceneManager.History);

        // At 3 energy, under the cost of 7, a new restart panel keeps its button off.
        PersonState.SetEnergy(3);
        btn = new GameObject("Restart").AddComponent<Button>();
        var again = Inactive("RestartPanel").AddComponent<Restart>();
        Set(again, "BtnRestart", btn.gameObject);
        again.gameObject.SetActive(true);
        Engine.Frame();
        Assert.False(btn.interactable);
        // Reload still reloads the scene, adding a second history entry.
        new GameObject("Reload").AddComponent<Reloaad>().Reload();
        Engine.Frame();
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.History.Count);
    }
}
