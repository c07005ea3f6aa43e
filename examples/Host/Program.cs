// Does the engine's part and no more: builds the start screen's objects, runs frames, presses Start,
// then plays the "Comics" scene's objects and taps through the comic until the game reaches "Home".
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Engine.Reset("Start");
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);

        // The start screen: a canvas with the new-game window on it.
        var canvas = new GameObject("Canvas");
        var windowObject = new GameObject("StartWindow");
        windowObject.SetActive(false);
        windowObject.transform.SetParent(canvas.transform, false);
        var window = windowObject.AddComponent<StartWindow>();
        SetField(window, "Canvas", canvas);
        Engine.Run(1f);

        Console.WriteLine("press Start");
        window.Appear();
        Engine.Frame();
        PrintStats();

        // The comic scene: a canvas with its scaler and three panels that play "appear".
        var comicCanvas = new GameObject("Canvas");
        comicCanvas.AddComponent<CanvasScaler>();
        var comicObject = new GameObject("Comics");
        comicObject.SetActive(false);
        var comic = comicObject.AddComponent<Touch>();
        comic.Canvas = comicCanvas;
        comic.Shadows = new GameObject[3];
        for (int i = 0; i < comic.Shadows.Length; i++)
        {
            comic.Shadows[i] = new GameObject("Shadow" + i);
            comic.Shadows[i].AddComponent<Animator>();
        }
        comicObject.SetActive(true);
        Engine.Run(1.5f);

        for (int tap = 1; SceneManager.GetActiveScene().name == "Comics" && tap < 10; tap++)
        {
            Console.WriteLine("tap " + tap);
            comic.Down();
            Engine.Run(0.5f);
        }
        Console.WriteLine("now in: " + SceneManager.GetActiveScene().name);
    }

    static void PrintStats()
    {
        Console.WriteLine("saved stats: health=" + PlayerPrefs.GetInt("health") + " energy=" + PlayerPrefs.GetInt("energy")
            + " water=" + PlayerPrefs.GetInt("water") + " food=" + PlayerPrefs.GetInt("food"));
    }

    static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
