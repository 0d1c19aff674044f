using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// A new save's first run walks the tutorial to the main menu; text and achievement
// notices slide in and out, and the loading notice. The world around the ship is random, so the
// walks shoot until their targets are down and read only the tutorial's own notices.
public class TutorialTests
{
    static Vector2 Ship
    {
        get { return ShipController.instance.shipPosition; }
    }

    static string Notice()
    {
        PowerUpNotifierContoller notices = PowerUpNotifierContoller.instance;
        return notices.notice.activeInHierarchy ? notices.noticeText.text : "";
    }

    static string Custom(int number)
    {
        return PowerUpNotifierContoller.instance.customNotices[number];
    }

    static void TapAt(Vector2 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    /// <summary>Fires away from the direction: the recoil pushes the ship along it.</summary>
    static void Push(Vector2 direction)
    {
        TapAt(Ship - direction.normalized * 8);
    }

    static void Stop()
    {
        Rigidbody2D body = ShipController.instance.GetComponent<Rigidbody2D>();
        for (int i = 0; i < 4 && body.velocity.magnitude > 3; i++)
        {
            Push(-body.velocity);
        }
    }

    static bool Down(GameObject enemy, Vector2 where)
    {
        // A pool may hand a destroyed enemy out again elsewhere.
        return !enemy.activeInHierarchy || Vector2.Distance(enemy.transform.position, where) > 1;
    }

    /// <summary>Shoots each enemy, then straight the other way so that the recoil cancels, until all are down.</summary>
    static void ShootDown(List<GameObject> enemies)
    {
        List<Vector2> places = enemies.Select(e => (Vector2)e.transform.position).ToList();
        for (int round = 0; round < 12 && Enumerable.Range(0, enemies.Count).Any(i => !Down(enemies[i], places[i])); round++)
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                if (!Down(enemies[i], places[i]))
                {
                    Vector2 ship = Ship;
                    TapAt(places[i]);
                    TapAt(ship - (places[i] - ship));
                }
            }
            Game.Run("wait 0.3");
        }
        Assert.All(Enumerable.Range(0, enemies.Count), i => Assert.True(Down(enemies[i], places[i])));
    }

    static List<GameObject> Active(string name)
    {
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name == name);
    }

    /// <summary>The Kamakazis the tutorial has just put around the ship.</summary>
    static List<GameObject> NewEnemiesAround(List<GameObject> before)
    {
        return Active("Kamakazi(Clone)").Except(before).Where(k => Mathf.Abs(Vector2.Distance(k.transform.position, Ship) - 4) < 0.3f).ToList();
    }

    static List<GameObject> MoneyAround()
    {
        // The tutorial lays its coins 5 from the ship.
        return Active("JunkMoney(Clone)").FindAll(m => Mathf.Abs(Vector2.Distance(m.transform.position, Ship) - 5) < 0.3f);
    }

    static readonly List<string> seen = new List<string>();

    /// <summary>Runs frames until the condition holds (false if it did not within the time), noting the tutorial's notices.</summary>
    static bool WaitFor(System.Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / 0.02f && !condition(); i++)
        {
            Game.Run("wait 0.02");
            if (PowerUpNotifierContoller.instance.customNotices.Contains(Notice()) && !seen.Contains(Notice()))
            {
                seen.Add(Notice());
            }
        }
        return condition();
    }

    static void StartFirstRun(string prefs)
    {
        UnityEngine.Random.InitState(1);   // the same world each time
        Play.Boot(prefs);
        // Neither the world's own enemies nor its power-ups' notices may get in the walk's way.
        Stats.instance.godMode = true;
        GameSaveManager.instance.SetHints(false);
        for (int powerUp = 0; powerUp < 6; powerUp++)
        {
            GameSaveManager.instance.NewPowerUpFound(powerUp);
        }
        Game.Run("click PlayButton");
        Game.Run("wait 1.5");
        seen.Clear();
    }

    /// <summary>
    /// Flies out from the start until the tutorial has put its four enemies around the ship, and on
    /// past 60 (not shooting them near a cell's edge, where the grid may take a downed one from the
    /// pool again before the tutorial counts it).
    /// </summary>
    static List<GameObject> FlyPastTheEnemies()
    {
        List<GameObject> before = Active("Kamakazi(Clone)");
        Push(Vector2.up);
        Assert.True(WaitFor(() => Notice() == Custom(3), 15));
        List<GameObject> enemies = NewEnemiesAround(before);
        Assert.Equal(4, enemies.Count);
        Assert.True(WaitFor(() => Stats.instance.GetDistance() > 61, 5));
        Stop();
        return enemies;
    }

    [Fact]
    public void ANewSaveWalksTheTutorialToTheMainMenuAndALaterRunHasNone()
    {
        string prefs = Play.NewPrefs();
        StartFirstRun(prefs);
        Assert.Contains("HintText: Tap here", Game.Show());

        ShootDown(FlyPastTheEnemies());
        Push(Vector2.up);
        Assert.True(WaitFor(() => Notice() == Custom(6), 10));
        Stop();
        // The run ends as the pause menu's Main Menu button ends it.
        Stats.instance.godMode = false;
        Stats.instance.DecreasePlayerHealth(30);
        PowerUpController powerUps = GamePlayScene.Current.gameController.GetComponent<PowerUpController>();
        powerUps.AddPieceOfJunk(2);
        Assert.True(WaitFor(() => !MenuController.instance.GamePlaying(), 10));
        Assert.Equal(Enumerable.Range(1, 6).Select(Custom), seen);
        Assert.Equal(MenuController.MenuState.MainMenu, MenuController.instance.currentState);
        Assert.True(GamePlayScene.Current.mainMenu.activeInHierarchy);
        Assert.False(GameSaveManager.instance.ShouldRunTutoial());
        Assert.Equal(GameState.Menu, GameStateController.instance.currentState);
        Assert.Equal(Stats.instance.GetMaxHealth(), Stats.instance.GetPlayerHealth());
        Assert.Equal(10, powerUps.GetPowerUpInt());
        Assert.Equal(0, Stats.instance.GetMoney());
        Assert.True(Stats.instance.GetTime() < 0.1f);
        Game.Run("quit");

        Play.Boot(prefs);
        Game.Run("click PlayButton");
        Game.Run("wait 1.5");
        Push(Vector2.up);
        Assert.False(WaitFor(() => Notice() == Custom(1) || Active("Hint(Clone)").Count > 0, 4));
        Assert.True(Stats.instance.GetDistance() > 20);
    }

    [Fact]
    public void StepsWaitForTheNoticeThenForTheEnemiesThenForMoneyOrDistance75()
    {
        StartFirstRun(Play.NewPrefs());
        Push(Vector2.up);

        // Past 20 the asteroids (with the second notice) still wait while a notice shows.
        Assert.True(WaitFor(() => Notice() == Custom(1), 4));
        Assert.Contains("TutorialDistanceArrow", Game.Show());
        bool passed20WhileNotifying = false, wasNotifying = true;
        while (Notice() != Custom(2))
        {
            wasNotifying = PowerUpNotifierContoller.instance.isNotifying();
            passed20WhileNotifying |= wasNotifying && Stats.instance.GetDistance() > 20;
            Game.Run("wait 0.02");
            Assert.True(Time.time < 30);
        }
        Assert.True(passed20WhileNotifying);
        Assert.False(wasNotifying);

        // Past 60 with the enemies up nothing comes; once they are down, the pickups do.
        Stop();
        List<GameObject> enemies = FlyPastTheEnemies();
        Assert.True(WaitFor(() => !PowerUpNotifierContoller.instance.isNotifying(), 4));
        Game.Run("wait 0.5");
        Assert.NotEqual(Custom(4), Notice());
        Assert.True(MoneyAround().Count < 8);
        ShootDown(enemies);
        Assert.True(WaitFor(() => Notice() == Custom(4), 1));
        List<GameObject> money = MoneyAround();
        Assert.Equal(8, money.Count);

        // The money notice waits for money picked up or distance 75: here flown out between the coins.
        Game.Run("wait 1");
        Assert.NotEqual(Custom(5), Notice());
        Push(new Vector2(Mathf.Sin(Mathf.PI / 8), Mathf.Cos(Mathf.PI / 8)));
        Assert.True(WaitFor(() => Notice() == Custom(5), 4));
        Assert.True(Stats.instance.GetDistance() > 75);
        Assert.All(money, m => Assert.True(m.activeInHierarchy));
        Assert.Contains("TutorialMoneyArrow", Game.Show());
    }

    /// <summary>How high the notifier stands in the view (1 is the top edge).</summary>
    static float NotifierHeight()
    {
        return Camera.main.WorldToScreenPoint(NotifierController.instance.transform.position).y / Screen.height;
    }

    [Fact]
    public void SignedOutTheLeaderboardButtonShowsTheLoadingNoticeThenSlidesANoticeInAndOut()
    {
        Play.Boot(Play.NewPrefs());
        Game.Run("click HighScoresButton");
        Game.Run("click LeaderboardButton");
        Assert.Contains("LoadingNotice: Connecting...", Game.Show());
        Game.Run("wait 0.1");   // the leaderboard's screen came and went
        Assert.DoesNotContain("LoadingNotice", Game.Show());

        Social.Active = new GooglePlayGames.PlayGamesPlatform();   // signed out
        Game.Run("click LeaderboardButton");
        Assert.Contains("LoadingNotice: Connecting...", Game.Show());
        var heights = new List<float>();
        var shown = new List<string>();
        for (int i = 0; i < 30; i++)
        {
            Game.Run("wait 0.2");
            heights.Add(NotifierHeight());
            shown.Add(Game.Show());
        }
        Assert.DoesNotContain("LoadingNotice", shown[29]);
        Assert.Contains("NoticeTitle: Not Authenticated", shown[6]);
        Assert.DoesNotContain("NoticeTitle", shown[29]);   // slid up out of the view
        // Down from above the top edge to 0.85 in a second, held two, and back up in one.
        Assert.InRange(heights[1], 0.9f, 1.04f);
        Assert.Equal(0.85f, heights[6], 2);
        Assert.Equal(0.85f, heights[14], 2);
        Assert.InRange(heights[17], 0.9f, 1.04f);
        Assert.Equal(1.05f, heights[25], 2);
    }

    [Fact]
    public void QueuedTextNoticesShowBeforeAQueuedAchievementNotice()
    {
        Play.Boot(Play.NewPrefs());
        NotifierController notifier = NotifierController.instance;
        Sprite icon = Make.Art("AchievementIcon");
        notifier.notificationBuffer.Enqueue(new Notification("Find every enemy", icon));
        notifier.stringBuffer.Enqueue("First");
        notifier.stringBuffer.Enqueue("Second");

        var shown = new List<string>();
        for (int frame = 0; frame < 800; frame++)
        {
            Game.Run("wait 0.02");
            string now = NotifierHeight() > 1 ? ""
                : notifier.justText.activeSelf ? notifier.titleText.text
                : notifier.achivementText.text + (notifier.achivementSprite.sprite == icon ? " with its icon" : "");
            if (now != "" && (shown.Count == 0 || shown[shown.Count - 1] != now))
            {
                shown.Add(now);
            }
        }
        Assert.Equal(new[] { "First", "Second", "Find every enemy with its icon" }, shown);
    }
}
