/*
 * Starts runs with nothing near the ship, places pooled pickups and asteroids beside it, and
 * steers the ship with taps whose recoil pushes it away from each tap. Power-up state is read back
 * through PowerUpController, utilities through GameSaveManager, and the HUD through the sprites
 * and texts Flight finds. GoDownWithin samples every frame because a downed object may be handed
 * out again by the pool before the test looks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Money pays amount × sector, power-ups apply and time out, utilities are used
// from the HUD's slot; then the power-up and utility rules.
public class PickupTests
{
    static PowerUpController PowerUps
    {
        // Looked up on each use, since every test boots a new scene with its own game controller.
        get { return GamePlayScene.Current.gameController.GetComponent<PowerUpController>(); }
    }

    /// <summary>Puts a new pooled object beside the ship (the pool splits come from, outside the grid).</summary>
    static GameObject Place(string name, float x, float y)
    {
        // Taken from the pool, so it may be a reused object; it is placed relative to where the
        // ship is now.
        GameObject go = NewSpawnPool.instance.getGameObject(GamePlayScene.Current.prefabs[name]);
        go.transform.position = ShipController.instance.shipPosition + new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Starts a run with hints on (each power-up shows its notice), nothing held and nothing near.</summary>
    static void StartRunInEmptySpace()
    {
        Flight.StartRun();
        // Hints go on before the clearing and the restart, so picking up a power-up shows its
        // notice.
        GameSaveManager.instance.SetHints(true);
        ClearAround();
        PowerUps.Restart();
    }

    /// <summary>
    /// Empties the space around the ship: what the grid put there (asteroids, pickups, enemies,
    /// also pickups on their way to the HUD) leaves through its tracker, so only what a test
    /// places is met.
    /// </summary>
    static void ClearAround()
    {
        // The trackers are copied to a list before any is destroyed, so destroying does not
        // disturb the sequence being walked; only those within 15 units of the ship go.
        foreach (ObjectTracker tracker in Engine.SceneObjects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<ObjectTracker>()).Where(t => t != null).ToList())
        {
            if (Vector2.Distance(tracker.transform.position, ShipController.instance.shipPosition) < 15)
            {
                tracker.DestroyObject();
            }
        }
    }

    /// <summary>Runs frame by frame and tells which objects went down (the pool may hand them out again soon after).</summary>
    static bool[] GoDownWithin(GameObject[] objects, float seconds)
    {
        bool[] down = new bool[objects.Length];
        // Checks every 0.02 s, so 0.5 s gives 25 checks; once seen down, an object stays counted
        // as down even if the pool reuses it later.
        for (float time = 0; time < seconds; time += 0.02f)
        {
            Game.Run("wait 0.02");
            for (int i = 0; i < objects.Length; i++)
            {
                down[i] |= !objects[i].activeInHierarchy;
            }
        }
        return down;
    }

    static string SpriteOf(string name)
    {
        // Single fails the test unless exactly one such object is active.
        return Flight.Active(name).Single().GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void MoneyFlownIntoInSectorTwoPaysAmountTimesSectorIntoTheRunsMoney()
    {
        StartRunInEmptySpace();
        Stats.instance.godMode = true;   // the flight out crosses the sector wall
        for (int i = 0; i < 4; i++)
        {
            // Four taps to the ship's left push it rightward, far enough within 4.5 s to reach
            // sector 2.
            Flight.TapAt(ShipController.instance.shipPosition + Vector3.left * 5);
        }
        Game.Run("wait 4.5");
        Assert.Equal(2, Stats.instance.GetSector());
        for (int i = 0; i < 4; i++)
        {
            // Four taps the other way cancel the push, so the ship nearly stops before the money
            // is placed.
            Flight.TapAt(ShipController.instance.shipPosition + Vector3.right * 5);
        }
        Assert.True(ShipController.instance.GetComponent<Rigidbody2D>().velocity.magnitude < 1f);
        ClearAround();

        GameObject money = Place("JunkMoney", 1.1f, 0);
        money.GetComponent<MoneyPickUp>().amount = 3;   // a larger pickup, as the inspector could set it
        int before = Stats.instance.GetMoney();
        Game.Run("wait 5");

        // An amount of 3 in sector 2 pays 3 × 2 = 6, which shows in both the run's money and the
        // HUD text.
        Assert.Equal(before + 6, Stats.instance.GetMoney());
        Assert.Equal((before + 6).ToString(), Flight.Text("MoneyText"));
        Assert.False(money.activeInHierarchy);
    }

    [Fact]
    public void EverlastingBulletsApplyPassThroughAsteroidsShowOnTheHudAndTimeOut()
    {
        StartRunInEmptySpace();
        // Placed 1.5 units to the right; the tap to the left pushes the ship into it, and the tap
        // to the right then slows it.
        GameObject piece = Place("PowerUpPiercingShot", 1.5f, 0);
        Flight.TapAt(ShipController.instance.shipPosition + Vector3.left * 5);
        Game.Run("wait 0.3");
        Flight.TapAt(ShipController.instance.shipPosition + Vector3.right * 5);

        Assert.False(piece.activeInHierarchy);
        Assert.Contains("Everlasting", Flight.Text("PowerUpNotice"));
        Assert.Equal("PowerUpIconEverlasting", SpriteOf("PowerUpIcon"));
        // The power-up swaps the default turret for the piercing model.
        Assert.Single(Flight.Active("PiercingTurret1"));
        Assert.Empty(Flight.Active("ShipTurret"));

        ClearAround();
        // Two asteroids in a line above the ship; one upward shot must bring down both, passing
        // through the nearer one.
        GameObject[] line = { Place("Astroid_2", 0, 3), Place("Astroid_2", 0, 5) };
        Flight.TapAt(ShipController.instance.shipPosition + Vector3.up * 8);
        // The downward tap's recoil works against the upward one's.
        Flight.TapAt(ShipController.instance.shipPosition + Vector3.down * 5);
        Assert.All(GoDownWithin(line, 0.5f), Assert.True);

        Game.Run("wait 20");
        // After 20 s the power-up has run out: the controller reads 10, as after a heal, the icon
        // is none and the default turret is back.
        Assert.Equal(10, PowerUps.GetPowerUpInt());
        Assert.Equal("PowerUpIconNone", SpriteOf("PowerUpIcon"));
        Assert.Single(Flight.Active("ShipTurret"));
        Assert.Empty(Flight.Active("PiercingTurret1"));
    }

    [Fact]
    public void TheBombUtilityDestroysTheAsteroidsAroundTheShipAndEmptiesTheSlot()
    {
        StartRunInEmptySpace();
        // The slot is set straight in the save; the HUD button follows within 0.1 s.
        GameSaveManager.instance.SetUtility(Utility.bomb);
        Game.Run("wait 0.1");
        Assert.Equal("UtilityBomb", SpriteOf("UtilityButton"));
        GameObject[] near = { Place("Astroid_0", 3, 3), Place("Astroid_1", -4, 1), Place("Astroid_2", 0, -5) };

        // Space uses the held utility: the slot empties at once and an Atomic Bomb clone appears.
        Game.Run("key space");
        Assert.Equal(Utility.empty, GameSaveManager.instance.GetCurrentUtility());
        Assert.Single(Flight.Active("Atomic Bomb(Clone)"));
        Assert.All(GoDownWithin(near, 1.2f), Assert.True);
        // No active asteroid of any kind remains within 4 units of the ship.
        Assert.DoesNotContain(Engine.SceneObjects, go => go.activeInHierarchy && go.name.StartsWith("Astroid_")
            && Vector2.Distance(go.transform.position, ShipController.instance.shipPosition) < 4);
        Assert.Empty(Flight.Active("Atomic Bomb(Clone)"));
        Assert.Equal("UtilityEmpty", SpriteOf("UtilityButton"));
    }

    [Fact]
    public void AddPieceOfJunkHealsAboveTenAndAPieceAlreadyHeldOnlyRefreshesItsTimer()
    {
        StartRunInEmptySpace();
        Stats.instance.DecreasePlayerHealth(50);
        Stats.instance.godMode = true;

        PowerUps.AddPieceOfJunk(25);
        // 100 - 50 + 25 = 75: a piece above ten heals by its number, sets the health-taken flag
        // and leaves no power-up, read as 10 with no time.
        Assert.Equal(75f, Stats.instance.GetPlayerHealth());
        Assert.True(Stats.instance.DidTakeHealth());
        Assert.Equal(10, PowerUps.GetPowerUpInt());
        Assert.Equal(0f, PowerUps.GetPowerUpTime());

        PowerUps.AddPieceOfJunk(3);
        Game.Run("wait 15");
        PowerUps.AddPieceOfJunk(3);
        // Adding the held piece again resets its time to the full powerUpTimer rather than
        // starting a second power-up.
        Assert.Equal(PowerUps.powerUpTimer, PowerUps.GetPowerUpTime());
        Game.Run("wait 10");
        // Still active 10 s after the refresh, which is 25 s after the first pickup.
        Assert.True(PowerUps.WreckingBall());
        Assert.Single(Flight.Active("WreckingBall1"));

        // A different piece replaces the held one: the wrecking ball and its model go, and the
        // rammer takes over as 4.
        PowerUps.AddPieceOfJunk(4);
        Assert.False(PowerUps.WreckingBall());
        Assert.Empty(Flight.Active("WreckingBall1"));
        Assert.True(PowerUps.Rammer());
        Assert.Equal(4, PowerUps.GetPowerUpInt());
    }

    [Fact]
    public void EachUtilityIsNumberedOnceWhenUsedAndItsSlotEmptiesWhenItsTimerEnds()
    {
        StartRunInEmptySpace();
        Stats.instance.godMode = true;
        // All six utilities are used once each, and the all-used flag is checked false before each
        // one.
        Utility[] order = { Utility.junkRadar, Utility.healthMagnet, Utility.moneyMagnet, Utility.lightWeight, Utility.bomb, Utility.thrust };
        foreach (Utility utility in order)
        {
            Assert.False(GameSaveManager.instance.GetAllUtilitiesUsed());
            GameSaveManager.instance.SetUtility(utility);
            Game.Run("key space");
            // The bomb empties its slot at once; the others hold it until their timer ends,
            // between 9.8 and 10.1 s after use, when the HUD bar has almost emptied.
            if (utility != Utility.bomb)
            {
                Game.Run("wait 9.8");
                Assert.Equal(utility, GameSaveManager.instance.GetCurrentUtility());
                Assert.True(GamePlayScene.Current.hudScript.utilityBar.localScale.y < 0.1f, "the HUD bar has emptied");
                Game.Run("wait 0.3");
            }
            Assert.Equal(Utility.empty, GameSaveManager.instance.GetCurrentUtility());
        }
        // Only after the sixth use does the all-used flag turn true.
        Assert.True(GameSaveManager.instance.GetAllUtilitiesUsed());
    }
}
