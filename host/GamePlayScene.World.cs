/*
 * Builds the GamePlay scene's world objects and the prefabs its pools and scripts draw on, then
 * wires their references as an inspector would. BuildWorld first registers every prefab in the
 * prefabs dictionary. Effects come before asteroids, enemies and bosses, which look effect prefabs
 * up by name, and shots come before the enemies that fire EnemyBullet. It then creates the camera,
 * the empty Player and GameController objects, fills GameController, and finally fills the ship,
 * whose turrets read scripts already on GameController. LinkWorld later copies menu references
 * into GameController's scripts. Small helpers (Prefab, Pool, Tracked, Arrow, Hidden, Clip) keep
 * each kind of object's component set uniform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The world half of the "GamePlay" scene: the main camera and the background tiles, the player's
// ship (turret models, hull pieces, engines, wrecking balls, rammer), "GameController" with the
// game's controllers and pools, and the prefabs the pools and scripts hand out (shots, asteroids,
// pickups, power-up pieces, enemies, bosses, effects, arrows). Fields are set as the inspector
// would; art and sound are blank placeholders.
public partial class GamePlayScene
{
    /// <summary>
    /// Scene roots set by BuildWorld; gameController must exist and be filled before BuildPlayer
    /// and LinkWorld call GetComponent on it.
    /// </summary>
    public GameObject gameController, player, mainCamera;
    /// <summary>The world's prefabs by name (outside the scene).</summary>
    public Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// turrets is the parent that TurretModel places every turret model under, so it must be set
    /// before the first model is made; the two arrows are made in BuildCamera, which runs before
    /// BuildGameController hands them to TutorialController.
    /// </summary>
    public GameObject background, turrets, distanceArrow, moneyArrow;

    /// <summary>
    /// Shared by the default, piercing and all four upgrade turret controllers, so every stage
    /// fires its shots with the same force.
    /// </summary>
    const float BulletForce = 1250f;   // a shot leaves at 25 units a second

    /// <summary>
    /// Order matters: BuildPickups gives each piece its index here as powerUpInt, so
    /// PowerUpPiercingShot gets 0 and PowerUpMultiShot gets 5. The same list is appended to the
    /// spawner's collectables and adds one pool entry of 10 per piece.
    /// </summary>
    static readonly string[] PowerUpPieces =
    {
        "PowerUpPiercingShot", "PowerUpJunk", "PowerUpStealthMode", "PowerUpWreckingBall", "PowerUpRammer", "PowerUpMultiShot",
    };

    /// <summary>
    /// The prefab builders must run first and in this order: later builders index prefabs by name,
    /// and a name not yet built throws KeyNotFoundException. For example, Astroid reads
    /// AstroidExplosion, EnemyShip reads Explosion and EnemyArrow, and ArbalestAI reads
    /// EnemyBullet.
    /// </summary>
    void BuildWorld()
    {
        BuildEffects();
        BuildShots();
        BuildAstroids();
        BuildPickups();
        BuildEnemies();
        BuildBosses();

        // Scene objects in wake order: the camera, the background, the ship, then the controllers.
        BuildCamera();
        // Both objects are created empty before either is filled, because BuildGameController
        // hands player to many scripts while BuildPlayer reads components back off gameController.
        player = Make.Object("Player");
        gameController = Make.Object("GameController");
        // GameController comes first because BuildPlayer fetches PowerUpController, SpawnPool and
        // DaBomb from it with GetComponent, which returns null for a component not yet added.
        BuildGameController();
        BuildPlayer();
    }

    /// <summary>
    /// Copies the menu objects into the scripts BuildGameController added, so it only works after
    /// BuildWorld has run; each GetComponent here finds the single instance added there.
    /// </summary>
    void LinkWorld()
    {
        GameStateController state = gameController.GetComponent<GameStateController>();
        state.menuAnimator = menuAnimator;
        state.gamePlay = gamePlay;
        MenuController menus = gameController.GetComponent<MenuController>();
        menus.hud = hud;
        menus.mainMenu = mainMenu;
        gameController.GetComponent<PowerUpController>().utilityButton = utilityButton;
    }

    // ---- camera and background ----

    void BuildCamera()
    {
        mainCamera = Make.Object("Main Camera");
        // z -10 puts the camera in front of the sprites at z 0 and the background tiles at z 10.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.tag = "MainCamera";
        mainCamera.layer = LayerMask.NameToLayer("MainCamera");
        // orthographicSize is half the view's height in world units.
        mainCamera.AddComponent<Camera>().orthographicSize = 10f;
        mainCamera.AddComponent<SmartCameraController>();
        mainCamera.AddComponent<PerlinShake>();
        mainCamera.AddComponent<ShakeCamera>();

        // The screen's edge for the off-screen arrows' raycasts (layer and tag MainCamera), inside
        // the run's view (6.5 units high each way); far behind everything so that it never takes a
        // tap from a button.
        GameObject edge = Make.Object("CameraEdge", mainCamera);
        // Local z 20 with the camera at z -10 puts the edge at world z 10, level with the
        // background tiles.
        edge.transform.localPosition = new Vector3(0, 0, 20);
        edge.tag = "MainCamera";
        edge.layer = LayerMask.NameToLayer("MainCamera");
        Make.Circle(edge, 5.5f, true);

        // The tutorial's arrows under the sector display and the money counter.
        distanceArrow = Make.SpriteObject("TutorialDistanceArrow", mainCamera, 5, 2.8f);
        // Both arrows start hidden; TutorialController receives the two references in
        // BuildGameController.
        distanceArrow.SetActive(false);
        moneyArrow = Make.SpriteObject("TutorialMoneyArrow", mainCamera, -7, 2.8f);
        moneyArrow.SetActive(false);

        // Four tiles around the camera that leapfrog as it moves.
        background = Make.Object("Background");
        // The generator follows the camera's transform, so the camera must already exist.
        BackgroundGenerator tiles = background.AddComponent<BackgroundGenerator>();
        tiles.target = mainCamera.transform;
        // Matches both the 20-by-20 scale each tile gets below and the 20-unit spacing of the
        // corners.
        tiles.size = new Vector2(20, 20);
        // Tile centres at (±10, ±10): four 20-unit tiles meet edge to edge and cover 40 by 40
        // units centred on the origin where the camera starts.
        float[,] corners = { { -10, -10 }, { 10, -10 }, { 10, 10 }, { -10, 10 } };
        tiles.backgrounds = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject tile = Make.SpriteObject("BackgroundTile", background);
            // Position is set in world space, with z 10 keeping the tiles behind everything at z
            // 0.
            tile.transform.position = new Vector3(corners[i, 0], corners[i, 1], 10);
            tile.transform.localScale = new Vector3(20, 20, 1);   // the placeholder art is one unit
            tiles.backgrounds[i] = tile.transform;
        }
    }

    // ---- GameController ----

    void BuildGameController()
    {
        // Scores fall with size: a large asteroid gives 30, a medium 20, a small 10, and an
        // ordinary enemy ship 50. The ship's health ceiling is 100, which also equals the first
        // armor stage's total.
        Stats stats = gameController.AddComponent<Stats>();
        stats.player = player;
        stats.maxShipHealth = 100;
        stats.largeAstroidScore = 30;
        stats.medAstroidScore = 20;
        stats.smallAstroidScore = 10;
        stats.commonEnemyShipScore = 50;
        stats.secondsNeededForMultiplierIncrease = 3;
        stats.destroyedObjectsNeededForMultiplierIncrease = 5;
        stats.multiplierIncrease = 0.5f;

        GridController grid = gameController.AddComponent<GridController>();
        grid.spaceShip = player;
        // Same 20 units as a background tile; five of these cells make one 100-unit sector below.
        grid.tileSize = 20;

        NormalSpawnScript spawner = gameController.AddComponent<NormalSpawnScript>();
        spawner.astroids = new[] { "Astroid_0", "Astroid_1", "Astroid_2" };
        spawner.astroidsPerCell = 4;
        // JunkMoney is listed four times, so once Concat appends the six power-up pieces it fills
        // 4 of the array's 11 slots.
        spawner.collectables = new[] { "JunkMoney", "JunkMoney", "JunkMoney", "JunkMoney", "IncreaseHealth" };
        spawner.collectables = Concat(spawner.collectables, PowerUpPieces);
        spawner.collectablesPerCell = 1;
        spawner.enemies = new[] { "Kamakazi", "Arbalest", "Turret", "Twin", "Gyre", "FlyTrap" };
        spawner.enemiesPerCell = 1;

        // Every name passed to Pool must already be in prefabs; all prefab builders ran earlier in
        // BuildWorld.
        SpawnPool pool = gameController.AddComponent<SpawnPool>();
        pool.player = player;
        var entries = new List<ObjectToPool>
        {
            Pool("Astroid_0", 60), Pool("Astroid_1", 60), Pool("Astroid_2", 60), Pool("BorderAstroid", 160),
            Pool("JunkMoney", 25), Pool("IncreaseHealth", 15),
            Pool("Kamakazi", 20), Pool("Arbalest", 15), Pool("Turret", 15), Pool("Twin", 15), Pool("Gyre", 15), Pool("FlyTrap", 15),
            Pool("BreathingBoss", 2), Pool("DragonSnake", 2), Pool("Hint", 2),
            Pool("Bullet", 24), Pool("DoubleBullet", 12), Pool("EnemyBullet", 25), Pool("Mega Bullet", 3), Pool("Atomic Bomb", 2),
        };
        // One entry of 10 per power-up piece, taking the list from 20 entries to 26.
        foreach (string piece in PowerUpPieces)
        {
            entries.Add(Pool(piece, 10));
        }
        pool.spawnableGameObject = entries.ToArray();
        // Money pieces are pooled apart from the spawnable objects, 200 of them.
        pool.particleEffects = new[] { Pool("MoneyPiece", 200) };

        gameController.AddComponent<NewSpawnPool>();

        PowerUpController powerUps = gameController.AddComponent<PowerUpController>();
        powerUps.player = player;
        powerUps.stats = stats;
        powerUps.powerUpTimer = 20;
        powerUps.maxUtilityTIme = 10;
        powerUps.decreaseOfHealth = 10;
        // Clip's second argument is the clip length in seconds; calls that leave it out get 0.5.
        powerUps.lighterStartSFX = Clip("lighterStart");
        powerUps.lighterEndSFX = Clip("lighterEnd");
        powerUps.currentStartSFX = Clip("currentStart");
        powerUps.currentEndSFX = Clip("currentEnd");
        powerUps.radarSFX = Clip("radar", 2f);
        powerUps.thrustStartSFX = Clip("thrustStart");
        powerUps.thrustLoopSFX = Clip("thrustLoop", 1f);
        powerUps.magSFX = Clip("magnet", 2f);
        powerUps.stealthModeSFX = Clip("stealthMode");

        SectorBoarders sectors = gameController.AddComponent<SectorBoarders>();
        sectors.player = player;
        // Uses the prefab object itself, not a pool name; BorderAstroid is also pooled 160 deep
        // above.
        sectors.boarder = new[] { prefabs["BorderAstroid"] };
        sectors.sectorSize = 100;

        BossSpawner bosses = gameController.AddComponent<BossSpawner>();
        // Bosses come in sectors 3 and 6. Their names must match the pool entries BreathingBoss
        // and DragonSnake, which are pooled 2 each.
        bosses.spawnSectorBoss1 = 3;
        bosses.spawnSectorBoss2 = 6;
        bosses.boss1 = "BreathingBoss";
        bosses.boss2 = "DragonSnake";
        bosses.player = player;
        bosses.stats = stats;
        bosses.spawnPool = pool;

        DaBomb bomb = gameController.AddComponent<DaBomb>();
        // Its turrets reference is set at the end of BuildPlayer, because the Turrets object does
        // not exist yet.
        bomb.bombSpawn = player;
        bomb.spawnPool = pool;
        bomb.bombForce = 0;

        MenuController menus = gameController.AddComponent<MenuController>();
        menus.player = player;
        // MenuController is added after Stats and PowerUpController, so their menuController
        // references are filled in here, once it exists.
        stats.menuController = menus;
        powerUps.menuController = menus;
        powerUps.bombscript = bomb;

        gameController.AddComponent<PauseController>();

        TutorialController tutorial = gameController.AddComponent<TutorialController>();
        tutorial.distanceArrow = distanceArrow;
        tutorial.moneyArrow = moneyArrow;

        // The shower takes the three asteroid prefabs directly rather than their pool names.
        gameController.AddComponent<AstroidShowerSpanner>().asteroids =
            new[] { prefabs["Astroid_0"], prefabs["Astroid_1"], prefabs["Astroid_2"] };

        GameStateController state = gameController.AddComponent<GameStateController>();
        state.player = player;
        // A run starts in the Menu state.
        state.currentState = GameState.Menu;

        gameController.AddComponent<UpgradeController>();

        gameController.AddComponent<AudioSource>();
        gameController.AddComponent<PlayerSFXController>();
    }

    // ---- the player's ship ----

    void BuildPlayer()
    {
        player.tag = "Player";
        // The hull's renderer is kept so SpriteController can swap the ship's sprite between
        // skins.
        SpriteRenderer hull = Make.Sprite(player);
        Make.Body(player);
        Make.Circle(player, 0.8f);
        player.AddComponent<Bomb>().Damage = 1;   // what ramming does to what the ship hits

        // ShipCenter goes to ShipExplosions. TopOfShip and BottomOfShip, 0.9 above and below the
        // centre, go to PowerUpController at the end of this method.
        GameObject center = Make.Object("ShipCenter", player);
        GameObject top = Make.Object("TopOfShip", player, 0, 0.9f);
        GameObject bottom = Make.Object("BottomOfShip", player, 0, -0.9f);

        // Both exist only because BuildGameController ran first.
        PowerUpController powerUps = gameController.GetComponent<PowerUpController>();
        SpawnPool pool = gameController.GetComponent<SpawnPool>();

        // Turret models: one shown at a time by TurretController.
        turrets = Make.Object("Turrets", player);
        TurretController turret = player.AddComponent<TurretController>();
        turret.powerUpController = powerUps;
        // The default model is the only turret model made active; its GameObject is read back from
        // the controller.
        turret.defaultTurretController = Single("ShipTurret", true, powerUps);
        turret.defaultTurret = turret.defaultTurretController.gameObject;

        GameObject one = TurretModel("DoubleShotTurret1");
        UpgradeOneTurretController upOne = one.AddComponent<UpgradeOneTurretController>();
        upOne.bullet = prefabs["Bullet"];
        upOne.mainBarrel = Barrel(one);
        // Two spawns 0.25 either side of centre, 1.1 up, just past the barrel's tip at 0.5.
        upOne.bulletSpawnOne = Make.Object("BulletSpawn", one, -0.25f, 1.1f);
        upOne.bulletSpawnTwo = Make.Object("BulletSpawn", one, 0.25f, 1.1f);
        upOne.turret = one;
        upOne.spawnPool = pool;
        upOne.sfxController = one.GetComponent<SFXController>();
        upOne.audioSource = one.GetComponent<AudioSource>();
        upOne.bulletForce = BulletForce;
        upOne.sfxTurret = Clip("turretShot");

        GameObject two = TurretModel("DoubleShotTurret2");
        UpgradeTwoTurretController upTwo = two.AddComponent<UpgradeTwoTurretController>();
        upTwo.mainBarrel = Barrel(two);
        upTwo.bulletSpawnOne = Make.Object("BulletSpawn", two, -0.5f, 1f);
        upTwo.bulletSpawnTwo = Make.Object("BulletSpawn", two, 0, 1.1f);
        upTwo.bulletSpawnThree = Make.Object("BulletSpawn", two, 0.5f, 1f);
        upTwo.turret = two;
        upTwo.spawnPool = pool;
        upTwo.sfxController = two.GetComponent<SFXController>();
        upTwo.audioSource = two.GetComponent<AudioSource>();
        upTwo.bulletForce = BulletForce;
        upTwo.sfxTurret = Clip("turretShot");

        GameObject three = TurretModel("DoubleShotTurret3");
        UpgradeThreeTurretController upThree = three.AddComponent<UpgradeThreeTurretController>();
        upThree.bullet = prefabs["Bullet"];
        upThree.doubleBullet = prefabs["DoubleBullet"];
        upThree.mainBarrel = Barrel(three);
        // Four spawns, the outer pair at ±0.6 and set lower, at 0.9, than the inner pair at ±0.2
        // and 1.1.
        upThree.bulletSpawnOne = Make.Object("BulletSpawn", three, -0.6f, 0.9f);
        upThree.bulletSpawnTwo = Make.Object("BulletSpawn", three, -0.2f, 1.1f);
        upThree.bulletSpawnThree = Make.Object("BulletSpawn", three, 0.2f, 1.1f);
        upThree.bulletSpawnFour = Make.Object("BulletSpawn", three, 0.6f, 0.9f);
        upThree.turret = three;
        upThree.spawnPool = pool;
        upThree.sfxController = three.GetComponent<SFXController>();
        upThree.audioSource = three.GetComponent<AudioSource>();
        upThree.bulletForce = BulletForce;
        upThree.sfxTurret = Clip("turretShot");

        GameObject four = TurretModel("DoubleShotTurret4");
        UpgradeFourTurretController upFour = four.AddComponent<UpgradeFourTurretController>();
        upFour.bullet = prefabs["Bullet"];
        upFour.doubleBullet = prefabs["DoubleBullet"];
        upFour.megaBulletPrefab = prefabs["Mega Bullet"];
        upFour.mainBarrel = Barrel(four);
        upFour.bulletSpawnOne = Make.Object("BulletSpawn", four, -0.6f, 0.9f);
        upFour.bulletSpawnTwo = Make.Object("BulletSpawn", four, -0.2f, 1.1f);
        upFour.bulletSpawnThree = Make.Object("BulletSpawn", four, 0.2f, 1.1f);
        upFour.bulletSpawnFour = Make.Object("BulletSpawn", four, 0.6f, 0.9f);
        upFour.megaBulletSpawn = Make.Object("MegaBulletSpawn", four, 0, 1.4f);
        upFour.turret = four;
        upFour.spawnPool = pool;
        upFour.sfxController = four.GetComponent<SFXController>();
        upFour.audioSource = four.GetComponent<AudioSource>();
        upFour.bulletForce = BulletForce;
        upFour.bigBerthaBullet = 10;
        upFour.sfxTurret = Clip("turretShot");
        upFour.sfxBigBertha = Clip("bigBertha", 1f);
        upFour.sfxBigBerthaWindUp = Clip("bigBerthaWindUp", 1.5f);
        // The Animation was added by TurretModel. The 1.5 s megaBullet clip matches the 1.5 s
        // wind-up sound.
        Animation fourAnimation = four.GetComponent<Animation>();
        fourAnimation.AddClip(new AnimationClip("multi4", 0.2f), "multi4");
        fourAnimation.AddClip(new AnimationClip("megaBullet", 1.5f), "megaBullet");

        // The controller's model fields run one step behind the model names: upgradeTurret takes
        // stage one's model and upgradeThreeTurret stage four's. The controller fields match by
        // number.
        turret.upgradeTurret = one;
        turret.upgradeOneTurret = two;
        turret.upgradeTwoTurret = three;
        turret.upgradeThreeTurret = four;
        turret.upgradeOneController = upOne;
        turret.upgradeTwoController = upTwo;
        turret.upgradeThreeController = upThree;
        turret.upgradeFourController = upFour;
        // Four piercing-shot models built like the default one but left inactive, paired with the
        // model fields in the same shifted way.
        turret.upgradeOneControllerP = Single("PiercingTurret1", false, powerUps);
        turret.upgradeTwoControllerP = Single("PiercingTurret2", false, powerUps);
        turret.upgradeThreeControllerP = Single("PiercingTurret3", false, powerUps);
        turret.upgradeFourControllerP = Single("PiercingTurret4", false, powerUps);
        turret.upgradeTurretP = turret.upgradeOneControllerP.gameObject;
        turret.upgradeOneTurretP = turret.upgradeTwoControllerP.gameObject;
        turret.upgradeTwoTurretP = turret.upgradeThreeControllerP.gameObject;
        turret.upgradeThreeTurretP = turret.upgradeFourControllerP.gameObject;

        // Hull pieces that break off as the health passes each quarter.
        ShipExplosions explosions = player.AddComponent<ShipExplosions>();
        // ShipExplosion was registered in BuildEffects.
        explosions.shipExplosion = prefabs["ShipExplosion"];
        explosions.shipCenter = center;
        explosions.parent = player;
        // Pairs mirrored across the ship's axis, moving down the hull as health falls: y 0.5 at 75
        // percent, -0.2 at 50, -0.6 at 25.
        explosions._75PercentObjects = new[] { Make.SpriteObject("HullPiece", player, -0.5f, 0.5f), Make.SpriteObject("HullPiece", player, 0.5f, 0.5f) };
        explosions._50PercentObjects = new[] { Make.SpriteObject("HullPiece", player, -0.6f, -0.2f), Make.SpriteObject("HullPiece", player, 0.6f, -0.2f) };
        explosions._25PercentObjects = new[] { Make.SpriteObject("HullPiece", player, -0.3f, -0.6f), Make.SpriteObject("HullPiece", player, 0.3f, -0.6f) };

        ShipIdleController idle = player.AddComponent<ShipIdleController>();
        // Engines sit at y -0.9, level with BottomOfShip.
        idle.engines = new[] { Make.SpriteObject("Engine", player, -0.3f, -0.9f), Make.SpriteObject("Engine", player, 0.3f, -0.9f) };
        idle.explosion = prefabs["EngineBurst"];

        ArmorUpgradeController armor = player.AddComponent<ArmorUpgradeController>();
        // All four armor pieces start hidden.
        armor.armorOne = Hidden(Make.SpriteObject("Armor1", player, 0, 0.6f));
        armor.armorTwo = Hidden(Make.SpriteObject("Armor2", player, -0.7f, 0));
        armor.armorThree = Hidden(Make.SpriteObject("Armor3", player, 0.7f, 0));
        armor.armorFour = Hidden(Make.SpriteObject("Armor4", player, 0, -0.6f));
        // Five totals for the base ship and four armor stages, rising by 20 from 100, the same
        // figure as Stats.maxShipHealth.
        armor.totalHealthIncrease = new[] { 100, 120, 140, 160, 180 };

        // Wrecking balls (one per upgrade stage) on their chains, and the rammer.
        var chains = new List<SpriteRenderer>();
        GameObject[] balls = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each stage hangs 2.5 below the centre. Its radius grows 0.6, 0.7, 0.8, 0.9 and its
            // damage 3, 4, 5, 6. The Bullet tag makes it hit like a shot.
            GameObject ball = Make.SpriteObject("WreckingBall" + (i + 1), player, 0, -2.5f);
            ball.tag = "Bullet";
            Make.Circle(ball, 0.6f + 0.1f * i);
            ball.AddComponent<Bomb>().Damage = 3 + i;
            // Chain links at local 0.8 and 1.6 sit at ship y -1.7 and -0.9. All eight renderers go
            // to SpriteController for skinning.
            chains.Add(Make.Sprite(Make.Object("WreckingChain", ball, 0, 0.8f)));
            chains.Add(Make.Sprite(Make.Object("WreckingChain", ball, 0, 1.6f)));
            balls[i] = Hidden(ball);
        }
        // The connector at y -1 is the only horizontal chain and starts hidden.
        GameObject connector = Hidden(Make.SpriteObject("WreckingBallConnector", player, 0, -1f));

        GameObject rammer = Make.Object("Rammer", player, 0, 1.1f);
        RammerUpgradeController rammerStages = rammer.AddComponent<RammerUpgradeController>();
        GameObject[] rams = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Rammer stages sit 1.1 ahead on the parent. They share the balls' radii, but each
            // does one point less damage: 2 to 5.
            rams[i] = Make.SpriteObject("Rammer" + (i + 1), rammer);
            rams[i].tag = "Bullet";
            Make.Circle(rams[i], 0.6f + 0.1f * i);
            rams[i].AddComponent<Bomb>().Damage = 2 + i;
            // Only stage one is active inside the rammer, and the whole rammer is then hidden
            // until PowerUpController shows it.
            rams[i].SetActive(i == 0);
        }
        rammerStages.rammerOne = rams[0];
        rammerStages.rammerTwo = rams[1];
        rammerStages.rammerThree = rams[2];
        rammerStages.rammerFour = rams[3];
        Hidden(rammer);

        // The ship's own health bar; it keeps level however the ship turns.
        GameObject bar = Make.SpriteObject("ShipHealthBar", player, 0, -1.5f);
        bar.AddComponent<_2dxFX_EnergyBar>();
        bar.AddComponent<HealthSlider>();
        bar.AddComponent<CounterRotation>();

        SpriteController skins = player.AddComponent<SpriteController>();
        skins.currentSprite = hull;
        skins.regular = Make.Art("Player");
        skins.starWars = Make.Art("PlayerStarWars");
        // Every turret model's barrel, each paired with its sprite in both skins.
        GameObject[] barrels =
        {
            turret.defaultTurretController.mainBarrel, upOne.mainBarrel, upTwo.mainBarrel, upThree.mainBarrel, upFour.mainBarrel,
            turret.upgradeOneControllerP.mainBarrel, turret.upgradeTwoControllerP.mainBarrel,
            turret.upgradeThreeControllerP.mainBarrel, turret.upgradeFourControllerP.mainBarrel,
        };
        // Nine barrels, with index i pairing the same barrel's renderer with its regular and
        // alternate sprites in the three arrays, so the arrays must stay the same length and
        // order.
        skins.currentBarrels = new SpriteRenderer[barrels.Length];
        skins.regularTurretBarrels = new Sprite[barrels.Length];
        skins.starWarsTurretBarrels = new Sprite[barrels.Length];
        for (int i = 0; i < barrels.Length; i++)
        {
            skins.currentBarrels[i] = barrels[i].GetComponent<SpriteRenderer>();
            skins.regularTurretBarrels[i] = Make.Art("Barrel");
            skins.starWarsTurretBarrels[i] = Make.Art("BarrelStarWars");
        }
        // Eight vertical chain renderers (two per ball) and one horizontal one.
        skins.currentVerticalChains = chains.ToArray();
        skins.currentHorizontalChains = new[] { connector.GetComponent<SpriteRenderer>() };
        skins.regularVertialChain = Make.Art("WreckingChain");
        skins.regularHorizonalChain = Make.Art("WreckingBallConnector");
        skins.starWarsVertialChain = Make.Art("WreckingChainStarWars");
        skins.starWarsHorizonalChain = Make.Art("WreckingBallConnectorStarWars");
        player.AddComponent<ShipTextureController>();

        ShipController ship = player.AddComponent<ShipController>();
        ship.turretController = turret;
        ship.shipExplosions = explosions;
        // Recoil pushes the ship opposite each shot.
        ship.recoilForce = 300;
        ship.thrustForce = 2;    // the thrust utility adds about 20 units a second over its 10 s
        ship.lightWeightMultiplier = 1.5f;

        powerUps.shipControllerScript = ship;
        // Ball stages go in order, so balls[0] is wreckingBall and balls[3] is wreckingBall3.
        powerUps.wreckingBall = balls[0];
        powerUps.wreckingBall1 = balls[1];
        powerUps.wreckingBall2 = balls[2];
        powerUps.wreckingBall3 = balls[3];
        powerUps.wreckingBallConnector = connector;
        powerUps.rammer = rammer;
        powerUps.topOfShip = top;
        powerUps.bottomOfShip = bottom;
        // Completes the DaBomb set up in BuildGameController, now that turrets exists.
        gameController.GetComponent<DaBomb>().turrets = turrets;
    }

    /// <summary>
    /// Every turret model is parented under turrets and gets an AudioSource and SFXController,
    /// which callers read back with GetComponent. It is returned inactive, so a caller must
    /// activate any model meant to show.
    /// </summary>
    GameObject TurretModel(string name)
    {
        GameObject model = Make.SpriteObject(name, turrets);
        model.AddComponent<AudioSource>();
        model.AddComponent<SFXController>();
        model.AddComponent<Animation>().clip = new AnimationClip("fire", 0.2f);
        return Hidden(model);
    }

    /// <summary>The barrel that kicks back on each shot (its Animation plays a short clip).</summary>
    static GameObject Barrel(GameObject model)
    {
        // The barrel sits 0.5 up the model; callers place bullet spawns further out, at 0.9 to
        // 1.1.
        GameObject barrel = Make.SpriteObject("Barrel", model, 0, 0.5f);
        barrel.AddComponent<Animation>().clip = new AnimationClip("fire", 0.2f);
        return barrel;
    }

    /// <summary>A one-barrel turret model (the default one and the piercing-shot ones).</summary>
    DefaultTurretController Single(string name, bool active, PowerUpController powerUps)
    {
        // TurretModel returns the model hidden; SetActive then turns the default model on and
        // leaves the piercing ones off.
        GameObject model = TurretModel(name);
        model.SetActive(active);
        DefaultTurretController controller = model.AddComponent<DefaultTurretController>();
        controller.bulletPrefab = prefabs["Bullet"];
        controller.mainBarrel = Barrel(model);
        controller.bulletSpawn = Make.Object("BulletSpawn", model, 0, 1.1f);
        controller.powerUpController = powerUps;
        controller.sfxController = model.GetComponent<SFXController>();
        controller.audioSource = model.GetComponent<AudioSource>();
        controller.bulletForce = BulletForce;
        controller.sfxTurret = Clip("turretShot");
        return controller;
    }

    // ---- prefabs: effects, shots, asteroids, pickups, enemies, bosses ----

    void BuildEffects()
    {
        // Asteroid dust and its sounds; it puts itself away after five seconds.
        GameObject dust = Prefab("AstroidExplosion");
        // The dust carries two particle systems, its own and the AstroidDebris child's. Its sounds
        // are chosen among the clips below.
        dust.AddComponent<ParticleSystem>();
        dust.AddComponent<AudioSource>();
        AstroidParticleController dustSounds = dust.AddComponent<AstroidParticleController>();
        dustSounds.wbAstroid1 = Clip("wbAstroid1");
        dustSounds.wbAstroid2 = Clip("wbAstroid2");
        dustSounds.wbAstroid3 = Clip("wbAstroid3");
        dustSounds.wbAstroid4 = Clip("wbAstroid4");
        dustSounds.wbAstroid5 = Clip("wbAstroid5");
        dustSounds.shipAstroid1 = Clip("shipAstroid1");
        dustSounds.shipAstroid2 = Clip("shipAstroid2");
        dustSounds.explosionAstroid1 = Clip("explosionAstroid1");
        dustSounds.explosionAstroid2 = Clip("explosionAstroid2");
        dustSounds.explosionAstroid3 = Clip("explosionAstroid3");
        dustSounds.explosionAstroid4 = Clip("explosionAstroid4");
        dust.AddComponent<OnDisableParticle>();
        Make.Object("AstroidDebris", dust).AddComponent<ParticleSystem>();

        // An enemy's explosion: debris flying out and a flash that fade.
        GameObject explosion = Prefab("Explosion");
        ExplosionParticleEffect blast = explosion.AddComponent<ExplosionParticleEffect>();
        // Three debris pieces, each with its own body, spread round the centre with one flash at
        // the middle.
        blast.particles = new[] { Piece("ExplosionDebris", explosion, -0.3f, 0.3f), Piece("ExplosionDebris", explosion, 0.3f, 0.3f), Piece("ExplosionDebris", explosion, 0, -0.4f) };
        blast.centerLight = new[] { Piece("ExplosionFlash", explosion, 0, 0) };
        blast.fadeScalar = 1.5f;

        // A pickup's sparkle flying to the ship.
        GameObject sparkle = Prefab("PickupSparkle");
        ParticleEffect sparks = sparkle.AddComponent<ParticleEffect>();
        sparks.particles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Sparkles at x -0.2, 0 and 0.2, from 0.2 × (i − 1).
            sparks.particles[i] = Make.Object("Sparkle", sparkle, 0.2f * (i - 1), 0);
            Make.Body(sparks.particles[i]);
            sparks.particles[i].AddComponent<ParticleSystem>();
        }

        // The engines' burst when a run starts.
        GameObject burst = Prefab("EngineBurst");
        // Two sparks 0.1 either side, each a sprite with a body.
        burst.AddComponent<BulletParticle>().particles = new[] { Piece("EngineSpark", burst, -0.1f, 0), Piece("EngineSpark", burst, 0.1f, 0) };

        // The ship blowing apart (the explode clip's event puts it away after a second).
        GameObject shipExplosion = Prefab("ShipExplosion");
        Make.Sprite(shipExplosion);
        // ExplodeClip needs the ExplodeAnimationController added on the next line before the clip
        // first plays.
        ExplodeClip(shipExplosion.AddComponent<Animator>(), 1f);
        shipExplosion.AddComponent<ExplodeAnimationController>();
        shipExplosion.AddComponent<ShakeCamera>();
        // Four wreck pieces near the hull's corners, each with a body and a ShipPiece.
        float[,] wreck = { { -0.5f, 0.5f }, { 0.5f, 0.5f }, { -0.4f, -0.5f }, { 0.4f, -0.5f } };
        for (int i = 0; i < 4; i++)
        {
            Piece("ShipWreck", shipExplosion, wreck[i, 0], wreck[i, 1]).AddComponent<ShipPiece>();
        }

        // A boss part blowing up.
        GameObject partExplosion = Prefab("PartExplosion");
        Make.Sprite(partExplosion);
        // Half the ship explosion's length, so a part's blast is put away after 0.5 s.
        ExplodeClip(partExplosion.AddComponent<Animator>(), 0.5f);
        partExplosion.AddComponent<ExplodeAnimationController>();

        // Sprite-only prefabs, used as targets by the off-screen arrows and by MoneyPickUp.
        Make.Sprite(Prefab("EnemyArrow"));
        Make.Sprite(Prefab("JunkArrow"));
        Make.Sprite(Prefab("MoneyPiece"));
    }

    void BuildShots()
    {
        // The player's shots differ only in damage: 1 for Bullet, 2 for DoubleBullet.
        Bullet("Bullet", 1);
        Bullet("DoubleBullet", 2);

        // The EnemyBullet tag and ownerTag Enemy separate these from the player's Bullet-tagged
        // shots.
        GameObject enemyBullet = Prefab("EnemyBullet", "EnemyBullet");
        Make.Sprite(enemyBullet);
        Make.Body(enemyBullet);
        Make.Circle(enemyBullet, 0.15f);
        // Before BulletController, which puts the shot away on the same hit.
        enemyBullet.AddComponent<DamgeController>().damageApplying = 5;
        BulletController shot = enemyBullet.AddComponent<BulletController>();
        shot.ownerTag = "Enemy";
        // Lives 3 against the player shots' 2.
        shot.lifeTime = 3;
        enemyBullet.AddComponent<Bomb>().Damage = 1;

        GameObject mega = Prefab("Mega Bullet", "Bullet");
        Make.Sprite(mega);
        Make.Body(mega);
        // Radius 2, far wider than an ordinary shot's 0.15.
        Make.Circle(mega, 2f);
        mega.AddComponent<AudioSource>();
        MegaBullet megaBullet = mega.AddComponent<MegaBullet>();
        megaBullet.sfxController = mega.AddComponent<SFXController>();
        megaBullet.megaBulletSize = 1.5f;
        megaBullet.bombSize = 4f;
        megaBullet.timerLength = 1f;
        megaBullet.m_ScaleFactor = 1.5f;
        megaBullet.bulletDamage = 5;
        megaBullet.rego = Make.Art("MegaBullet");
        megaBullet.doughnut = Make.Art("MegaBulletBlast");
        megaBullet.regoBomb = Make.Art("MegaBomb");
        megaBullet.doughnutBomb = Make.Art("MegaBombBlast");
        megaBullet.atomicBomb = Clip("atomicBomb", 1f);
        mega.AddComponent<Bomb>().Damage = 5;

        // The bomb utility: a blast growing around the ship.
        GameObject atomic = Prefab("Atomic Bomb", "Bullet");
        Make.Sprite(atomic);
        Make.Circle(atomic, 0.5f);
        EmpExplosion emp = atomic.AddComponent<EmpExplosion>();
        // Grows to 20 times its size, from a 0.5 radius circle.
        emp.m_ScaleFactor = 20;
        emp.acceleration = 1;
        atomic.AddComponent<Bomb>().Damage = 10;
    }

    /// <summary>
    /// Every player shot has the Bullet tag, a 0.15 radius body, a 2 lifeTime, and a Bomb carrying
    /// the damage given.
    /// </summary>
    void Bullet(string name, int damage)
    {
        GameObject bullet = Prefab(name, "Bullet");
        Make.Sprite(bullet);
        Make.Body(bullet);
        Make.Circle(bullet, 0.15f);
        bullet.AddComponent<BulletController>().lifeTime = 2;
        bullet.AddComponent<Bomb>().Damage = damage;
    }

    /// <summary>
    /// Built smallest first because each larger asteroid takes the next smaller prefab: Astroid_0
    /// splits into Astroid_1, which splits into Astroid_2, which has nothing to split into. Health
    /// runs 4, 2, 1 and contact damage 15, 10, 5.
    /// </summary>
    void BuildAstroids()
    {
        GameObject small = Astroid("Astroid_2", 0.3f, 1, Health.Kind.SmallAstroid, 5, null);
        GameObject medium = Astroid("Astroid_1", 0.55f, 2, Health.Kind.MediumAstroid, 10, small);
        Astroid("Astroid_0", 1.2f, 4, Health.Kind.LargeAstroid, 15, medium);

        // The sector walls: indestructible, they only hurt the ship.
        GameObject border = Prefab("BorderAstroid");
        Make.Sprite(border);
        Make.Circle(border, 0.6f);
        border.AddComponent<ObjectTracker>();
        // No body and no Health, unlike the other asteroids; touching it costs the ship 10.
        border.AddComponent<DamgeController>().damageApplying = 10;
    }

    /// <summary>
    /// Without a smaller prefab, smallerAstroids gets an empty array rather than null. The
    /// AstroidExplosion lookup needs BuildEffects to have run.
    /// </summary>
    GameObject Astroid(string name, float radius, int health, Health.Kind kind, float damage, GameObject smaller)
    {
        GameObject astroid = Prefab(name);
        astroid.layer = LayerMask.NameToLayer("Astroid");
        Make.Sprite(astroid);
        Make.Body(astroid);
        Make.Circle(astroid, radius);
        Tracked(astroid, health, kind);
        astroid.AddComponent<DamgeController>().damageApplying = damage;
        astroid.AddComponent<NewAstroidController>().smallerAstroids = smaller == null ? new GameObject[0] : new[] { smaller };
        astroid.AddComponent<ParticleController>().particles = prefabs["AstroidExplosion"];
        astroid.AddComponent<SpawnOverlapFixer>();
        astroid.AddComponent<OnEnableScript>();
        astroid.AddComponent<AstroidController>();
        astroid.AddComponent<DistanceDespawner>();   // split and shower asteroids left far behind
        return astroid;
    }

    /// <summary>
    /// Money has a body of its own. The health and power-up pickups have none and fly to the ship
    /// once within 8 units, accelerating at 10 up to 15.
    /// </summary>
    void BuildPickups()
    {
        GameObject money = Prefab("JunkMoney");
        Make.Sprite(money);
        Make.Body(money);
        Make.Circle(money, 0.4f);
        money.AddComponent<AudioSource>();
        MoneyPickUp pickUp = money.AddComponent<MoneyPickUp>();
        pickUp.amount = 1;
        pickUp.moneyPices = new[] { prefabs["MoneyPiece"] };
        pickUp.pickUpSfx = Clip("moneyPickUp");
        pickUp.objectTracker = money.AddComponent<ObjectTracker>();
        Radar(money);

        // Pickups without a body: they only meet the ship, which has one.
        GameObject heal = Prefab("IncreaseHealth");
        Make.Sprite(heal);
        Make.Circle(heal, 0.4f);
        HealthIncrease increase = heal.AddComponent<HealthIncrease>();
        // A quarter of the ship's 100 health ceiling.
        increase.healthIncrease = 25;
        increase.distanceNeeded = 8;
        increase.forwardSpeed = 10;
        increase.maxSpeed = 15;
        increase.pickUpSfx = Clip("healthPickUp");
        increase.objectTracker = heal.AddComponent<ObjectTracker>();
        heal.AddComponent<ParticleController>().particles = prefabs["PickupSparkle"];

        for (int id = 0; id < PowerUpPieces.Length; id++)
        {
            GameObject piece = Prefab(PowerUpPieces[id]);
            Make.Sprite(piece);
            Make.Circle(piece, 0.4f);
            PowerUp powerUp = piece.AddComponent<PowerUp>();
            // id is the piece's index in PowerUpPieces, which decides the power-up it grants.
            powerUp.powerUpInt = id;
            powerUp.distanceNeeded = 8;
            powerUp.forwardSpeed = 10;
            powerUp.maxSpeed = 15;
            powerUp.pickUpSfx = Clip("powerUpPickUp");
            powerUp.objectTracker = piece.AddComponent<ObjectTracker>();
            piece.AddComponent<ParticleController>().particles = prefabs["PickupSparkle"];
            Radar(piece);
        }

        GameObject hint = Prefab("Hint");
        Make.Sprite(hint);
        Hint tip = hint.AddComponent<Hint>();
        // Text sits one unit below the hint sprite; the mobile and web strings differ only in the
        // verb.
        tip.text = Make.Text("HintText", hint, 0, -1);
        tip.mobileString = "Tap here: the shot pushes you the other way";
        tip.webString = "Click here: the shot pushes you the other way";
    }

    /// <summary>
    /// Each EnemyShip call takes a radius and health: Kamakazi 0.6 and 2, Gyre 0.7 and 3, FlyTrap
    /// 0.8 and 3.
    /// </summary>
    void BuildEnemies()
    {
        EnemyShip("Kamakazi", Enemy.Kamakazi, 0.6f, 2);
        EnemyShip("Gyre", Enemy.Gyre, 0.7f, 3);
        EnemyShip("FlyTrap", Enemy.FlyTrap, 0.8f, 3);

        GameObject arbalest = EnemyShip("Arbalest", Enemy.Arbalest, 0.7f, 3);
        arbalest.AddComponent<Animator>();
        Sound(arbalest);
        ArbalestAI arbalestAI = arbalest.AddComponent<ArbalestAI>();
        arbalestAI.speed = 1;
        arbalestAI.maxSpeed = 4;
        // It notices the ship within 18 units but fires only within 12.
        arbalestAI.shipRange = 18;
        arbalestAI.shootRange = 12;
        arbalestAI.bulletForce = 600;
        arbalestAI.bulletRate = 1.5f;
        arbalestAI.acceleration = 300;
        arbalestAI.frontOfShip = Make.Object("ArbalestFront", arbalest, 0, 1);
        arbalestAI.middleStart = Make.Object("ArbalestMiddle", arbalest).transform;
        arbalestAI.bulletDirection = Make.Object("ArbalestMuzzle", arbalest, 0, 1.5f).transform;
        arbalestAI.bulletPrefab = prefabs["EnemyBullet"];
        arbalestAI.shootingSfx = Clip("arbalestShot");

        GameObject turret = EnemyShip("Turret", Enemy.Turret, 0.8f, 4);
        Sound(turret);
        Turret gun = turret.AddComponent<Turret>();
        gun.body = Make.Object("TurretBody", turret);
        gun.mid = Make.Object("TurretMid", turret);
        gun.head = Make.Object("TurretHead", turret);
        // The head aims 120 degrees off its x axis, so the muzzle sits that way, outside the hull.
        gun.bulletSpawnPoint = Make.Object("TurretMuzzle", gun.head, -0.6f, 1.04f).transform;
        gun.bullet = prefabs["EnemyBullet"];
        // The enemy turret's 12-unit range matches the Arbalest's shooting range.
        gun.shipRange = 12;
        gun.bulletForce = 600;
        gun.bulletRate = 1.2f;
        gun.turretSfx = Clip("turretEnemyShot");

        BuildTwin();
    }

    /// <summary>
    /// Twin: two heads that split apart, turn to face each other and, joined by a beam, attack.
    /// </summary>
    void BuildTwin()
    {
        // The Twin's root has no Health of its own; its hit points live on the two heads.
        GameObject twin = Prefab("Twin", "UncommonEnemy");
        Make.Sprite(twin);
        Make.Body(twin);
        twin.AddComponent<AudioSource>();
        ObjectTracker tracker = twin.AddComponent<ObjectTracker>();
        Arrow(twin);
        // The Twin is reported with the TwinHead enemy number, not a Twin value.
        twin.AddComponent<NewEmenyFound>().enemyNumber = (int)Enemy.TwinHead;
        TwinAI ai = twin.AddComponent<TwinAI>();

        GameObject topHead = TwinHead(twin, 0.6f, ai);
        GameObject bottomHead = TwinHead(twin, -0.6f, ai);
        // Each head keeps the other, linked both ways once both exist.
        topHead.GetComponent<TwinHeadAI>().otherHead = bottomHead;
        bottomHead.GetComponent<TwinHeadAI>().otherHead = topHead;

        GameObject beam = Make.SpriteObject("beam", twin);
        beam.tag = "UncommonEnemy";
        // The beam's 0.3 radius collider is kept for both heads' TwinCollision.
        Collider2D beamCollider = Make.Circle(beam, 0.3f, true);
        DamgeController burn = beam.AddComponent<DamgeController>();
        burn.repeatingDamage = true;
        // 5 damage every 0.5 s while touching, 10 a second.
        burn.damageApplying = 5;
        burn.damageApplierInterval = 0.5f;
        TwinCollision beamCollision = beam.AddComponent<TwinCollision>();
        beamCollision.twinScript = ai;
        // The beam's own TwinCollision gets the top head's collider as otherHead and the bottom
        // head's collider as beam.
        beamCollision.otherHead = topHead.GetComponent<Collider2D>();
        beamCollision.beam = bottomHead.GetComponent<Collider2D>();
        // The beam starts hidden; TwinAI holds it as twinBeam.
        beam.SetActive(false);

        TwinCollision topCollision = topHead.GetComponent<TwinCollision>();
        topCollision.otherHead = bottomHead.GetComponent<Collider2D>();
        topCollision.beam = beamCollider;
        TwinCollision bottomCollision = bottomHead.GetComponent<TwinCollision>();
        bottomCollision.otherHead = topHead.GetComponent<Collider2D>();
        bottomCollision.beam = beamCollider;

        // The AI is given a reference to itself.
        ai.twinAIScript = ai;
        ai.twinBeam = beam;
        ai.topHead = topHead;
        ai.bottomHead = bottomHead;
        ai.center = Make.Object("TwinCenter", twin);
        ai.topOfBeam = Make.Object("TwinBeamTop", twin, 0, 0.5f);
        ai.bottomOfBeam = Make.Object("TwinBeamBottom", twin, 0, -0.5f);
        ai.right = Make.Object("TwinRight", twin, 1, 0);
        ai.left = Make.Object("TwinLeft", twin, -1, 0);
        // Each beam end sits 0.4 toward the other head: the top head at 0.6 gives 0.2, the bottom
        // at -0.6 gives -0.2.
        ai.BeamTop = Make.Object("BeamEnd", topHead, 0, -0.4f).transform;
        ai.BeamBottom = Make.Object("BeamEnd", bottomHead, 0, 0.4f).transform;
        ai.topCollision = topCollision;
        ai.bottomCollision = bottomCollision;
        ai.beamCollision = beamCollision;
        ai.objectTracker = tracker;
        ai.shipRange = 14;
        ai.shipForce = 10;
        ai.turningDistance = 4;
        ai.shipTorqueClamp = 3;
        ai.shipHeadTorqueClamp = 180;
        ai.shipSpeedClamp = 4;
        ai.doubleSpeedClamp = 3;
        ai.shipTorque = 50;
        ai.shipHeadTorque = 300;
        ai.shipTorqueAttack = 50;
        ai.forwardSpeed = 20;
        ai.forwardHeadSpeed = 30;
        ai.beamSound = Clip("twinBeam", 1f);
    }

    /// <summary>
    /// A head has a body, a 0.5 radius, and 3 hit points. Contact costs the ship 10, and it bursts
    /// into the Explosion prefab.
    /// </summary>
    GameObject TwinHead(GameObject twin, float y, TwinAI ai)
    {
        GameObject head = Make.SpriteObject("TwinHead", twin, 0, y);
        head.tag = "UncommonEnemy";
        Make.Body(head);
        Make.Circle(head, 0.5f);
        Health health = head.AddComponent<Health>();
        health.maxHealth = 3;
        health.kind = Health.Kind.EnemyShip;
        head.AddComponent<DamgeController>().damageApplying = 10;
        head.AddComponent<ParticleController>().particles = prefabs["Explosion"];
        head.AddComponent<TwinHeadAI>().twinAIScript = ai;
        head.AddComponent<TwinCollision>().twinScript = ai;
        return head;
    }

    /// <summary>
    /// Boss adds the shared parts; each boss then gets its own script on top.
    /// </summary>
    void BuildBosses()
    {
        GameObject breathing = Boss("BreathingBoss", Enemy.BreathingGuy, "BreathingBossPart");
        breathing.AddComponent<BreathingGuyBomb>();

        GameObject dragon = Boss("DragonSnake", Enemy.DragonSnake, "DragonSnakeSegment");
        DragonSnakeSFX roar = dragon.AddComponent<DragonSnakeSFX>();
        // Reads the SpriteRenderer and SFXController that Boss added through Make.Sprite and
        // Sound.
        roar.spriteRenderer = dragon.GetComponent<SpriteRenderer>();
        roar.sfxController = dragon.GetComponent<SFXController>();
        roar.dragonSFX = new[] { Clip("dragonRoar1", 1f), Clip("dragonRoar2", 1f) };
    }

    /// <summary>A boss: four armoured parts; PartDamageManager knocks two off per round of damage.</summary>
    GameObject Boss(string name, Enemy kind, string partName)
    {
        // Bosses carry the RareEnemy tag and no body on the root; only their four parts have
        // colliders.
        GameObject boss = Prefab(name, "RareEnemy");
        Make.Sprite(boss);
        boss.AddComponent<DistanceDespawner>();   // the pool never culls a RareEnemy
        Sound(boss);
        boss.AddComponent<BossFightStart>().enemy = kind;
        boss.AddComponent<BossFIghtEnd>().enemy = kind;
        Arrow(boss);
        boss.AddComponent<NewEmenyFound>().enemyNumber = (int)kind;
        PartDamageManager parts = boss.AddComponent<PartDamageManager>();
        parts.maxHealth = 10;
        // The wreck starts hidden, and the damage sprite is shown at half scale.
        parts.deadPart = Hidden(Make.SpriteObject(name + "Wreck", boss));
        parts.explosion = Make.SpriteObject(name + "Damage", boss).transform;
        parts.explosion.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        parts.healthPart = new List<Health>();
        // Parts sit 1.5 out on each side, each with a 0.8 radius, 50 hit points and 15 contact
        // damage.
        float[,] places = { { -1.5f, 0 }, { 1.5f, 0 }, { 0, 1.5f }, { 0, -1.5f } };
        for (int i = 0; i < 4; i++)
        {
            GameObject part = Make.SpriteObject(partName, boss, places[i, 0], places[i, 1]);
            Make.Circle(part, 0.8f);
            Health health = part.AddComponent<Health>();
            health.maxHealth = 50;
            health.kind = Health.Kind.EnemyShip;
            part.AddComponent<DamgeController>().damageApplying = 15;
            part.AddComponent<ParticleController>().particles = prefabs["PartExplosion"];
            parts.healthPart.Add(health);
        }
        return boss;
    }

    /// <summary>
    /// Common enemies share the Enemy tag, a body, an ObjectTracker-linked Health, 10 contact
    /// damage, the Explosion effect and an off-screen arrow.
    /// </summary>
    GameObject EnemyShip(string name, Enemy kind, float radius, int health)
    {
        GameObject enemy = Prefab(name, "Enemy");
        Make.Sprite(enemy);
        Make.Body(enemy);
        Make.Circle(enemy, radius);
        Tracked(enemy, health, Health.Kind.EnemyShip);
        enemy.AddComponent<DamgeController>().damageApplying = 10;
        enemy.AddComponent<ParticleController>().particles = prefabs["Explosion"];
        Arrow(enemy);
        enemy.AddComponent<NewEmenyFound>().enemyNumber = (int)kind;
        return enemy;
    }

    // ---- small shapes ----

    GameObject Prefab(string name, string tag = "Untagged")
    {
        // Registers under its name, so a second build of the same name replaces the first.
        // Untagged is Unity's built-in default tag.
        GameObject go = Make.Prefab(Make.Object(name));
        go.tag = tag;
        prefabs[name] = go;
        return go;
    }

    ObjectToPool Pool(string name, int amount)
    {
        // Indexing throws KeyNotFoundException if the prefab was never built.
        return new ObjectToPool { gameObject = prefabs[name], amount = amount };
    }

    /// <summary>A grid object with hit points: its ObjectTracker and Health (which leaves the grid through it).</summary>
    static void Tracked(GameObject go, int health, Health.Kind kind)
    {
        // Health gets the same ObjectTracker that was added beside it.
        ObjectTracker tracker = go.AddComponent<ObjectTracker>();
        Health hitPoints = go.AddComponent<Health>();
        hitPoints.maxHealth = health;
        hitPoints.kind = kind;
        hitPoints.objectTracker = tracker;
    }

    /// <summary>The off-screen arrow pointing at an enemy.</summary>
    void Arrow(GameObject enemy)
    {
        EnemyNotification arrow = enemy.AddComponent<EnemyNotification>();
        // Points with the EnemyArrow prefab out to 60 units.
        arrow.target = prefabs["EnemyArrow"];
        arrow.distance = 60;
    }

    /// <summary>The junk radar's arrow pointing at a piece of junk.</summary>
    void Radar(GameObject junk)
    {
        JunkRadarNotification radar = junk.AddComponent<JunkRadarNotification>();
        // Same 60-unit reach as the enemy arrows, using the JunkArrow prefab.
        radar.target = prefabs["JunkArrow"];
        radar.distance = 60;
    }

    /// <summary>
    /// Adds the AudioSource before the SFXController that plays through it.
    /// </summary>
    static SFXController Sound(GameObject go)
    {
        go.AddComponent<AudioSource>();
        return go.AddComponent<SFXController>();
    }

    /// <summary>A sprite with a body, for debris that flies apart.</summary>
    static GameObject Piece(string name, GameObject parent, float x, float y)
    {
        GameObject piece = Make.SpriteObject(name, parent, x, y);
        Make.Body(piece);
        return piece;
    }

    /// <summary>
    /// Returns the same object so a call can wrap a construction and still yield the object.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A half-second default length.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f)
    {
        return Make.Clip(name, length);
    }

    /// <summary>
    /// Returns a new array with a's items followed by b's; neither input is changed.
    /// </summary>
    static string[] Concat(string[] a, string[] b)
    {
        var all = new List<string>(a);
        all.AddRange(b);
        return all.ToArray();
    }

    /// <summary>The explode clip's animation event: OnAnimationDone once the clip has played.</summary>
    static void ExplodeClip(Animator animator, float length)
    {
        // Starts the wait on the played object's ExplodeAnimationController, so that component
        // must be on the animator's object before the clip plays.
        animator.OnPlay = (played, state) =>
            played.GetComponent<ExplodeAnimationController>().StartCoroutine(AnimationDone(played, length));
    }

    /// <summary>
    /// WaitForSeconds runs on scaled game time, so a paused game also holds back OnAnimationDone.
    /// </summary>
    static IEnumerator AnimationDone(Animator animator, float length)
    {
        yield return new WaitForSeconds(length);
        animator.GetComponent<ExplodeAnimationController>().OnAnimationDone();
    }
}
