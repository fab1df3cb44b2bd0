using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: the engine, the stand-ins and the prefs start anew, the scenes are
/// the start's, and the player's typed lines drive it. The start's Main is not run, so no overlay
/// is made and its package check does not stop the clock.
/// </summary>
static class World
{
    public static void Open(string scene, Action prefs = null, bool run = true)
    {
        Engine.Reset();
        StandIns.Reset();
        PlayerPrefs.Open(null);
        UnityEngine.Random.InitState(7);
        foreach (Type type in new[] { typeof(IntegrationManager), typeof(DailySpinManager) })
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(bool)))
                f.SetValue(null, false);
        if (prefs != null) prefs();
        Scenes.Register();
        Engine.LoadNow(scene);
        if (run) Engine.Frame();
    }

    public static string Do(params string[] lines)
    {
        string said = "";
        foreach (string line in lines) said = Commands.Execute(line);
        return said;
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    public static GameObject Named(string name) { return Engine.SceneObjects().LastOrDefault(go => go.name == name); }
    public static bool Shown(string name) { GameObject go = Named(name); return go != null && go.activeInHierarchy; }
    public static string Text(string name) { return Named(name).GetComponent<UnityEngine.UI.Text>().text; }
    public static bool Printed(string part) { return Engine.Log.Any(l => l.Contains(part)); }
    public static int Cash { get { return Constants.GetTotalCash(); } }
}
