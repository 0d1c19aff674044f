/*
 * Boots a run and drives the ship through Flight, Game and Engine helpers, then inspects live
 * scene objects and the shared singletons (GridController, ShipController, Stats, GameSaveManager,
 * the spawn pools) to check grid cells waking and sleeping, asteroids breaking and scoring, sector
 * events, pool exhaustion, overlap removal, explosions, Health blast counting and kill counting.
 * Grid asteroids are told apart from split pieces by whether their ObjectTracker holds a
 * SpawnableGameObject. The grid entry's live instance is read through reflection. Most tests call
 * Flight.StartRun first, and several end by asserting Engine.Errors is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The grid wakes the cells around the ship and puts those behind it to sleep; sectors,
// walls, showers and bosses on the way out; bullets break asteroids, which split, score and stay
// gone; and the rules under them.
public class WorldTests
{
    /// <summary>
    /// Reads the non-public instance field named "gameObject" on SpawnableGameObject, since the
    /// tests need the entry's current instance.
    /// </summary>
    static readonly FieldInfo liveInstance = typeof(SpawnableGameObject).GetField("gameObject", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>The live instance of a grid object, or null while its cell sleeps.</summary>
    static GameObject Instance(SpawnableGameObject spawnable)
    {
        return (GameObject)liveInstance.GetValue(spawnable);
    }

    static SpawnableGameObject Entry(GameObject go)
    {
        // Null for asteroids the grid does not own, which is how Pieces and the shower lookup tell
        // them apart.
        return go.GetComponent<ObjectTracker>().spawnableGameObject;
    }

    /// <summary>Active asteroids that the grid keeps (their tracker holds their grid entry).</summary>
    static List<GameObject> GridAstroids()
    {
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name.StartsWith("Astroid_") && Entry(go) != null);
    }

    static GridPosition Cell(Vector2 world)
    {
        return GridController.instance.realWorldPositionToGridPosition(world);
    }

    static bool Near(GridPosition a, GridPosition b)
    {
        // Cells within one step on both axes, the 3x3 block: (2,3) is near (3,4) but (4,3) is not
        // near (2,3).
        return Mathf.Abs(a.x - b.x) <= 1 && Mathf.Abs(a.y - b.y) <= 1;
    }

    static GameObject Nearest(string name)
    {
        Vector2 ship = ShipController.instance.transform.position;
        // Pool clones carry the prefab name plus "(Clone)". First throws if no such grid asteroid
        // is active, failing the test there.
        return GridAstroids().Where(go => go.name == name + "(Clone)").OrderBy(go => Vector2.Distance(go.transform.position, ship)).First();
    }

    /// <summary>Asteroids from a split (not grid objects): all, or those just split off where an asteroid broke.</summary>
    static List<GameObject> Pieces(Vector2? broke)
    {
        // 0.6 units around the break point catches pieces that just split off, not older ones
        // elsewhere.
        return Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name.StartsWith("Astroid_") && Entry(go) == null
            && (broke == null || Vector2.Distance(go.transform.position, broke.Value) < 0.6f));
    }

    /// <summary>Flies up to the target and taps at it (leading it a little) until it breaks; returns where it broke.</summary>
    static Vector2 ShootDown(GameObject target)
    {
        Vector2 where = target.transform.position;
        // Offsets 4 units below, left, above and right of the target. shot % 4 cycles them, so
        // shot 4 is below again.
        Vector2[] sides = { new Vector2(0, -4), new Vector2(-4, 0), new Vector2(0, 4), new Vector2(4, 0) };
        for (int shot = 0; shot < 20 && target.activeInHierarchy; shot++)
        {
            // From each side in turn, in case another asteroid stands in the way.
            Flight.FlyTo((Vector2)target.transform.position + sides[shot % 4], 0.1f);
            // Stops the ship so it does not drift between arriving and tapping.
            ShipController.instance.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            where = target.transform.position;
            // Aims 0.16 s ahead. A target moving at (5, 0) is aimed 0.8 units to its right.
            Flight.TapAt(where + target.GetComponent<Rigidbody2D>().velocity * 0.16f);
            // Waits up to 12 × 0.02 s for the hit. Where is refreshed each frame, so the position
            // returned is the last one seen while the target was still active.
            for (int frame = 0; frame < 12 && target.activeInHierarchy; frame++)
            {
                where = target.transform.position;
                Game.Run("wait 0.02");
            }
        }
        Assert.False(target.activeInHierarchy, "the target broke");
        return where;
    }

    [Fact]
    public void CellsWakeAroundTheShipAndSleepBehindItAndWakeAgainWithTheirObjects()
    {
        Flight.StartRun();
        GridPosition home = Cell(ShipController.instance.transform.position);
        List<SpawnableGameObject> kept = GridAstroids().Select(Entry).ToList();
        // At least 20 grid asteroids fill the nine awake cells right after the start.
        Assert.True(kept.Count >= 20, "the 3x3 cells around the ship are filled");
        Assert.All(kept, entry => Assert.True(entry.gridBox.isAwake() && Near(entry.gridBox.GetGridPosition(), home)));

        // 60 units up moves the ship far enough that the start cells are no longer within one cell
        // of it.
        Flight.FlyTo(new Vector2(0, 60));
        GridPosition away = Cell(ShipController.instance.transform.position);
        Assert.All(GridAstroids(), go => Assert.True(Near(Entry(go).gridBox.GetGridPosition(), away), "only the cells around the ship are awake"));
        Assert.NotEmpty(GridAstroids());
        // What an enemy shot broke meanwhile has left the grid; the rest sleeps in its cell.
        kept = kept.FindAll(entry => entry.gridBox.HasGameObjectKey(entry.key));
        Assert.True(kept.Count >= 15);
        Assert.All(kept, entry =>
        {
            Assert.False(entry.gridBox.isAwake());
            Assert.Null(Instance(entry));
        });
        // Positions are recorded by key while asleep, so the wake can be checked against where
        // each object was left.
        Dictionary<int, Vector2> leftAt = kept.ToDictionary(entry => entry.key, entry => entry.position);

        Flight.FlyTo(Vector2.zero);
        kept = kept.FindAll(entry => entry.gridBox.HasGameObjectKey(entry.key));
        Assert.True(kept.Count >= 15);
        Assert.All(kept, entry =>
        {
            GameObject go = Instance(entry);
            Assert.True(go != null && go.activeInHierarchy, "a woken cell brings its objects back");
            Assert.Equal(entry.prefabName + "(Clone)", go.name);
            // A woken object reappears exactly where its entry was stored, and 162 shows the new
            // instance's tracker points back to the same entry object.
            Assert.Equal(leftAt[entry.key], (Vector2)go.transform.position);
            Assert.Same(entry, Entry(go));
        });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BulletsBreakAnAsteroidIntoPiecesAndThenIntoNothingForScoreAndItStaysGone()
    {
        Flight.StartRun();
        GameObject astroid = Nearest("Astroid_1");
        SpawnableGameObject entry = Entry(astroid);
        int score = Stats.instance.GetScore();
        // Baselines are taken before shooting. The score and save checks below use at least, not
        // exactly, these plus the expected gain.
        int saved = GameSaveManager.instance.GetTotalAstroidsDestroyed(0);

        // Split pieces already flying are noted, so Except leaves only the two made by this break.
        List<GameObject> flying = Pieces(null);
        Vector2 broke = ShootDown(astroid);
        Assert.True(Stats.instance.GetScore() >= score + Stats.instance.medAstroidScore);
        Assert.True(GameSaveManager.instance.GetTotalAstroidsDestroyed(0) >= saved + 1);
        List<GameObject> pieces = Pieces(broke).Except(flying).ToList();
        Assert.Equal(2, pieces.Count);
        Assert.All(pieces, piece => Assert.True(piece.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f, "the pieces fly apart"));

        // A piece that landed on another asteroid is taken away (SpawnOverlapFixer); the others,
        // the smallest kind, break into nothing.
        Game.Run("wait 0.1");
        score = Stats.instance.GetScore();
        saved = GameSaveManager.instance.GetTotalAstroidsDestroyed(0);
        int shot = 0;
        foreach (GameObject piece in pieces.FindAll(go => go.activeInHierarchy))
        {
            flying = Pieces(null);
            // A small piece breaking leaves no new pieces near where it broke.
            Assert.Empty(Pieces(ShootDown(piece)).Except(flying));
            shot++;
        }
        Assert.True(Stats.instance.GetScore() >= score + shot * Stats.instance.smallAstroidScore);
        Assert.True(GameSaveManager.instance.GetTotalAstroidsDestroyed(0) >= saved + shot);
        // The on-screen score text must match Stats after all the hits.
        Assert.Equal(Stats.instance.GetScore().ToString(), Flight.Text("ScoreText"));

        // It has left its cell, which sleeps and wakes without it.
        GridBox box = entry.gridBox;
        Assert.False(box.HasGameObjectKey(entry.key));
        Flight.FlyTo(new Vector2(0, 60));
        Assert.False(box.isAwake());
        Flight.FlyTo(Vector2.zero);
        Assert.True(box.isAwake());
        // No active tracked object, pooled or woken, still refers to the destroyed entry.
        Assert.DoesNotContain(Engine.SceneObjects, go => go.activeInHierarchy && go.GetComponent<ObjectTracker>() != null && Entry(go) == entry);
        Assert.DoesNotContain(GridAstroids(), go => go.name == "Astroid_1(Clone)" && Vector2.Distance(go.transform.position, entry.position) < 0.01f);
    }

    [Fact]
    public void SectorsWallsShowersAndBossesComeOnTheWayOutAndWhatIsFarBehindIsPutAway()
    {
        Flight.StartRun();
        Stats.instance.godMode = true;   // the walls hurt; this flight goes through them
        // At x = 90 the sector text reads X1, and border asteroids sit about 100 units from the
        // origin (within 0.5).
        Flight.FlyTo(new Vector2(90, 0));
        Assert.Equal("Sector: X1", Flight.Text("SectorText"));
        Assert.Contains(Flight.Active("BorderAstroid(Clone)"), go => Mathf.Abs(go.transform.position.magnitude - 100) < 0.5f);

        Flight.FlyTo(new Vector2(110, 0), 1.5f);
        Assert.Equal("Sector: X2", Flight.Text("SectorText"));
        Assert.Equal(2, Stats.instance.GetSector());
        // Shower asteroids are those with no grid entry.
        List<GameObject> shower = Engine.SceneObjects.FindAll(go => go.activeInHierarchy && go.name.StartsWith("Astroid_") && Entry(go) == null);
        Assert.True(shower.Count >= 5, "a new sector brings an asteroid shower");
        Assert.Empty(Flight.Active("BreathingBoss(Clone)"));

        Flight.FlyTo(new Vector2(210, 0));
        Assert.Equal("Sector: X3", Flight.Text("SectorText"));
        GameObject boss = Assert.Single(Flight.Active("BreathingBoss(Clone)"));
        // Crossing into sector 3 at x = 210 brings exactly one boss, within 15 units of (250, 0).
        Assert.True(Vector2.Distance(boss.transform.position, new Vector2(250, 0)) < 15f, "the boss comes 50 units ahead");

        // A shower asteroid at rest is put away once the ship is 200 units from it (or handed out again).
        GameObject left = shower.First(go => go.activeInHierarchy);
        left.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Vector2 leftAt = left.transform.position;
        Flight.FlyTo(leftAt + new Vector2(205, 0), 0.1f);
        // Passes if the stopped asteroid is inactive or was reused somewhere else; it only fails
        // if still active at the same spot.
        Assert.False(left.activeInHierarchy && (Vector2)left.transform.position == leftAt);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALongFastFlightRunsOutOfNoPool()
    {
        // A fixed seed makes the long flight repeat the same way each run.
        UnityEngine.Random.InitState(3);
        Flight.StartRun();
        Stats.instance.godMode = true;
        string[] taps = Enumerable.Repeat("tap 340 360", 40).ToArray();
        string printed = MenuTests.Printed(taps.Concat(new[] { "wait 30" }).ToArray());
        // More than 60 sectors during 30 s after 40 taps. The printed output must never contain
        // "run out".
        Assert.True(Stats.instance.GetSector() > 60);
        Assert.DoesNotContain("run out", printed);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAsteroidSpawnedOnAnotherIsRemoved()
    {
        Flight.StartRun();
        GameObject astroid = Nearest("Astroid_0");
        GameObject onTop = NewSpawnPool.instance.getGameObject(GamePlayScene.Current.prefabs["Astroid_1"]);
        // Places a second pooled asteroid exactly on a grid asteroid. After 0.1 s only the
        // newcomer is gone.
        onTop.transform.position = astroid.transform.position;

        Game.Run("wait 0.1");
        Assert.False(onTop.activeInHierarchy);
        Assert.True(astroid.activeInHierarchy);
    }

    [Fact]
    public void AnExplosionPutsItselfAwayWhenTheSceneAnimatorEndsItsClip()
    {
        Flight.StartRun();
        GameObject part = SpawnPool.instance.Get("BreathingBoss").GetComponent<PartDamageManager>().healthPart[0].gameObject;
        // Killing a boss health part directly must spawn one explosion at the part's position,
        // which turns itself off within 0.6 s.
        part.GetComponent<ParticleController>().OnDead();
        GameObject explosion = Assert.Single(Flight.Active("PartExplosion(Clone)"));
        Assert.Equal(part.transform.position, explosion.transform.position);

        Game.Run("wait 0.6");
        Assert.False(explosion.activeInHierarchy);
    }

    // ---- the rules under them ----

    [Fact]
    public void GridBoxSleepAndWakeKeepAnObjectThatMovedToAnotherCell()
    {
        Flight.StartRun();
        GameObject astroid = Nearest("Astroid_0");
        SpawnableGameObject entry = Entry(astroid);
        GridBox from = entry.gridBox;
        // A 20-unit shift in x lands the asteroid in another cell. At sleep the entry moves to
        // that cell's box and leaves the old one.
        Vector2 moved = (Vector2)astroid.transform.position + new Vector2(20, 0);
        astroid.transform.position = moved;

        Flight.FlyTo(new Vector2(0, 60));
        Assert.Null(Instance(entry));
        Assert.False(from.HasGameObjectKey(entry.key));
        Assert.Equal(Cell(moved), entry.gridBox.GetGridPosition());
        Assert.True(entry.gridBox.HasGameObjectKey(entry.key));

        Flight.FlyTo(Vector2.zero);
        GameObject back = Instance(entry);
        Assert.True(back != null && back.activeInHierarchy);
        Assert.Equal(moved, (Vector2)back.transform.position);
        // Exactly one grid asteroid carries the entry after waking, so the move did not duplicate
        // it.
        Assert.Single(GridAstroids(), go => Entry(go) == entry);
    }

    [Fact]
    public void ACellWakingWhileItsPoolIsUsedUpKeepsItsObjectAsleepUntilALaterWake()
    {
        Flight.StartRun();
        SpawnableGameObject entry = Entry(Nearest("Astroid_0"));
        Flight.FlyTo(new Vector2(0, 60));
        Assert.Null(Instance(entry));

        // Flying back, every Astroid_0 that the pool has free is taken before the cells wake.
        List<GameObject> taken = new List<GameObject>();
        Transform ship = ShipController.instance.transform;
        // Each of 40 steps empties the Astroid_0 pool, parks the taken objects with colliders off,
        // then moves the ship 5 units toward the origin. From y = 60 that takes 12 steps; the rest
        // wait there.
        for (int step = 0; step < 40; step++)
        {
            for (GameObject go = SpawnPool.instance.Get("Astroid_0"); go != null; go = SpawnPool.instance.Get("Astroid_0"))
            {
                go.GetComponent<Collider2D>().enabled = false;
                go.transform.position = new Vector3(40, 30, 0);   // within the pool's reach of both places
                go.SetActive(true);
                taken.Add(go);
            }
            ship.position = Vector2.MoveTowards(ship.position, Vector2.zero, 5f);
            Game.Run("wait 0.1");
        }
        // With the pool empty the woken cell leaves the entry without an instance and logs no
        // error.
        Assert.Null(Instance(entry));
        Assert.Empty(Engine.Errors);
        taken.ForEach(go => go.SetActive(false));
        Flight.FlyTo(new Vector2(0, 60));
        Flight.FlyTo(Vector2.zero);
        // Once the taken objects are released, a later sleep and wake gives the entry its
        // instance.
        Assert.True(Instance(entry) != null && Instance(entry).activeInHierarchy);
    }

    [Fact]
    public void AnObjectLeavingTheGridBeforeItReachedABoxHoldsUpNoOtherRemoval()
    {
        Flight.StartRun();
        SpawnableGameObject entry = Entry(Nearest("Astroid_0"));
        // Removes an entry that was never placed in any box. The real entry's removal after it
        // must still happen.
        GridController.instance.RemoveFromGrid(new SpawnableGameObject(Vector2.zero, Quaternion.identity, "Astroid_0"));
        Instance(entry).GetComponent<ObjectTracker>().DestroyObject();
        Game.Run("wait 0.1");
        Assert.False(entry.gridBox.HasGameObjectKey(entry.key));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HealthCountsOneBlastOnceAndAShotFiredAgainAsANewBlast()
    {
        Engine.Reset();
        Health rock = null;
        Bomb blast = null, other = null;
        Engine.Build(() =>
        {
            rock = new GameObject("Rock").AddComponent<Health>();
            rock.maxHealth = 20;
            blast = new GameObject("Blast").AddComponent<Bomb>();
            blast.Damage = 2;
            other = new GameObject("Other").AddComponent<Bomb>();
            other.Damage = 3;
        });
        Engine.Step();
        Assert.Equal(20, rock.GetCurrentHealth());

        // The same Bomb hitting twice counts once: 20 − 2 = 18. Other's 3 then gives 15, and a
        // transform without a Bomb changes nothing.
        rock.DecreaseDamage(blast.transform);
        rock.DecreaseDamage(blast.transform);
        Assert.Equal(18, rock.GetCurrentHealth());
        rock.DecreaseDamage(other.transform);
        Assert.Equal(15, rock.GetCurrentHealth());
        rock.DecreaseDamage(new GameObject("NoBomb").transform);
        Assert.Equal(15, rock.GetCurrentHealth());

        // The same blast counts again only after sameBlastTime, or once it is fired again.
        Engine.RunSeconds(rock.sameBlastTime + 0.1f);
        rock.DecreaseDamage(other.transform);
        Assert.Equal(12, rock.GetCurrentHealth());
        // Turning the bomb off and on counts as a new blast at once: 12 − 3 = 9.
        other.gameObject.SetActive(false);
        other.gameObject.SetActive(true);
        rock.DecreaseDamage(other.transform);
        Assert.Equal(9, rock.GetCurrentHealth());
    }

    [Fact]
    public void AddObjectDestroyedCountsEnemiesByNameAndAsteroidsInTheSave()
    {
        Play.Boot(Play.NewPrefs());
        Stats stats = Stats.instance;
        GameSaveManager save = GameSaveManager.instance;
        // Baselines for the eight Enemy values 0..7, from Stats and from the save read with 2.
        int[] kills = Enumerable.Range(0, 8).Select(i => stats.GetEnemiesDestroyed((Enemy)i)).ToArray();
        int[] saved = Enumerable.Range(0, 8).Select(i => save.GetEnemiesDestroy(2, (Enemy)i)).ToArray();
        int astroids = save.GetTotalAstroidsDestroyed(0);

        // Names with and without "(Clone)" both count. The asteroid adds exactly one to the save's
        // asteroid total, and JunkMoney counts as neither an enemy nor an asteroid.
        stats.AddObjectDestroyed("Kamakazi(Clone)");
        stats.AddObjectDestroyed("FlyTrap");
        stats.AddObjectDestroyed("TwinHead");
        stats.AddObjectDestroyed("BreathingBoss(Clone)");
        stats.AddObjectDestroyed("Astroid_1(Clone)");
        stats.AddObjectDestroyed("JunkMoney(Clone)");

        // The boss name counts under BreathingGuy. The four kinds named below must stay unchanged.
        foreach (Enemy enemy in new[] { Enemy.Kamakazi, Enemy.FlyTrap, Enemy.TwinHead, Enemy.BreathingGuy })
        {
            Assert.Equal(kills[(int)enemy] + 1, stats.GetEnemiesDestroyed(enemy));
            Assert.Equal(saved[(int)enemy] + 1, save.GetEnemiesDestroy(2, enemy));
        }
        foreach (Enemy enemy in new[] { Enemy.Arbalest, Enemy.Gyre, Enemy.Turret, Enemy.DragonSnake })
        {
            Assert.Equal(kills[(int)enemy], stats.GetEnemiesDestroyed(enemy));
            Assert.Equal(saved[(int)enemy], save.GetEnemiesDestroy(2, enemy));
        }
        Assert.Equal(astroids + 1, save.GetTotalAstroidsDestroyed(0));
    }
}
