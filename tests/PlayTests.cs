/*
 * Checks a run from the player's side: starting from the menu, firing with taps, and the recoil
 * that moves the ship. It also covers the camera, background and health bars that follow the ship,
 * and the bullets each double-shot stage fires. Flight is the shared driver: StartRun boots and
 * starts a run, Tap and TapAt issue tap commands and give back the world point aimed at, and FlyTo
 * moves the ship by hand. Active, Fired and Text read the scene, and only active objects count, so
 * pooled objects awaiting reuse are ignored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run started from the main menu; taps aim, fire and push the ship; the HUD follows.
public class PlayTests
{
    [Fact]
    public void TapsFireTowardThemAndTheRecoilPushesTheShipAwayWhileTheHudTimeRuns()
    {
        Play.Boot(Play.NewPrefs());
        // On the menu the ship shows two idle Engine objects; play swaps them for two EngineBurst
        // clones.
        Assert.Equal(2, Flight.Active("Engine").Count);
        Assert.Equal("clicked PlayButton", Game.Run("click PlayButton"));
        Assert.Empty(Flight.Active("Engine"));
        Assert.Equal(2, Flight.Active("EngineBurst(Clone)").Count);
        Game.Run("wait 1");
        Assert.True(MenuController.instance.GamePlaying());
        Assert.True(GamePlayScene.Current.hud.activeInHierarchy);
        AudioSource music = MusicController.instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.clip.name == "gameWhole", "the game music plays");
        Rigidbody2D ship = ShipController.instance.GetComponent<Rigidbody2D>();
        string timeBefore = Flight.Text("TimeCounter");

        // Two taps at different screen points, each checked the same way for bullet aim, recoil
        // and the motion that follows.
        foreach (Vector2 screen in new[] { new Vector2(1000, 560), new Vector2(250, 150) })
        {
            Vector2 shipVelocity = ship.velocity;
            Vector2 target = Flight.Tap(screen);
            Vector2 aim = (target - (Vector2)ShipController.instance.transform.position).normalized;

            // One bullet, or more if a multi-shot power-up lying near the start was picked up.
            GameObject bullet = Flight.Fired().OrderByDescending(go => Vector2.Dot(go.GetComponent<Rigidbody2D>().velocity.normalized, aim)).First();
            Assert.True(Vector2.Dot(bullet.GetComponent<Rigidbody2D>().velocity.normalized, aim) > 0.99f, "the bullet flies toward the tap");
            // The recoil is the velocity change across the tap; it must exceed 1 and point within
            // about 8 degrees of straight away from the target.
            Vector2 push = ship.velocity - shipVelocity;
            Assert.True(push.magnitude > 1f && Vector2.Dot(push.normalized, aim) < -0.99f, "the recoil pushes the ship away from the tap");
            // shipPosition must match the transform right after a tap.
            Assert.Equal(ShipController.instance.transform.position, ShipController.instance.shipPosition);

            // start is the bullet's distance along the aim line, measured from the target; after
            // 0.2 s it must be 3 units further on, unless the bullet has already gone.
            float start = Vector2.Dot((Vector2)bullet.transform.position - target, aim);
            Vector2 shipStart = ShipController.instance.transform.position;
            Game.Run("wait 0.2");
            if (bullet.activeInHierarchy)
            {
                Assert.True(Vector2.Dot((Vector2)bullet.transform.position - target, aim) > start + 3f, "the bullet went on toward the tap");
            }
            Assert.True(Vector2.Dot(((Vector2)ShipController.instance.transform.position - shipStart), push) > 0, "the ship moves along its push");
        }

        Game.Run("wait 2");
        // Two seconds later no bullet is active any more.
        Assert.Empty(Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name == "Bullet(Clone)"));
        Assert.NotEqual(timeBefore, Flight.Text("TimeCounter"));
        // The shown time starts with 00:0, while Stats has counted more than 2.5 s.
        Assert.StartsWith("00:0", Flight.Text("TimeCounter"));
        Assert.True(Stats.instance.GetTime() > 2.5f);
        Vector3 camera = Camera.main.transform.position;
        Assert.True(Vector2.Distance(camera, ShipController.instance.transform.position) < 2f, "the camera follows the ship");
        // No errors were logged through the whole run.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCameraTheBackgroundAndTheShipsHealthBarFollowTheShip()
    {
        Flight.StartRun();
        Transform ship = ShipController.instance.transform;
        // Turning the ship checks that the health bar stays upright regardless.
        ship.rotation = Quaternion.Euler(0, 0, 70);
        // (-47, 33) is about 57.4 units from the start, so FlyTo takes twelve 5-unit steps.
        Flight.FlyTo(new Vector2(-47, 33));

        Vector2 camera = Camera.main.transform.position;
        Assert.True(Vector2.Distance(camera, ship.position) < 0.5f, "the camera follows the ship");
        Transform bar = Flight.Active("ShipHealthBar").Single().transform;
        Assert.Equal(Quaternion.identity, bar.rotation);
        List<Vector3> tiles = Flight.Active("BackgroundTile").Select(t => t.transform.position).ToList();
        // Four tiles form a 2×2 block, 20 units apart on each axis, with the camera between them.
        Assert.Equal(4, tiles.Count);
        foreach (float[] axis in new[] { tiles.Select(t => t.x).ToArray(), tiles.Select(t => t.y).ToArray() })
        {
            Assert.Equal(2, axis.Distinct().Count());
            Assert.Equal(20f, axis.Max() - axis.Min(), 3);
        }
        Assert.InRange(camera.x, tiles.Min(t => t.x), tiles.Max(t => t.x));
        Assert.InRange(camera.y, tiles.Min(t => t.y), tiles.Max(t => t.y));
        Assert.Contains("BackgroundTile", Game.Show());

        // A target 20 units off: the view widens to hold it and the ship, and narrows once it goes.
        Camera view = Camera.main;
        Assert.Equal(6.5f, view.orthographicSize, 2);
        Transform target = new GameObject("Target").transform;
        target.position = ship.position + new Vector3(20, 0, 0);
        SmartCameraController.instance.m_Targets.Add(target);
        Game.Run("wait 2");
        // Ship and target span 20 units, so the half-width is 10 and the vertical size is 10 /
        // aspect plus a 4-unit margin; at 16:9 that is 5.625 + 4 = 9.625.
        Assert.Equal(10 / view.aspect + 4, view.orthographicSize, 1);
        // Deactivating the target is enough to drop it from the framing.
        target.gameObject.SetActive(false);
        Game.Run("wait 2");
        Assert.Equal(6.5f, view.orthographicSize, 1);
    }

    [Fact]
    public void TheHealthBarAndTheHullFollowTheShipsHealth()
    {
        Flight.StartRun();
        Transform bar = Flight.Active("HealthBar").Single().transform;
        Assert.Equal(1f, bar.localScale.x, 3);
        Assert.Equal(6, Flight.Active("HullPiece").Count);

        Stats.instance.DecreasePlayerHealth(30);
        Game.Run("wait 0.1");
        // The bar's x scale follows health: 30 damage takes it from 1 to 0.7.
        Assert.Equal(0.7f, bar.localScale.x, 3);
        // Each 30 damage knocks off two hull pieces, 6 to 4 to 2; a knocked-off piece is a clone
        // with a Rigidbody2D.
        Assert.Equal(4, Flight.Active("HullPiece").Count);
        Assert.Contains(Flight.Active("HullPiece(Clone)"), go => go.GetComponent<Rigidbody2D>() != null);

        Stats.instance.DecreasePlayerHealth(30);
        Game.Run("wait 0.1");
        Assert.Equal(2, Flight.Active("HullPiece").Count);

        // Healing 60 refills the bar and puts all six pieces back.
        Stats.instance.IncresePlayerHealth(60);
        Game.Run("wait 0.1");
        Assert.Equal(1f, bar.localScale.x, 3);
        Assert.Equal(6, Flight.Active("HullPiece").Count);
    }

    // Bullets and double bullets (name, count) that one shot fires from the model shown: the
    // default turret, then the double-shot power-up's models of store stages 0 to 3.
    [Theory]
    [InlineData(-1, 1, 0)]
    [InlineData(0, 2, 0)]
    [InlineData(1, 2, 1)]
    [InlineData(2, 2, 2)]
    [InlineData(3, 0, 4)]
    public void EachDoubleShotStageFiresTheModelShown(int stage, int bullets, int doubleBullets)
    {
        // The fixed seed makes the world around the start the same in every case. Stage -1 means
        // no power-up, and stage 3 fires four double bullets and no plain ones.
        UnityEngine.Random.InitState(1);
        Flight.StartRun();
        if (stage >= 0)
        {
            GameSaveManager.instance.SetUpgradeStage(Upgrades.Doubleshot, stage);
            // Junk piece 5 gives the double-shot power-up, whose model follows the stage just
            // saved.
            GameObject.Find("GameController").GetComponent<PowerUpController>().AddPieceOfJunk(5);
            Game.Run("wait 0.1");
        }

        // The second tap, the other way, takes the first tap's shots from the pool again.
        foreach (float y in new[] { 20f, 700f })
        {
            Game.Run("wait 5");
            // Screen y 20 aims down and 700 aims up; the 5 s wait before each tap lets earlier
            // shots leave.
            Vector2 target = Flight.Tap(new Vector2(640, y));

            List<GameObject> fired = Flight.Fired();
            Assert.Equal(bullets, fired.Count(go => go.name == "Bullet(Clone)"));
            Assert.Equal(doubleBullets, fired.Count(go => go.name == "DoubleBullet(Clone)"));
            Vector2 aim = (target - (Vector2)ShipController.instance.transform.position).normalized;
            // Spread shots may fan out, but each must head within about 37 degrees of the aim.
            Assert.All(fired, go => Assert.True(Vector2.Dot(go.GetComponent<Rigidbody2D>().velocity.normalized, aim) > 0.8f));
            ShipController.instance.GetComponent<Rigidbody2D>().velocity = Vector2.zero;   // no pickup on the way
        }
    }
    [Fact]
    public void TheFourthDoubleShotModelLaunchesTheMegaBulletAndTheDefaultTurretFiresAfterTheTimeout()
    {
        UnityEngine.Random.InitState(1);
        Flight.StartRun();
        GameSaveManager.instance.SetUpgradeStage(Upgrades.Doubleshot, 3);
        GameObject.Find("GameController").GetComponent<PowerUpController>().AddPieceOfJunk(5);
        Game.Run("wait 0.1");
        // Twelve taps, 0.2 s apart, alternating up and down.
        for (int i = 0; i < 12; i++)
        {
            Flight.Tap(new Vector2(640, i % 2 == 0 ? 700 : 20));   // up and down: the ship stays near
            Game.Run("wait 0.2");
        }
        Game.Run("wait 2");
        // The stage-3 model has launched a Mega Bullet within these shots.
        Assert.NotEmpty(Flight.Active("Mega Bullet(Clone)"));

        Stats.instance.godMode = true;
        // 20 s outlasts the power-up, godMode keeps the ship alive meanwhile, and the next tap
        // fires one plain bullet.
        Game.Run("wait 20");
        Flight.Tap(new Vector2(640, 20));
        Assert.Equal("Bullet(Clone)", Flight.Fired().Single().name);
    }

    [Fact]
    public void AMegaBulletFiredAgainCountsItsWholeTimeBeforeItBlows()
    {
        Flight.StartRun();
        GameObject prefab = GamePlayScene.Current.prefabs["Mega Bullet"];
        GameObject mega = NewSpawnPool.instance.getGameObject(prefab);
        mega.GetComponent<MegaBullet>().CountDown();
        Game.Run("wait 3");
        // The first countdown ends within 3 s and the bullet leaves.
        Assert.False(mega.activeInHierarchy);

        // The pool hands back the very same object, so its countdown state could carry over.
        Assert.Same(mega, NewSpawnPool.instance.getGameObject(prefab));
        mega.GetComponent<MegaBullet>().CountDown();
        Game.Run("wait 0.9");
        Assert.Equal("MegaBullet", mega.GetComponent<SpriteRenderer>().sprite.name);
        Game.Run("wait 0.2");
        // Unblown at 0.9 s and blown by 1.1 s: the reused bullet counts its full time again rather
        // than resuming.
        Assert.Equal("MegaBulletBlast", mega.GetComponent<SpriteRenderer>().sprite.name);
    }
}

/// <summary>A run as a player starts and flies it, with what the tests read of the screen.</summary>
public static class Flight
{
    /// <summary>Boots a new game and starts a run with the play button (tutorial off).</summary>
    public static void StartRun()
    {
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.SetRunTurotial(false);
        // The click must report that it was handled; then one second passes so the run is under
        // way.
        Assert.Equal("clicked PlayButton", Game.Run("click PlayButton"));
        Game.Run("wait 1");
    }

    /// <summary>Taps a screen point; returns the world point the ship aimed at.</summary>
    public static Vector2 Tap(Vector2 screen)
    {
        // Coordinates are written in invariant culture, so the decimal separator is always a
        // point, never a comma.
        Game.Run("tap " + screen.x.ToString(CultureInfo.InvariantCulture) + " " + screen.y.ToString(CultureInfo.InvariantCulture));
        // The world point is computed after the tap with the camera as it is then, and z is
        // dropped.
        return Camera.main.ScreenToWorldPoint(screen);
    }

    /// <summary>Taps where a world point shows on the screen.</summary>
    public static void TapAt(Vector2 world)
    {
        // Goes through screen space, so the tap lands where the world point shows.
        Tap(Camera.main.WorldToScreenPoint(world));
    }

    /// <summary>Flies the ship in steps of five units to a point, as fast flight would, then lets the world settle.</summary>
    public static void FlyTo(Vector2 point, float settle = 3f)
    {
        Transform ship = ShipController.instance.transform;
        // Velocity is zeroed first, so only the steps move the ship.
        ship.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        while (Vector2.Distance(ship.position, point) > 0.01f)
        {
            // Each step moves at most 5 units, and the last one lands on the point, which ends the
            // loop.
            ship.position = Vector2.MoveTowards(ship.position, point, 5f);
            Game.Run("wait 0.1");
        }
        Game.Run("wait " + settle.ToString(CultureInfo.InvariantCulture));
    }

    public static List<GameObject> Active(string name)
    {
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name == name);
    }

    /// <summary>The shots just fired: at the ship's barrels until the next physics step.</summary>
    public static List<GameObject> Fired()
    {
        Vector2 ship = ShipController.instance.transform.position;
        // Only bullets within 2 units of the ship count, which limits them to shots just fired.
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && (go.name == "Bullet(Clone)" || go.name == "DoubleBullet(Clone)")
            && Vector2.Distance(go.transform.position, ship) < 2f);
    }

    public static string Text(string name)
    {
        GameObject go = Active(name).Single();
        TextMesh mesh = go.GetComponent<TextMesh>();
        // Reads a TextMesh if the object has one, otherwise a UI Text; Single fails unless exactly
        // one active object has that name.
        return mesh != null ? mesh.text : go.GetComponent<Text>().text;
    }
}
