using System;
using System.IO;
using UnityEngine;

// Drives the host as a player would: the same start, scenes and typed commands.
public static class Play
{
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    /// <summary>Starts the game on the given PlayerPrefs file and waits until the main menu shows.</summary>
    public static void Boot(string prefs)
    {
        Game.Start(prefs);
        Game.Run("wait 8");
    }

    public static GameObject Find(string name)
    {
        return Engine.SceneObjects.Find(go => go.name == name);
    }
}
