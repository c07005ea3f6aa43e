// Base of every test: the engine's state is global, so tests run one at a time and each starts from a
// new empty scene, empty PlayerPrefs, a fresh clock and fresh ad and analytics SDKs.
using System;
using System.Reflection;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest() : this("") { }

    protected SceneTest(string scene)
    {
        Engine.Reset(scene);
        Advertisement.Reset();
        GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        FirebaseAnalytics.Events.Clear();
        Debug.Messages.Clear();
        // The game's own statics outlive a scene, as they do in the player: start each test clean.
        System.Array.Clear(PersonResources.Resource, 0, PersonResources.Resource.Length);
        PersonResources.ChangeListener = null;
        PersonResources.ChangeResource = PersonResources.Message;
        UnityAds.AdCounter = 0;
        ADS.countADS = 0;
        ComaState.IsComa = false;
        ComaState.SpeedUp = false;
    }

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
