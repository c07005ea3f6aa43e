// Base of every test: the engine's state is global, so tests run one at a time and each starts from a
// new empty scene, empty PlayerPrefs, a fresh clock and fresh ad and analytics SDKs.
using System;
using System.Collections.Generic;
using System.Reflection;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest() : this("") { }

    protected SceneTest(string scene)
    {
        Engine.Reset(scene);
        Advertisement.Reset();
        GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        FirebaseAnalytics.Events.Clear();
        Debug.Messages.Clear();
        Debug.Exceptions.Clear();
        // The game's own statics outlive a scene, as they do in the player: start each test clean.
        System.Array.Clear(PersonResources.Resource, 0, PersonResources.Resource.Length);
        PersonResources.ChangeListener = null;
        PersonResources.ChangeResource = PersonResources.Message;
        UnityAds.AdCounter = 0;
        ADS.countADS = 0;
        ComaState.IsComa = false;
        ComaState.SpeedUp = false;
        Localizator.activeLanguage = default;
        NewDeviceStart(SystemLanguage.English);
    }

    /// <summary>A new start on a device in the given language: the privacy texts pick their language again.</summary>
    protected static void NewDeviceStart(SystemLanguage language)
    {
        Application.systemLanguage = language;
        typeof(PrivacyLocalizator).GetField("LanguageDefined", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    /// <summary>The engine logs what a script throws and goes on, as Unity does: a job whose scripts threw fails.</summary>
    public virtual void Dispose() => Assert.Empty(Debug.Exceptions);

    /// <summary>A new object, inactive until the test has set it up, as a scene's objects are before Awake.</summary>
    protected static GameObject Inactive(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A new active child object.</summary>
    protected static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Sets an inspector field, public or [SerializeField] private, as the scene file would.</summary>
    protected static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    /// <summary>Reads a field, public or private.</summary>
    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    /// <summary>Runs frames of dt seconds until the condition holds or the limit passes.</summary>
    protected static bool FramesUntil(Func<bool> condition, int maxFrames = 600, float dt = 0.1f)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            Engine.Frame(dt);
        }
        return condition();
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}

/// <summary>
/// Lays out a component's inspector references as a scene would: each empty GameObject or component
/// field gets a child object of its name (with that component), each empty array of them n children,
/// and each array of [Serializable] entries n entries filled the same way. Fields already set stay.
/// </summary>
public static class SceneLayout
{
    public static T Fill<T>(T target, int n = 3, Transform parent = null) where T : class
    {
        parent ??= (target as Component)?.transform;
        foreach (FieldInfo f in Fields(target.GetType()))
        {
            object value = f.GetValue(target);
            Type t = f.FieldType;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                if (value is Array a && a.Length > 0 && a.GetValue(0) != null) continue;
                if (!IsRef(e) && !IsEntry(e)) continue;
                Array arr = Array.CreateInstance(e, n);
                for (int i = 0; i < n; i++) arr.SetValue(Make(e, f.Name + i, parent, n), i);
                f.SetValue(target, arr);
            }
            else if (value == null || value is UnityEngine.Object o && !o)
            {
                if (IsRef(t) || IsEntry(t)) f.SetValue(target, Make(t, f.Name, parent, n));
            }
        }
        return target;
    }

    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) yield return f;
    }

    static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly || t == typeof(Sprite);
    static bool IsEntry(Type t) => t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && t.Namespace != "System";

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A UI prefab (UIReward, UIBlock, UIClickableBlock) whose Image, Text and Ground fields point at children
    /// holding an Image or a Text, as the scene's prefabs do.</summary>
    public static GameObject UiPrefab<T>(string name) where T : MonoBehaviour
    {
        var prefab = Engine.Prefab(name);
        var ui = prefab.AddComponent<T>();
        foreach (var n in new[] { "Image", "Text", "Ground" })
        {
            var f = typeof(T).GetField(n);
            if (f == null) continue;
            var go = new GameObject(n);
            go.transform.SetParent(prefab.transform, false);
            if (n == "Text") go.AddComponent<UnityEngine.UI.Text>(); else go.AddComponent<UnityEngine.UI.Image>();
            f.SetValue(ui, go);
        }
        return prefab;
    }

    /// <summary>A mission as a mission list holds it, with every list empty.</summary>
    public static Tasks.MissionStruct Mission(string name, params Tasks.MissionsType[] types) => new Tasks.MissionStruct
    {
        Name = name, Description = "", FinishName = "", Subtasks = new List<string>(), Type = types,
        Resources = new Tasks.KeyValueStruct[0], ResourcesForAccumulate = new Tasks.KeyValueStruct[0],
        Items = new Tasks.KeyValueStructItem[0], StartItems = new Tasks.KeyValueStructItem[0],
        RewardResources = new Tasks.KeyValueStruct[0], RewardItems = new Tasks.KeyValueStructItem[0],
    };

    static object Make(Type t, string name, Transform parent, int n)
    {
        if (t == typeof(Sprite)) return new Sprite { name = name };
        if (IsEntry(t)) return Fill(Activator.CreateInstance(t), n, parent);
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // A button object carries its Image and Button, as Unity's UI button does.
        if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(t) || t == typeof(GameObject) && (name.Contains("Button") || name.Contains("Btn")))
        {
            go.AddComponent<UnityEngine.UI.Image>();
            if (t == typeof(GameObject)) { go.AddComponent<UnityEngine.UI.Button>(); Child(go, "Text").AddComponent<UnityEngine.UI.Text>(); }
        }
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
        var c = go.AddComponent(t);
        if (c is TextPic pic) pic.inspectorIconList = new[] { new TextPic.IconName { name = "crystal" } };
        return c;
    }
}
