/*
 * Checks booting and restarts. Play.Boot takes a prefs string, and booting again with the same
 * string after the "quit" command stands for restarting the game with its stored data. The first
 * test checks the state right after boot. The others change progress or settings, or tamper with
 * the stored save, then read what the next boot loads. The old-version test reaches the private
 * savedGame field by reflection, and OtherSave records through a static flag whether the loader
 * ever built it.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

// Boot to the main menu; progress and settings survive a restart.
public class BootTests
{
    [Fact]
    public void BootLoadsThePoolsAndTheGridAndShowsTheMainMenu()
    {
        Play.Boot(Play.NewPrefs());

        Assert.True(SpawnPool.instance.doneLoading);
        Assert.Equal(MenuController.MenuState.MainMenu, MenuController.instance.currentState);
        Assert.True(GamePlayScene.Current.mainMenu.activeInHierarchy);
        Assert.False(GamePlayScene.Current.hud.activeInHierarchy);
        // Once loading ends, the loading screen object remains but no longer carries its
        // LoadingScreen component.
        Assert.Null(Play.Find("LoadingScreen").GetComponent<LoadingScreen>());
        // At least one active pooled object must carry an ObjectTracker with a spawnable assigned,
        // which shows the grid was filled.
        Assert.Contains(Engine.SceneObjects, go => go.activeInHierarchy && go.GetComponent<ObjectTracker>() != null && go.GetComponent<ObjectTracker>().spawnableGameObject != null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ProgressAndSettingsAreReadBackByANewBoot()
    {
        string prefs = Play.NewPrefs();
        Play.Boot(prefs);
        GameSaveManager.instance.AddCurrency(120);
        NewGameSaveManager.instance.musicVolume = 0.25f;
        Game.Run("wait 11");
        Game.Run("quit");

        // Reusing the same prefs string is what makes this a restart rather than a fresh install.
        Play.Boot(prefs);
        Assert.Equal(120, GameSaveManager.instance.GetCurrency());
        Assert.Equal(0.25f, NewGameSaveManager.instance.musicVolume);
    }

    [Fact]
    public void ASaveOfAnOldVersionIsReplacedByAFreshOne()
    {
        string prefs = Play.NewPrefs();
        Play.Boot(prefs);
        GameSaveManager.instance.AddCurrency(70);
        FieldInfo field = typeof(GameSaveManager).GetField("savedGame", BindingFlags.NonPublic | BindingFlags.Instance);
        object saved = field.GetValue(GameSaveManager.instance);
        // The save object in memory is marked as version 14, then written again through
        // SetHighScore and quit. The next boot is expected to throw it away, so both currency and
        // high score read back as 0 instead of 70 and 5.
        saved.GetType().GetField("version").SetValue(saved, 14);
        GameSaveManager.instance.SetHighScore(5);
        Game.Run("quit");

        Play.Boot(prefs);
        Assert.Equal(0, GameSaveManager.instance.GetCurrency());
        Assert.Equal(0, GameSaveManager.instance.GetHighScore());
    }

    /// <summary>Another program's save: it notes whether the formatter made it.</summary>
    [Serializable]
    public class OtherSave : IDeserializationCallback
    {
        /// <summary>
        /// Static so the flag outlives the instance. OnDeserialization is called by the formatter
        /// only after it has built an object of this type.
        /// </summary>
        public static bool made;

        public void OnDeserialization(object sender)
        {
            made = true;
        }
    }

    [Fact]
    public void ASaveHoldingAnotherTypeIsNotMadeAndAFreshOneLoads()
    {
        string prefs = Play.NewPrefs();
        Play.Boot(prefs);
        GameSaveManager.instance.AddCurrency(30);
        // The key the game reads its save from now holds an object of an unrelated serializable
        // type.
        PlayerPrefsSerializer.Save("savedGame1", new OtherSave());
        Game.Run("quit");

        // Reset before the boot, since a static flag carries over from earlier tests. A false
        // afterwards means the loader refused to build the foreign object at all.
        OtherSave.made = false;
        Play.Boot(prefs);
        Assert.False(OtherSave.made);
        Assert.Equal(0, GameSaveManager.instance.GetCurrency());
    }
}
