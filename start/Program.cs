using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It opens the player prefs, registers the scenes, creates the
/// overlay part once, loads the first scene (or the one named on the command line) and then acts
/// on typed lines until `quit` or the end of input.
/// </summary>
public static class Program
{
    public static string PrefsPath()
    {
        return Environment.GetEnvironmentVariable("ROBOTS_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "robots-standin", "playerprefs.txt");
    }

    public static int Main(string[] args)
    {
        PlayerPrefs.Open(PrefsPath());
        Scenes.Register();
        string first = args.Length > 0 ? args[0] : "Startup";
        if (Engine.IndexOf(first) < 0)
        {
            Console.Error.WriteLine("no scene '" + first + "'; scenes: " + string.Join(", ", Engine.SceneNames));
            return 2;
        }
        DOT.get_tw();
        Engine.LoadNow(first);
        Engine.Frame();
        Console.WriteLine("lines: " + Commands.Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string said = Commands.Execute(line);
            if (said.Length > 0) Console.WriteLine(said);
        }
        PlayerPrefs.Save();
        return 0;
    }
}
