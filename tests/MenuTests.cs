/*
 * Drives the main menu through text commands, booting each test from fresh prefs, and checks both
 * what the screens show and what the save managers hold. Options are shown to persist by booting a
 * second time on the same prefs. Store purchases are followed into the money left and into the
 * next run's ship. The high-score boards are checked through the console output that Printed
 * captures. Shown and Alpha see only active objects, so a hidden element counts as absent.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Options, store, high scores and leaderboards, the enemy index,
// achievements and skins, through the main menu's screens; and the store and index rules.
public class MenuTests
{
    /// <summary>
    /// Returns the first active object with that name, or null when none is shown; inactive copies
    /// are skipped.
    /// </summary>
    static GameObject Shown(string name)
    {
        return Engine.SceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    /// <summary>
    /// The tests read 0.5 as a dimmed, unavailable button and 1 as an available one; this throws if
    /// nothing by that name is shown.
    /// </summary>
    static float Alpha(string name)
    {
        return Shown(name).GetComponent<SpriteRenderer>().color.a;
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    public static string Printed(params string[] commands)
    {
        // Output is redirected only while these commands run; the finally restores the old writer
        // even when a command throws, so later output is not swallowed.
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string command in commands)
            {
                Game.Run(command);
            }
        }
        finally
        {
            Console.SetOut(before);
        }
        return printed.ToString();
    }

    [Fact]
    public void OptionsSetTheVolumesMuteAndHintsAndANewStartKeepsThem()
    {
        string prefs = Play.NewPrefs();
        Play.Boot(prefs);
        Game.Run("click OptionsButton");
        Game.Run("slide MusicSlider 0.3");
        Game.Run("slide SfxSlider 0.5");
        Game.Run("click MuteToggle");
        Game.Run("click HintsCheckBox");
        Game.Run("wait 0.1");
        AudioSource music = MusicController.instance.GetComponent<AudioSource>();
        // The music volume is the slider value scaled by 0.7, so 0.3 becomes 0.21; the
        // sound-effects volume takes its slider value unscaled.
        Assert.Equal(0.3f * 0.7f, music.volume, 4);
        Assert.True(music.mute);
        Assert.Equal(0.5f, SFXHUDController.instance.GetComponent<AudioSource>().volume);
        // Hints start on, so the single click on the checkbox turned them off and hid its check
        // mark.
        Assert.False(GameSaveManager.instance.GetHints());
        Assert.Null(Shown("HintsCheck"));
        Game.Run("click OptionsBackButton");
        Game.Run("wait 11");
        Game.Run("quit");

        // Booting again on the same prefs shows the options were saved: both sliders, mute and
        // hints come back as they were set.
        Play.Boot(prefs);
        Game.Run("click OptionsButton");
        Assert.Equal(0.3f, Shown("MusicSlider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(0.5f, Shown("SfxSlider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Contains("MuteToggle: Sound off", Game.Run("show"));
        Assert.True(MusicController.instance.GetComponent<AudioSource>().mute);
        Assert.Null(Shown("HintsCheck"));
        // Clicking both again restores hints and sound, so each control toggles rather than only
        // setting.
        Game.Run("click HintsCheckBox");
        Game.Run("click MuteToggle");
        Assert.NotNull(Shown("HintsCheck"));
        Assert.Contains("MuteToggle: Sound on", Game.Run("show"));
    }

    [Fact]
    public void TheStoreSellsWhatIsAffordableAndBoughtUpgradesChangeTheShip()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.SetRunTurotial(false);
        GameSaveManager.instance.AddCurrency(850);
        Game.Run("click StoreButton");
        Game.Run("click UpgradeArmorButton");
        Game.Run("click UpgradeArmorButton");
        Game.Run("click UpgradeRammerButton");
        Game.Run("click UpgradeArmorButton");
        Game.Run("wait 0.1");
        // 850 pays for exactly two armour stages and one rammer stage, so the last armour click is
        // refused and the stage stays at 2/4.
        Assert.Equal(0, GameSaveManager.instance.GetCurrency());
        string shown = Game.Run("show");
        Assert.Contains("ArmorStage: 2/4", shown);
        Assert.Contains("RammerStage: 1/3", shown);
        // Both dimmed buttons are purchases the empty purse can no longer pay for.
        Assert.Equal(0.5f, Alpha("UpgradeArmorButton"));
        Assert.Equal(0.5f, Alpha("BuyJunkRadarButton"));

        Game.Run("click StoreBackButton");
        Assert.Contains("CurrencyText: Money: 0", Game.Run("show"));
        Game.Run("click PlayButton");
        Game.Run("wait 0.5");
        // Two armour stages raise the run's starting health to 140 and show the Armor2 model.
        Assert.Equal(140, Stats.instance.GetPlayerHealth());
        Assert.NotNull(Shown("Armor2"));
        Assert.Null(Shown("Armor3"));
        // Junk piece 4 gives the rammer power-up, and its model follows the bought stage: with one
        // rammer stage bought, Rammer2 shows, not Rammer1.
        GamePlayScene.Current.gameController.GetComponent<PowerUpController>().AddPieceOfJunk(4);
        Game.Run("wait 0.1");
        Assert.NotNull(Shown("Rammer2"));
        Assert.Null(Shown("Rammer1"));
    }

    [Fact]
    public void AnUpgradeCostsItsNextStageAndItsLastStageIsNotSoldAgain()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.AddCurrency(2000);
        Game.Run("click StoreButton");
        // Currency left after each click: the stages cost 150, 400 and 900, and the fourth click,
        // at the last stage, takes nothing.
        int[] left = { 1850, 1450, 550, 550 };
        foreach (int currency in left)
        {
            Game.Run("click UpgradeWreakingBallButton");
            Assert.Equal(currency, GameSaveManager.instance.GetCurrency());
        }
        Assert.Equal(3, GameSaveManager.instance.GetUpgradeStage(Upgrades.WreakingBall));
        Game.Run("wait 0.1");
        // The maxed wrecking ball is dimmed even with 550 left, while the rammer button stays
        // fully lit.
        Assert.Equal(0.5f, Alpha("UpgradeWreakingBallButton"));
        Assert.Equal(1f, Alpha("UpgradeRammerButton"));
    }

    [Fact]
    public void AUtilityIsNotSoldWhileOneIsHeld()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.AddCurrency(300);
        Game.Run("click StoreButton");
        Game.Run("wait 0.1");
        // The bomb takes 150 of the 300; the thrust click then buys nothing while the slot is
        // held, even with money left.
        Game.Run("click BuyBombButton");
        Game.Run("click BuyThrustButton");
        Assert.Equal(Utility.bomb, GameSaveManager.instance.GetCurrentUtility());
        Assert.Equal(150, GameSaveManager.instance.GetCurrency());
    }

    [Fact]
    public void HighScoresShowTheBestDistanceAndTimeAndOpenTheBoards()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.SetHighScore(123);
        NewGameSaveManager.instance.bestTime = 75.5f;
        Game.Run("click HighScoresButton");
        string shown = Game.Run("show");
        Assert.Contains("BestDistanceText: 123M", shown);
        // 75.5 seconds is shown as minutes, seconds and milliseconds: 01:15:500.
        Assert.Contains("BestTimeText: 01:15:500", shown);
        // The board and achievement screens are checked by what the game prints, captured through
        // Printed.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: best 123", Printed("click LeaderboardButton", "wait 0.1"));
        Assert.Contains("Achievements:", Printed("click PlayAchievementsButton", "wait 0.1"));
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID", Printed("click TimeLeaderboardButton"));
        // No loading notice is left on screen once the boards have opened.
        Assert.False(LoadingNotification.instance.isDisplayed());
        Game.Run("click HighScoresBackButton");
        Assert.NotNull(Shown("PlayButton"));
    }

    [Fact]
    public void TheIndexShowsFoundAndUnknownEnemiesAfterTheirFlicker()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.EnemyFound((int)Enemy.Kamakazi);
        Game.Run("click IndexButton");
        // Right after the index opens, the unknown page is still hidden; it appears after the
        // flicker, within 0.5 s.
        Assert.Null(Shown("FlyTrapUnknown"));
        Game.Run("wait 0.5");
        string shown = Game.Run("show");
        Assert.Contains("FlyTrapUnknown: ??? Not found yet", shown);
        Assert.DoesNotContain("FlyTrapTitle", shown);
        // An enemy not yet found shows only its unknown text and a black icon, never its title.
        Assert.Equal(Color.black, Shown("FlyTrapIcon").GetComponent<SpriteRenderer>().color);

        Game.Run("click IndexRightButton");
        Game.Run("wait 0.5");
        shown = Game.Run("show");
        // Kamakazi was marked found, so its page shows title, description and a white icon.
        Assert.Contains("KamakaziTitle: Kamakazi", shown);
        Assert.Contains("KamakaziDescription: Flies straight", shown);
        Assert.DoesNotContain("FlyTrap", shown);
        Color white = Shown("KamakaziIcon").GetComponent<SpriteRenderer>().color;
        Assert.True(white.r >= 1 && white.g >= 1 && white.b >= 1);
    }

    [Fact]
    public void TheIndexPagesWrapBothWays()
    {
        Play.Boot(Play.NewPrefs());
        Game.Run("click IndexButton");
        // Left from the first page, FlyTrap, wraps to the last, DragonSnake; right from there
        // wraps back.
        Game.Run("click IndexLeftButton");
        Assert.NotNull(Shown("DragonSnakePage"));
        Game.Run("click IndexRightButton");
        Assert.NotNull(Shown("FlyTrapPage"));
        Assert.Null(Shown("DragonSnakePage"));
    }

    [Fact]
    public void AchievementsReadUnlockedOrLockedFromTheSave()
    {
        Play.Boot(Play.NewPrefs());
        // Save index 2 is the third achievement: the save counts from 0 and the screen names count
        // from 1.
        GameSaveManager.instance.Achievement(2, true);
        Game.Run("click AchievementsButton");
        string shown = Game.Run("show");
        Assert.Contains("Achievement3Lock: unlocked", shown);
        Assert.Contains("Achievement1Lock: locked", shown);
        Assert.Contains("Achievement12Lock: locked", shown);
        // Locked icons are drawn at half alpha and unlocked ones at full.
        Assert.Equal(1f, Alpha("Achievement3Icon"));
        Assert.Equal(0.5f, Alpha("Achievement1Icon"));
    }

    [Fact]
    public void TheShipsSpritesFollowTheSavedSkin()
    {
        Play.Boot(Play.NewPrefs());
        SpriteRenderer hull = GamePlayScene.Current.player.GetComponent<SpriteRenderer>();
        Assert.Equal("Player", hull.sprite.name);
        // The skin change takes effect within a frame, without a restart, on the hull, the chain
        // and every barrel.
        GameSaveManager.instance.SetSkinIndex(1);
        Game.Run("wait 0.1");
        Assert.Equal("PlayerStarWars", hull.sprite.name);
        Assert.Equal("WreckingChainStarWars", Engine.SceneObjects.First(go => go.name == "WreckingChain").GetComponent<SpriteRenderer>().sprite.name);
        // Each turret model's barrel: the default one, the four double-shot and four piercing ones.
        var barrels = Engine.SceneObjects.FindAll(go => go.name == "Barrel");
        // FindAll here does not check activeInHierarchy, so inactive turret models are counted
        // too, making nine.
        Assert.Equal(9, barrels.Count);
        Assert.All(barrels, barrel => Assert.Equal("BarrelStarWars", barrel.GetComponent<SpriteRenderer>().sprite.name));
        // Setting index 0 brings the default sprites back, so the change works both ways.
        GameSaveManager.instance.SetSkinIndex(0);
        Game.Run("wait 0.1");
        Assert.Equal("Player", hull.sprite.name);
    }
}
