// Area A1-A2: the privacy gate and the policy view, fetching their text from the privacy server
// stand-in (stubs/PrivacyServer) that UNITY_HOST_MAP points the game's two host names at.
using System;
using System.Net;
using System.Net.Sockets;
using PrivacyServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test wires the privacy objects by hand, as a scene would, and sets UNITY_HOST_MAP so the
/// game's two policy host names reach local ports: either the PolicyServer or a port with nothing
/// listening.
/// </summary>
public class PrivacyTests : SceneTest
{
    /// <summary>
    /// These two names are the keys MapHosts writes into UNITY_HOST_MAP; the first is fetched first
    /// and the second is the fallback.
    /// </summary>
    const string FirstHost = "privacy-api.example", SecondHost = "privacy-text.example";
    readonly PolicyServer server;
    /// <summary>
    /// This port is found free and then left unbound, so a host mapped to it cannot be connected to
    /// and looks down.
    /// </summary>
    readonly int closedPort;

    public PrivacyTests() : base("Privacy")
    {
        server = new PolicyServer(FreePort(), PolicyServer.DefaultPoliciesFile);
        // closedPort is picked after the server has bound its own port, so the two ports differ.
        closedPort = FreePort();
    }

    public override void Dispose()
    {
        server.Dispose();
        // The host map is process-wide, so it is cleared here to keep it from reaching later
        // tests; base.Dispose then fails the test if any script threw.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        base.Dispose();
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused loopback port; the listener stops at once so the
        // port is free for the server or stays closed.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    void MapHosts(int first, int second) =>
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", FirstHost + "=127.0.0.1:" + first + ";" + SecondHost + "=127.0.0.1:" + second);

    /// <summary>
    /// The references the tests act on or assert, kept from BuildGate.
    /// </summary>
    class Gate
    {
        public GameObject Root, Apply, Policy, Check;
        public Text PolicyText, EnterText;
        public Button EnterButton, ApplyButton;
        public PrivacyPolicyApplyWindow Window;
    }

    /// <summary>
    /// The default key is the one the policy server accepts; UnknownKeyIsRefused passes another key
    /// to get a refusal.
    /// </summary>
    static Gate BuildGate(string key = "YOUR_APP_KEY")
    {
        var g = new Gate();
        var canvas = new GameObject("Canvas");
        // Both roots start inactive, so no script starts until every inspector field below has
        // been set.
        var control = Inactive("PrivacyControl", canvas.transform);
        g.Root = Inactive("PrivacyWindow", canvas.transform);
        g.Apply = Child("Apply", g.Root.transform);
        g.Policy = Child("Policy", g.Root.transform);
        g.Check = Child("Check", g.Root.transform);
        g.PolicyText = Child("PolicyText", g.Policy.transform).AddComponent<Text>();
        g.EnterText = Child("EnterText", g.Root.transform).AddComponent<Text>();
        g.EnterButton = g.EnterText.gameObject.AddComponent<Button>();
        g.ApplyButton = Child("ApplyButton", g.Apply.transform).AddComponent<Button>();
        g.Window = g.Root.AddComponent<PrivacyPolicyApplyWindow>();
        // Set writes the window's serialized fields by their declared names, as the scene file
        // would.
        Set(g.Window, "Apply", g.Apply);
        Set(g.Window, "Policy", g.Policy);
        Set(g.Window, "Check", g.Check);
        Set(g.Window, "PolicyText", g.PolicyText);
        Set(g.Window, "PolicyEnterText", g.EnterText);
        Set(g.Window, "PolicyEnterTextButton", g.EnterButton);
        Set(g.Window, "ApplyButton", g.ApplyButton);
        Set(g.Window, "NorvarixKey", key);
        g.Window.LoadNextSceneOn = true;
        g.Window.NextScene = "Start";
        Set(control.AddComponent<PrivacyWindowControl>(), "PrivacyWindow", g.Root);
        // The control is activated last; it holds the still-inactive PrivacyWindow root, which the
        // asserts below then find showing.
        control.SetActive(true);
        return g;
    }

    [Fact]
    public void GateLoadsPolicyThenApplyOpensNextScene()
    {
        MapHosts(server.Port, server.Port);
        var g = BuildGate();
        // With both hosts on the live server, one frame is enough for the policy text to arrive.
        Engine.Frame();

        Assert.StartsWith("Terms of Use", g.PolicyText.text);
        Assert.True(g.Apply.activeSelf);
        Assert.False(g.Check.activeSelf);
        Assert.True(g.EnterButton.interactable);

        // CheckBoxChanged flips the consent box each call: the first call enables Apply, the
        // second disables it, and the third enables it again before ApplyPolicy.
        g.Window.CheckBoxChanged();
        Assert.True(g.ApplyButton.interactable);
        g.Window.CheckBoxChanged();
        Assert.False(g.ApplyButton.interactable);
        g.Window.CheckBoxChanged();
        g.Window.ApplyPolicy();
        Engine.Frame();

        // A PrefsKeyAppear value of 1 records that the policy was accepted.
        Assert.Equal(1, PlayerPrefs.GetInt(PrivacyPolicyApplyWindow.PrefsKeyAppear));
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void GateFallsBackToSecondUrlWhenFirstIsDown()
    {
        MapHosts(closedPort, server.Port);
        var g = BuildGate();
        // The first host is refused, so the text can arrive only from the second one; up to five
        // 0.1 s frames are allowed for it.
        FramesUntil(() => g.PolicyText.text != "", 5);

        Assert.StartsWith("Terms of Use", g.PolicyText.text);
        Assert.True(g.Policy.activeSelf);
    }

    [Fact]
    public void GateLetsAnOfflinePlayerAcceptOnceBothUrlsAreDown()
    {
        MapHosts(closedPort, closedPort);
        var g = BuildGate();
        FramesUntil(() => g.Apply.activeSelf, 5);

        // Both fetches failed: the window counts the policy as loaded, with no text to show.
        Assert.Equal(PrivacyLocalizator.GetTextValue("PrivacyPolicy.PolicyText"), g.EnterText.text);
        // No policy text ever arrived, yet the asserts expect Apply to be shown and usable.
        Assert.Equal("", g.PolicyText.text);
        Assert.True(g.EnterButton.interactable);
        Assert.False(g.Check.activeSelf);
        g.Window.CheckBoxChanged();
        g.Window.ApplyPolicy();
        Engine.Frame();
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void UnknownKeyIsRefusedAndCancelSkipsTheGateNextTime()
    {
        MapHosts(server.Port, server.Port);
        // The server refuses this key, so the window shows its lost-connection text and never
        // fills the policy text.
        var g = BuildGate("OTHER_KEY");
        FramesUntil(() => g.EnterText.text == PrivacyLocalizator.GetTextValue("PrivacyPolicy.LostIntenetConnection"), 5);
        Assert.Equal("", g.PolicyText.text);

        g.Window.CancelPolicy();
        Engine.Frame();
        // Cancelling turns on non-personalized mode and still moves on to the next scene.
        Assert.True(PrivacyPolicyApplyWindow.GetNonPersonilized());
        Assert.Equal("Start", Scene);

        // The next launch goes straight through to the next scene.
        Engine.Reset("Privacy");
        // This cancel flag is set by hand for the new launch, and with it the rebuilt gate goes
        // straight to Start.
        PlayerPrefs.SetInt("PrivacyPolicyApplyWindow.Cancel", 1);
        BuildGate();
        Engine.Frame();
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void LookWindowShowsPolicyAndDenyingReloadsTheFirstScene()
    {
        MapHosts(server.Port, server.Port);
        // The policy is marked as accepted beforehand, as it would be when the look window is
        // opened from the game.
        PlayerPrefs.SetInt(PrivacyPolicyApplyWindow.PrefsKeyAppear, 1);
        var root = Inactive("PolicyLook");
        var container = Child("Container", root.transform);
        var text = Child("Text", container.transform).AddComponent<Text>();
        var enter = Child("Enter", root.transform).AddComponent<Text>();
        var look = root.AddComponent<PrivacyPolicyLookWindow>();
        Set(look, "PolicyContainer", container);
        Set(look, "PolicyText", text);
        Set(look, "PolicyEnterText", enter);
        // With Reload, denying clears the acceptance and reloads the first scene; the second half
        // checks Quit.
        look.AppBehaviourAfterDenied = PrivacyPolicyLookWindow.AppBehaviour.Reload;
        root.SetActive(true);
        Engine.Frame();
        Assert.StartsWith("Terms of Use", text.text);
        Assert.True(container.activeSelf);

        look.DeniedPolicy();
        Engine.Frame();
        Assert.False(PlayerPrefs.HasKey(PrivacyPolicyApplyWindow.PrefsKeyAppear));
        // The load history holds only Privacy, the first scene, loaded again.
        Assert.Equal(new[] { "Privacy" }, UnityEngine.SceneManagement.SceneManager.History);

        // This window is never activated, so only its deny path runs.
        look = Inactive("PolicyLook").AddComponent<PrivacyPolicyLookWindow>();
        look.AppBehaviourAfterDenied = PrivacyPolicyLookWindow.AppBehaviour.Quit;
        look.DeniedPolicy();
        Assert.True(Application.QuitCalled);
    }

    [Fact]
    public void GateSpeaksTheDevicesLanguageAndFallsBackToEnglish()
    {
        // Each pair is a device language and the Apply label it should get; Slovenian expects the
        // English word.
        foreach (var (device, apply) in new[] { (SystemLanguage.Italian, "Accettare"), (SystemLanguage.Slovenian, "Accept"), (SystemLanguage.Slovak, "Akceptovať"), (SystemLanguage.Hungarian, "Elfogad") })
        {
            // NewDeviceStart clears the localizator's chosen language, so the next lookup picks it
            // from the new device language.
            NewDeviceStart(device);
            Assert.Equal(apply, PrivacyLocalizator.GetTextValue("PrivacyPolicy.Apply"));
        }
        // The Hungarian table has no decline text.
        var label = Inactive("Decline");
        label.AddComponent<Text>();
        label.AddComponent<PrivacyLocalizedText>().key = "PrivacyPolicy.Decline";
        label.SetActive(true);
        Assert.Equal("Decline", label.GetComponent<Text>().text);
    }

    [Fact]
    public void GateTextsAreLocalizedResizedAndAdsConsentToggles()
    {
        var label = Inactive("Label");
        label.AddComponent<Text>();
        var localized = label.AddComponent<PrivacyLocalizedText>();
        localized.key = "PrivacyPolicy.Loading";
        // The uppper flag makes the label show its text in upper case.
        localized.uppper = true;
        label.SetActive(true);
        Assert.Equal(PrivacyLocalizator.GetTextValue("PrivacyPolicy.Loading").ToUpper(), label.GetComponent<Text>().text);

        var resize = Inactive("Resize").AddComponent<TextComponentResize>();
        var text = new GameObject("Policy").AddComponent<Text>();
        text.text = "line\nline\nline";
        var checks = (RectTransform)new GameObject("Checks").transform;
        checks.sizeDelta = new Vector2(100, 40);
        var content = (RectTransform)new GameObject("Content").transform;
        Set(resize, "TextComponent", text); Set(resize, "ChecksPanel", checks); Set(resize, "Content", content);
        resize.gameObject.SetActive(true);
        // The content height is the text's preferred height plus the checks panel's 40.
        Assert.Equal(text.preferredHeight + 40, content.sizeDelta.y);

        var toggle = new GameObject("Toggle").AddComponent<Toggle>();
        var consent = Inactive("Consent").AddComponent<PersonolizedAdsCheck>();
        Set(consent, "CheckBox", toggle);
        consent.gameObject.SetActive(true);
        // With no stored choice, the consent toggle starts on.
        Assert.True(toggle.isOn);
        consent.Change();
        // Change stores "1" under NonPersonKey, and the toggle reads it when it is enabled again.
        Assert.Equal("1", PlayerPrefs.GetString(PersonolizedAdsCheck.NonPersonKey));
        consent.gameObject.SetActive(false);
        consent.gameObject.SetActive(true);
        Assert.False(toggle.isOn);
    }
}
