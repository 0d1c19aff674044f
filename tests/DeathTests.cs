/*
 * Drives runs through Game.Run commands (click, key, wait, show) and checks the ship's damage and
 * death, the death screen's counting and banking, retry, return to the menu, and pause. Each test
 * boots with fresh prefs, usually through StartRun. It reads the scene through Shown, which counts
 * active objects by exact name, and through Line, which picks one entry out of the text that
 * "show" returns. DieAndCount kills the ship and waits for the coins to be banked, which the retry
 * and banking tests need before they click on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Damage and death with the death screen and banking, retry or back to the
// main menu, pause; and the rules they rest on.
public class DeathTests
{
    static GameObject Ship
    {
        get { return GamePlayScene.Current.player; }
    }

    static int Shown(string name)
    {
        // The match is on the exact name, so "HullPiece" and a pooled "HullPiece(Clone)" are
        // counted apart.
        return Engine.SceneObjects.Count(go => go.name == name && go.activeInHierarchy);
    }

    static float MusicVolume()
    {
        return MusicController.instance.GetComponent<AudioSource>().volume;
    }

    static string Line(string shown, string name)
    {
        // Gives the first "name: text" entry of a show snapshot, or null if there is none. This
        // lets two snapshots be compared entry by entry.
        return shown.Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"));
    }

    /// <summary>Boots and starts a run without the first run's tutorial.</summary>
    static void StartRun()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.SetRunTurotial(false);
        Game.Run("click PlayButton");
        Game.Run("wait 1");
    }

    /// <summary>Dies where the ship is and waits until the coins are counted into the bank.</summary>
    static void DieAndCount()
    {
        // 1000 is far above the full health of 100, so one call always kills.
        Stats.instance.DecreasePlayerHealth(1000);
        Game.Run("wait 4");
    }

    [Fact]
    public void ARammedShipBreaksUpBlinksLowAndDiesToTheDeathScreen()
    {
        StartRun();
        AudioSource hudSound = SFXHUDController.instance.GetComponent<AudioSource>();
        var pieces = new List<int>();
        bool blinked = false, warned = false, flewOff = false;
        // Up to 15 rams, stopping as soon as the run ends. Each kamakazi is taken from the pool 3
        // units above the ship, moving down at 15, and is watched for 10 frames of 0.02 s.
        for (int i = 0; i < 15 && MenuController.instance.GamePlaying(); i++)
        {
            GameObject kamakazi = NewSpawnPool.instance.getGameObject(GamePlayScene.Current.prefabs["Kamakazi"]);
            kamakazi.transform.position = Ship.transform.position + new Vector3(0, 3, 0);
            kamakazi.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -15);
            for (int frame = 0; frame < 10; frame++)
            {
                Game.Run("wait 0.02");
                // The flags are ORed over every frame, so a tint, warning sound or debris clone
                // that shows only briefly still counts.
                blinked |= HUD.instance.currentTint == HUD.HealthBarTint.warning;
                warned |= Stats.instance.GetHealthPercentage() <= 0.25f && hudSound.isPlaying;
                flewOff |= Shown("HullPiece(Clone)") > 0;
            }
            // The count after each ram is recorded. Distinct keeps the first-seen order, so the
            // assert below needs the pieces to drop in steps of two, from 6 to 0, without ever
            // going back up.
            pieces.Add(Shown("HullPiece"));
        }

        Assert.Equal(new[] { 6, 4, 2, 0 }, pieces.Distinct());
        Assert.True(flewOff && blinked && warned);
        Assert.False(MenuController.instance.GamePlaying());
        Assert.False(Ship.activeSelf);
        Game.Run("wait 0.1");
        string shown = Game.Run("show");
        Assert.Contains("GameOverText: Game Over", shown);
        Assert.Contains("DistanceText: " + Stats.instance.GetDistance() + "M", shown);
        Assert.Contains("FinalScoreText: " + Stats.instance.GetScore(), shown);
        // Only the start of the final time is checked.
        Assert.Contains("FinalTimeText: 00:0", shown);
        // At 0.1 s after death the retry button is not yet shown. The other tests wait 4 s through
        // DieAndCount before clicking it.
        Assert.DoesNotContain("RetryButton", shown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RetryStartsAFreshRunAndTheMainMenuButtonEndsIt()
    {
        StartRun();
        Stats.instance.AddScore(90);
        Stats.instance.AddMoney(4);
        // Flying the ship up to y 70 brings border asteroids in. After a retry none may remain,
        // and the ship must be back at the origin.
        Ship.transform.position = new Vector3(0, 70, 0);
        Game.Run("wait 1");
        Assert.True(Shown("BorderAstroid(Clone)") > 0);
        DieAndCount();

        Game.Run("click RetryButton");
        Game.Run("wait 1");
        Assert.True(MenuController.instance.GamePlaying());
        Assert.Equal(0, Stats.instance.GetScore());
        Assert.True(Stats.instance.GetTime() < 1);
        Assert.Equal(Vector3.zero, Ship.transform.position);
        Assert.Equal(6, Shown("HullPiece"));
        Assert.Equal(0, Shown("BorderAstroid(Clone)"));
        Assert.Contains("ScoreText: 0", Game.Run("show"));
        Ship.transform.position = new Vector3(0, 70, 0);
        Game.Run("wait 1");
        Assert.True(Shown("BorderAstroid(Clone)") > 0);

        DieAndCount();
        // The volume at the death screen is kept so the menu's quieter music can be compared
        // against it.
        float playing = MusicVolume();
        Game.Run("click MainMenuButton");
        Game.Run("wait 0.5");
        Assert.False(MenuController.instance.GamePlaying());
        Assert.Contains("CurrencyText: Money: 4", Game.Run("show"));
        Assert.False(GamePlayScene.Current.hud.activeInHierarchy);
        Assert.True(MusicVolume() < playing);
    }

    [Fact]
    public void PauseFreezesTheRunAndMufflesTheMusicUntilResumed()
    {
        StartRun();
        float playing = MusicVolume();
        // The TimeCounter entry is read before and after 2 s. Equal entries mean the clock stood
        // still while paused.
        Game.Run("key p");
        string paused = Game.Run("show");
        Game.Run("wait 2");
        string later = Game.Run("show");
        Assert.Contains("PausedText: Paused", later);
        Assert.Equal(Line(paused, "TimeCounter"), Line(later, "TimeCounter"));
        Assert.True(PauseController.instance.IsPaused());
        Assert.True(MusicVolume() < playing);
        Assert.Contains("PauseHintsOn: Hints on", later);
        Game.Run("click PauseHintsButton");
        Game.Run("wait 0.1");
        Assert.Contains("PauseHintsOff: Hints off", Game.Run("show"));
        Assert.False(GameSaveManager.instance.GetHints());

        Game.Run("key p");
        Game.Run("wait 1.5");
        later = Game.Run("show");
        Assert.DoesNotContain("PausedText", later);
        // After resuming, the counter has moved on from its paused value, and the music is back at
        // its exact playing volume.
        Assert.NotEqual(Line(paused, "TimeCounter"), Line(later, "TimeCounter"));
        Assert.Equal(playing, MusicVolume());

        Game.Run("click PauseButton");
        Assert.Contains("PausedText: Paused", Game.Run("show"));
        // Escape resumes as well as the p key does, and it restores the time scale to 1.
        Game.Run("key escape");
        Assert.False(PauseController.instance.IsPaused());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HullPiecesFollowTheHealthQuarterDownAndBackUp()
    {
        StartRun();
        // Health (of 100) after each change, and the hull pieces then shown (two per group).
        float[] health = { 80, 75, 74, 50, 49, 25, 24, 26, 60, 100, 40 };
        // The expected pieces fall by two at each quarter. At 75 there are still 6 and at 74 there
        // are 4; at 25 there are 2 and at 24 there are 0. Going back up to 26 shows 2 again, and
        // 40 gives 2.
        int[] expected = { 6, 6, 4, 4, 2, 2, 0, 2, 4, 6, 2 };
        for (int i = 0; i < health.Length; i++)
        {
            // The change is taken from the current health, so each step sets an absolute value.
            // For example, from 100 to 80 gives a decrease of 20, and from 24 to 26 an increase of
            // 2.
            float change = health[i] - Stats.instance.GetPlayerHealth();
            if (change < 0) Stats.instance.DecreasePlayerHealth(-change);
            else Stats.instance.IncresePlayerHealth(change);
            Game.Run("wait 0.04");
            Assert.True(expected[i] == Shown("HullPiece"), "at health " + health[i]);
        }
    }

    [Fact]
    public void ANewHighScoreOnlyWhenBeatenAndABestTimeOnlyWhenStrictlyLonger()
    {
        StartRun();
        // The high score must end as 40 + run, so the test expects the run's score to come from
        // the ship's x offset. Run 0 places the ship at x 40, a tie, and run 1 at x 41.
        GameSaveManager.instance.SetHighScore(40);
        for (int run = 0; run < 2; run++)
        {
            // Run 0 ties both records, run 1 beats them.
            Ship.transform.position = new Vector3(40 + run, 0, 0);
            Game.Run("wait 0.1");
            // In run 0 the best time equals the run's time, which is a tie. In run 1 it is set
            // 0.01 s less, so the run's time is strictly longer.
            NewGameSaveManager.instance.bestTime = Stats.instance.GetTime() - 0.01f * run;
            float best = NewGameSaveManager.instance.bestTime;
            Stats.instance.DecreasePlayerHealth(1000);
            bool newHighScore = false;
            for (int frame = 0; frame < 50; frame++)
            {
                Game.Run("wait 0.02");
                // Only frames after the 31st, about 0.6 s after death, count toward the
                // new-high-score banner.
                newHighScore |= frame > 30 && Shown("NewHighScore") > 0;
            }
            Assert.Equal(run == 1, newHighScore);
            Assert.Equal(40 + run, GameSaveManager.instance.GetHighScore());
            Assert.Equal(run == 1, Shown("NewBestTime") > 0);
            // On a tie the stored best time stays as set; on a longer run it becomes the run's
            // time.
            Assert.Equal(run == 1 ? Stats.instance.GetTime() : best, NewGameSaveManager.instance.bestTime);
            Game.Run("wait 3");
            Game.Run("click RetryButton");
            Game.Run("wait 1");
        }
    }

    [Fact]
    public void BankingSavesTheCountedAmountOnce()
    {
        string prefs = Play.NewPrefs();
        Play.Boot(prefs);
        GameSaveManager.instance.SetRunTurotial(false);
        GameSaveManager.instance.AddCurrency(10);
        Game.Run("click PlayButton");
        Game.Run("wait 1");
        Stats.instance.AddMoney(12);
        DieAndCount();
        // 10 banked before the run plus 12 collected gives 22, and the run's own money is reset to
        // 0.
        Assert.Equal(22, GameSaveManager.instance.GetCurrency());
        Assert.Contains("BankedText: 22", Game.Run("show"));
        Assert.Equal(0, Stats.instance.GetMoney());
        // Waiting 3 s more with no change shows the amount is banked only once. The reboot then
        // shows it was saved.
        Game.Run("wait 3");
        Assert.Equal(22, GameSaveManager.instance.GetCurrency());
        Game.Run("quit");

        Play.Boot(prefs);
        Assert.Equal(22, GameSaveManager.instance.GetCurrency());
    }

    [Fact]
    public void TheDeathScreenShownAgainWhileCoinsFlyCountsAfreshWithoutTheOldCoins()
    {
        StartRun();
        Stats.instance.AddMoney(60);
        Stats.instance.DecreasePlayerHealth(1000);
        // Polls for up to 200 frames (4 s) until the first flying coin clone appears.
        for (int frame = 0; frame < 200 && Shown("Coin(Clone)") == 0; frame++)
        {
            Game.Run("wait 0.02");
        }
        GameObject screen = Play.Find("DeathScreen");
        // Turning the screen off and on while coins fly restarts its counting. The old coins must
        // vanish, and the bank ends at 60, not 120.
        screen.SetActive(false);
        screen.SetActive(true);
        Game.Run("wait 6");
        Assert.Equal(0, Shown("Coin(Clone)"));
        Assert.Equal(60, GameSaveManager.instance.GetCurrency());
    }
}
