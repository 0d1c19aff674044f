/*
 * Places pooled enemies relative to the ship and checks their ranges, attacks, arrows, stealth,
 * boss damage and discovery. StartRun seeds the random generator before booting so the world is
 * the same each time. ClearWay then picks a direction with little of that world in it, so enemies
 * set along it are not blocked. Place takes an enemy from SpawnPool, turns it toward the ship with
 * Move and only then activates it. WaitFor polls in 0.02 s steps until a condition holds or the
 * time runs out.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies, and enemies found for the index: enemies are taken from the pool
// as the game does and put near the ship during a run.
public class EnemyTests
{
    static Vector2 Ship
    {
        get { return ShipController.instance.shipPosition; }
    }

    static void StartRun()
    {
        UnityEngine.Random.InitState(1);   // the same world each time
        Play.Boot(Play.NewPrefs());
        GameSaveManager.instance.SetRunTurotial(false);
        Game.Run("click PlayButton");
        Game.Run("wait 1");
    }

    /// <summary>Takes the enemy from the pool as the game does and puts it at the offset from the ship.</summary>
    static GameObject Place(string name, Vector2 offset)
    {
        // The enemy is moved before SetActive, so whatever runs on activation already sees its
        // final position and rotation.
        GameObject enemy = SpawnPool.instance.Get(name);
        Move(enemy, offset);
        enemy.SetActive(true);
        return enemy;
    }

    /// <summary>Puts the enemy at the offset from the ship, facing the ship.</summary>
    static void Move(GameObject enemy, Vector2 offset)
    {
        enemy.transform.position = Ship + offset;
        // Atan2 of the negated offset is the direction from the enemy to the ship, and the 90
        // degrees are subtracted because the sprite faces along its up axis. For an offset of (0,
        // 20), the angle is -90 - 90 = -180, which turns up (0, 1) to (0, -1), toward the ship.
        enemy.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(-offset.y, -offset.x) * Mathf.Rad2Deg - 90, Vector3.forward);
    }

    /// <summary>The way out from the ship with the least of the random world in it for 6 units.</summary>
    static Vector2 ClearWay()
    {
        List<Collider2D> things = Engine.SceneObjects.Where(go => go.activeInHierarchy && go.name.EndsWith("(Clone)"))
            .Select(go => go.GetComponent<Collider2D>()).Where(c => c != null).ToList();
        // Tries 36 directions 10 degrees apart. For each, it counts the colliders lying between 1
        // behind and 6 ahead along that way, within their radius plus 0.6 sideways. OrderBy is
        // stable, so among equal counts the smallest angle wins.
        return Enumerable.Range(0, 36).Select(i => new Vector2(Mathf.Cos(i * 10 * Mathf.Deg2Rad), Mathf.Sin(i * 10 * Mathf.Deg2Rad)))
            .OrderBy(way => things.Count(c =>
            {
                Vector2 offset = (Vector2)c.transform.position - Ship;
                return Vector2.Dot(offset, way) is > -1 and < 6 && Mathf.Abs(Vector2.Dot(offset, new Vector2(-way.y, way.x))) < c.radius + 0.6f;
            }))
            .First();
    }

    static List<GameObject> Active(string name)
    {
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name == name);
    }

    static void TapAt(Vector2 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        // Invariant culture keeps a dot as the decimal sign in the tap command whatever the
        // machine's locale.
        Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    static bool WaitFor(System.Func<bool> condition, float seconds)
    {
        // At most seconds / 0.02 frames are run, for example 100 for 2 s. The condition is checked
        // once more at the end, so a result that turns true on the last frame still counts.
        for (int i = 0; i < seconds / 0.02f && !condition(); i++)
        {
            Game.Run("wait 0.02");
        }
        return condition();
    }

    [Fact]
    public void ArbalestAndTurretFireAtTheShipOnlyWithinRangeAndAnOffScreenOneHasAnArrow()
    {
        StartRun();
        Vector2 way = ClearWay();
        GameObject turret = Place("Turret", way * 20);                             // beyond its range of 12
        GameObject arbalest = Place("Arbalest", new Vector2(-way.y, way.x) * 25);  // beyond its chase range of 18
        Game.Run("wait 2");
        Assert.Empty(Active("EnemyBullet(Clone)"));
        Assert.Equal(100, Stats.instance.GetPlayerHealth());
        // Outside its chase range the Arbalest has not moved at all from where it was placed.
        Assert.Equal(Ship + new Vector2(-way.y, way.x) * 25, (Vector2)arbalest.transform.position);
        // Off screen: an arrow inside the view's edge (the camera's circle) points at each.
        Vector2 camera = Camera.main.transform.position;
        foreach (GameObject enemy in new[] { turret, arbalest })
        {
            Vector2 toward = ((Vector2)enemy.transform.position - camera).normalized;
            // An arrow must sit within 0.5 of the point 5.5 units from the camera toward the
            // enemy. Its up axis must also lie within about 8 degrees (a dot above 0.99) of that
            // direction.
            Assert.Contains(Active("EnemyArrow(Clone)"), arrow =>
                Vector2.Distance(arrow.transform.position, camera + toward * 5.5f) < 0.5f && Vector2.Dot(arrow.transform.up, toward) > 0.99f);
        }

        // Within range the turret fires; a bullet hurts the ship and ends there.
        Move(turret, way * 4);
        Assert.True(WaitFor(() => Active("EnemyBullet(Clone)").Count > 0, 2));
        GameObject bullet = Active("EnemyBullet(Clone)")[0];
        Assert.True(WaitFor(() => Stats.instance.GetPlayerHealth() < 100, 2));
        // One bullet takes 5 health, and the bullet is put away on the hit. After 3 more seconds
        // at least one more hit has landed.
        Assert.Equal(95, Stats.instance.GetPlayerHealth());
        Assert.False(bullet.activeInHierarchy);
        Game.Run("wait 3");
        Assert.True(Stats.instance.GetPlayerHealth() <= 90);

        // Shot down (the ship kept still by a shot the other way after each), it is gone and counted.
        Vector2 place = turret.transform.position;
        for (int shot = 0; shot < 10 && turret.activeInHierarchy; shot++)
        {
            Vector2 ship = Ship;
            TapAt(place);
            // Each shot at the turret is followed by one at the point mirrored through the ship,
            // so the two recoils cancel. With the ship at (0, 0) and the turret at (4, 0), the
            // taps go to (4, 0) and (-4, 0).
            TapAt(ship - (place - ship));
            Game.Run("wait 0.3");
        }
        Assert.False(turret.activeInHierarchy);
        Assert.Equal(1, Stats.instance.GetEnemiesDestroyed(Enemy.Turret));

        // Within range the Arbalest comes at the ship, firing: its shots come from the other pool.
        int bullets = Engine.SceneObjects.Count(go => go.name == "EnemyBullet(Clone)");
        float health = Stats.instance.GetPlayerHealth();
        Move(arbalest, way * 11);
        Game.Run("wait 4");
        Assert.True(Vector2.Distance(arbalest.transform.position, Ship) < 3);
        Assert.True(Engine.SceneObjects.Count(go => go.name == "EnemyBullet(Clone)") > bullets);
        // Falling by at least 15 from the health before the move shows the Arbalest's shots hit,
        // not only a ram.
        Assert.True(Stats.instance.GetPlayerHealth() <= health - 15);   // more than the ramming's 10
    }

    [Fact]
    public void ATwinWithinRangeSplitsFormsItsBeamAndAttacks()
    {
        StartRun();
        GameObject twin = Place("Twin", new Vector2(0, 20));
        TwinAI ai = twin.GetComponent<TwinAI>();
        Game.Run("wait 1");
        Assert.False(ai.twinBeam.activeSelf);
        // Out of range the twin stays closed: beam off and both heads within 1.5 of each other.
        Assert.True(Vector2.Distance(ai.topHead.transform.position, ai.bottomHead.transform.position) < 1.5f);

        twin.transform.position = Ship + new Vector2(0, 10);
        Assert.True(WaitFor(() => ai.twinBeam.activeSelf, 3));
        Vector2 top = ai.topHead.transform.position, bottom = ai.bottomHead.transform.position;
        Assert.True(Vector2.Distance(top, bottom) >= ai.turningDistance);
        // Once split, each head's up axis points at the other head within about 18 degrees (a dot
        // above 0.95), and the beam sits midway between them.
        Assert.True(Vector2.Dot(ai.topHead.transform.up, (bottom - top).normalized) > 0.95f);
        Assert.True(Vector2.Dot(ai.bottomHead.transform.up, (top - bottom).normalized) > 0.95f);
        Assert.True(Vector2.Distance(ai.twinBeam.transform.position, (top + bottom) / 2) < 0.5f);

        float distance = Vector2.Distance(twin.transform.position, Ship);
        Game.Run("wait 0.5");
        Assert.Null(ai.topHead.GetComponent<Rigidbody2D>());
        Assert.True(Vector2.Distance(twin.transform.position, Ship) < distance - 1);
        Assert.True(WaitFor(() => Stats.instance.GetPlayerHealth() < 100, 4));
    }

    [Fact]
    public void ABeamBurnsOnceAnIntervalAfterTheShipLeavesAndComesBackAndATwinGivingWayKeepsDoingSo()
    {
        StartRun();
        // God mode keeps the ship alive while it is held on the beam.
        Stats.instance.godMode = true;
        TwinAI ai = Place("Twin", new Vector2(0, 10)).GetComponent<TwinAI>();
        Assert.True(WaitFor(() => ai.twinBeam.activeSelf, 3));
        Transform ship = ShipController.instance.transform;

        // In for 0.1 s, out for 0.1 s, in for 0.9 s: burns on each entry and 0.5 s after the last.
        string printed = "";
        for (int frame = 0; frame < 55; frame++)
        {
            // Frames 5 to 9 hold the ship 4 units off the beam for 0.1 s; all other frames hold it
            // on the beam. The three expected burns are at frame 0, on re-entry at frame 10, and
            // 0.5 s later.
            ship.position = ai.twinBeam.transform.position + (frame / 5 == 1 ? new Vector3(4, 0, 0) : Vector3.zero);
            ship.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            printed += MenuTests.Printed("wait 0.02");
        }
        // Splitting on the message gives one more piece than it has occurrences.
        Assert.Equal(3, printed.Split("applying damage over time").Length - 1);

        // Another twin's head on the beam, that twin nearer the ship: this one gives way, also
        // when the ship then crosses its beam.
        ship.position = ai.twinBeam.transform.position + new Vector3(0, -5, 0);
        Game.Run("wait 0.1");
        Vector2 toward = ((Vector2)ship.position - (Vector2)ai.twinBeam.transform.position).normalized;
        // Place takes an offset from the ship, so Ship is subtracted to put the second twin 0.6
        // from the beam's centre, on the side toward the ship.
        Place("Twin", (Vector2)ai.twinBeam.transform.position + toward * 0.6f - Ship);
        Game.Run("wait 0.02");
        Assert.True(ai.beamCollision.uncommonIntersection);
        ship.position = ai.twinBeam.transform.position;
        Game.Run("wait 0.02");
        Assert.True(ai.beamCollision.uncommonIntersection);
    }

    [Fact]
    public void StealthShrinksEachEnemysRangeByTheUpgradeStageAndGivesItBack()
    {
        StartRun();
        Turret turret = Place("Turret", new Vector2(0, -40)).GetComponent<Turret>();
        ArbalestAI arbalest = Place("Arbalest", new Vector2(40, 0)).GetComponent<ArbalestAI>();
        TwinAI twin = Place("Twin", new Vector2(-40, 0)).GetComponent<TwinAI>();
        float[] ranges = { turret.shipRange, arbalest.shipRange, twin.shipRange };
        PowerUpController powerUps = Play.Find("GameController").GetComponent<PowerUpController>();
        // Stealth stage n leaves 0.85 - 0.15n of each range, so stage 3 leaves 0.4.
        float[] share = { 0.85f, 0.7f, 0.55f, 0.4f };
        for (int stage = 0; stage < 4; stage++)
        {
            GameSaveManager.instance.SetUpgradeStage(Upgrades.StealthMode, stage);
            powerUps.AddPieceOfJunk(2);   // the stealth power-up picked up
            Game.Run("wait 0.1");
            Assert.Equal(ranges[0] * share[stage], turret.shipRange, 3);
            Assert.Equal(ranges[1] * share[stage], arbalest.shipRange, 3);
            Assert.Equal(ranges[2] * share[stage], twin.shipRange, 3);
            powerUps.RemoveJunk();        // and run out
            Game.Run("wait 0.1");
            // After the power-up runs out, every range must come back to exactly its first value.
            Assert.Equal(ranges, new[] { turret.shipRange, arbalest.shipRange, twin.shipRange });
        }
    }

    [Fact]
    public void ABossPoolsItsPartsDamageAndBreaksThemOffTwoAtATimeInOrder()
    {
        StartRun();
        PartDamageManager boss = Place("DragonSnake", new Vector2(0, 30)).GetComponent<PartDamageManager>();
        List<Health> parts = boss.healthPart;
        // Every bullet clone is queued as a damage source, one per hit. Dequeue throws if the hits
        // outnumber the bullets.
        Queue<Transform> shots = new Queue<Transform>(Engine.SceneObjects.Where(go => go.name == "Bullet(Clone)").Select(go => go.transform));
        System.Action<Health, int> hit = (part, times) =>
        {
            for (int i = 0; i < times; i++)
            {
                part.DecreaseDamage(shots.Dequeue());   // a bullet of damage 1 each
            }
            Game.Run("wait 0.1");
        };

        hit(parts[3], 4);
        hit(parts[2], 5);
        Assert.All(parts, part => Assert.True(part.gameObject.activeSelf));
        // Parts 3 and 2 have taken 4 + 5 = 9 of the pooled 10. No part breaks yet, though the
        // explosion has grown to 2.7.
        Assert.Equal(2.7f, boss.explosion.localScale.x, 3);   // grows with the pool's loss: 9 of 10
        hit(parts[3], 1);
        // The tenth hit, again on part 3, breaks parts 0 and 1, the first two in list order, not
        // the part that was hit. The explosion is back at 0.5.
        Assert.Equal(new[] { false, false, true, true }, parts.Select(part => part.gameObject.activeSelf));
        Assert.Equal(0.5f, boss.explosion.localScale.x, 3);
        Assert.False(boss.IsDead());

        // Ten more hits on part 2 break the remaining two parts, which kills the boss and shows
        // its dead part.
        hit(parts[2], 10);
        Assert.All(parts, part => Assert.False(part.gameObject.activeSelf));
        Assert.True(boss.IsDead());
        Assert.True(boss.deadPart.activeSelf);
        Assert.False(boss.explosion.gameObject.activeSelf);
    }

    [Fact]
    public void ABossFightWithoutAHitIsKeptAsNoDamageAndBossesBombAndRoar()
    {
        StartRun();
        // Damage taken before any boss appears must not spoil the boss's no-damage record.
        Stats.instance.DecreasePlayerHealth(5);   // before any fight: not counted
        GameObject breathing = Place("BreathingBoss", new Vector2(0, 30));
        // Within 0.5 s a Mega Bullet appears within 0.1 of the boss, which is its bomb.
        Assert.True(WaitFor(() => Active("Mega Bullet(Clone)").Any(b => Vector2.Distance(b.transform.position, breathing.transform.position) < 0.1f), 0.5f));
        Game.Run("wait 1");
        Assert.False(Stats.instance.BossFightNoDamage(Enemy.BreathingGuy));
        breathing.SetActive(false);   // as the pool puts it away
        // The fight's result is recorded only when the boss is put away. Until then
        // BossFightNoDamage is false even though no hit was taken.
        Assert.True(Stats.instance.BossFightNoDamage(Enemy.BreathingGuy));

        GameObject dragon = Place("DragonSnake", new Vector2(0, 30));
        Game.Run("wait 0.5");
        Assert.False(dragon.GetComponent<AudioSource>().isPlaying);
        // Five units from the ship is on screen, which starts the roar; at 30 units it stays
        // silent.
        dragon.transform.position = Ship + new Vector2(5, 0);   // on screen: it roars
        Game.Run("wait 0.1");
        Assert.True(dragon.GetComponent<AudioSource>().isPlaying);
        Stats.instance.DecreasePlayerHealth(5);
        dragon.SetActive(false);
        // A hit taken while the dragon is out is recorded as a damaged fight once the dragon is
        // put away.
        Assert.False(Stats.instance.BossFightNoDamage(Enemy.DragonSnake));
    }

    [Fact]
    public void AnEnemySeenOnScreenIsFoundOnceAndTheIndexShowsIt()
    {
        StartRun();
        GameObject gyre = Place("Gyre", new Vector2(30, 0));
        Game.Run("wait 1");
        Assert.False(GameSaveManager.instance.IsEnemyFound((int)Enemy.Gyre));
        // Off screen at 30 units the Gyre is not found. Moved on screen, it is found and saved,
        // and other enemies stay unfound.
        gyre.transform.position = Ship + new Vector2(5, 0);
        Game.Run("wait 0.1");
        Assert.True(GameSaveManager.instance.IsEnemyFound((int)Enemy.Gyre));
        Assert.True(gyre.GetComponent<NewEmenyFound>().found);
        Assert.False(GameSaveManager.instance.IsEnemyFound((int)Enemy.FlyTrap));
        Game.Run("click PauseButton");
        Game.Run("click QuitToMenuButton");
        Game.Run("wait 3");
        Game.Run("click IndexButton");
        Game.Run("wait 0.5");
        Assert.Contains("FlyTrapUnknown: ??? Not found yet", Game.Show());
        // Clicks right (int)Enemy.Gyre times from the first page. This relies on the index pages
        // following the enum's order.
        for (int page = 0; page < (int)Enemy.Gyre; page++)
        {
            Game.Run("click IndexRightButton");
        }
        Game.Run("wait 0.5");
        string shown = Game.Show();
        Assert.Contains("GyreTitle: Gyre", shown);
        Assert.Contains("GyreDescription: ", shown);
        Assert.DoesNotContain("GyreUnknown", shown);
    }
}
