/*
 * Builds every scene in code when the engine asks for an index: Build maps 0 to 3 to the menu
 * scenes and any other index to GamePlay, in the order of Names. Go and Add create objects under a
 * parent at a local position and active state, Set writes nonpublic fields by name, and Asset
 * makes name-only assets. GamePlay first builds the shared managers, the HUD canvas, the camera
 * rig and the cinematic. It then builds the player with its forms, and lastly the levels, whose
 * LevelManager is wired to the dialogs, sounds and player made before it.
 */
using System.Collections.Generic;
using System.Reflection;
using FENRARA;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The build list and each scene built in code from the game's components, with plain
/// placeholder data: blank sprites, materials and clips that only carry a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order must match Build's switch; index 4, GamePlay, is the last entry.
    /// </summary>
    public static readonly string[] Names = { "Splash", "MainMenu", "LevelSelection", "BusSelection", "GamePlay" };

    public static void Build(int index)
    {
        switch (index)
        {
            case 0: Splash(); break;
            case 1: MainMenu(); break;
            case 2: LevelSelection(); break;
            case 3: BusSelection(); break;
            // Any index past 3, or a negative one, builds the gameplay scene.
            default: GamePlay(); break;
        }
    }

    static GameObject Go(string name, GameObject parent = null, Vector3 position = default, bool active = true)
    {
        var g = new GameObject(name);
        // Parenting comes before localPosition, so the position is relative to the parent; the
        // Pivot at (0,4,-10) sits that far from the rig.
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.transform.localPosition = position;
        // The active state is set last; an object built inactive stays so until game code switches
        // it on.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Every call makes a new object of its own for the component, named as given.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, Vector3 position = default, bool active = true) where T : Component
    {
        return Go(name, parent, position, active).AddComponent<T>();
    }

    /// <summary>Sets a private serialized field, as the engine's loader does.</summary>
    static void Set(object target, string field, object value)
    {
        // The field is found on the target's own runtime type, public or not; a name that isn't
        // found gives null and the call fails.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        // The name is the only data these assets carry.
        return new T { name = name };
    }

    static GameObject Enemy(string name, GameObject parent, Vector3 position, float health)
    {
        GameObject g = Go(name, parent, position);
        // Every enemy gets the shared enemy tag, a Health with the given starting health, and a
        // minimap item.
        g.tag = Statics.enemy;
        g.layer = 9;
        g.AddComponent<Health>().StartingHealth = health;
        g.AddComponent<bl_MiniMapItem>();
        return g;
    }

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size)
    {
        // Center and size are in the object's local space.
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static void Splash()
    {
        GameObject consent = Go("Consent");
        // The dialog starts hidden under Consent.
        Go("ConsentDialog", consent, default, false);
        ConsentScript script = consent.AddComponent<ConsentScript>();
        script.PrivacyPolicyLink = string.Empty;
        script.TermConditionsLink = "https://www.studio.example/terms.html";
    }

    static void MainMenu()
    {
        GameObject exit = Go("ExitDialog", null, default, false);
        ExitDialog dialog = exit.AddComponent<ExitDialog>();
        dialog._adsImage = Add<Image>("AdImage", exit);
        // Three ads, numbered from 1: i = 0 gives sprite Ad1 and bundle id example.game1.
        dialog.adsArray = new Ads[3];
        for (int i = 0; i < 3; i++)
        {
            dialog.adsArray[i] = new Ads { _image = Asset<Sprite>("Ad" + (i + 1)), _url = "https://www.studio.example/game" + (i + 1), BundleId = "example.game" + (i + 1) };
        }
    }

    static void LevelSelection()
    {
        LevelSelect select = Add<LevelSelect>("LevelSelect");
        // The load screen starts hidden; its fill bar is a slider under it, so it shows only with
        // the screen.
        select.Load_Screen = Go("LoadScreen", null, default, false);
        select.FillBar = Add<Slider>("FillBar", select.Load_Screen);
        select.Locked = true;
        // One button per level, Level1Button to Level3Button, taken from LevelCount.
        for (int i = 1; i <= LevelCount; i++)
        {
            select.LevelButtons.Add(Add<Button>("Level" + i + "Button"));
        }
    }

    static void BusSelection()
    {
        // The shop camera sits 15 back and 3 up, orbiting through MouseOrbit, and carries the shop
        // component itself.
        GameObject camera = Go("Main Camera", null, new Vector3(0, 3, -15));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseOrbit>();
        BusSelection shop = camera.AddComponent<BusSelection>();
        shop.buses = new GameObject[3];
        shop.specs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The mounts stand 10 units apart on x, at 0, 10 and 20, one per index of prices and
            // specs.
            shop.buses[i] = Go("Mount" + (i + 1), null, new Vector3(i * 10, 0, 0));
            // Only Specs1 starts active, matching the first mount.
            shop.specs[i] = Go("Specs" + (i + 1), null, default, i == 0);
        }
        // Prices go by mount index; the first mount costs 0.
        shop.prices = new[] { 0, 500, 1000 };
        shop.cameraOffset = new Vector3(0, 3, 0);
        shop.Load_Screen = Go("LoadScreen", null, default, false);
        shop.FillBar = Add<Slider>("FillBar", shop.Load_Screen);
        shop.lockImage = Go("Lock");
        shop.buyButton = Add<Button>("BuyButton").gameObject;
        shop.playButton = Add<Button>("PlayButton").gameObject;
        shop.leftButton = Add<Button>("LeftButton").gameObject;
        shop.RightButton = Add<Button>("RightButton").gameObject;
        shop.totalEarning = Add<Text>("Coins");
        shop.price = Add<Text>("Price");
    }

    /// <summary>
    /// Sizes the level buttons and the cinematic points; Levels writes out its three levels by hand
    /// rather than from this value.
    /// </summary>
    const int LevelCount = 3;

    static void GamePlay()
    {
        // A 1-unit-thick box centred at y = -0.5 puts the ground's top face at y = 0.
        Box(Go("Ground", null, new Vector3(0, -0.5f, 0)), Vector3.zero, new Vector3(1000, 1, 1000));
        // Bullet and Blast sit under the inactive Prefabs object, so they stay out of play while
        // being handed to the turrets and EffectsManager.
        GameObject prefabs = Go("Prefabs", null, default, false);
        GameObject bullet = Go("Bullet", prefabs);
        ParticleSystem blast = Add<ParticleSystem>("Blast", prefabs);

        // Interface: one canvas holding the HUD and the panels.
        Canvas hud = Add<Canvas>("HUD");
        GameObject ui = hud.gameObject;
        // Every panel starts hidden under the HUD canvas; cinematics alone is a top-level object.
        var dialogs = new Game_Dialogues
        {
            LevelFailed = Go("LevelFailed", ui, default, false),
            LevelComplete = Go("LevelComplete", ui, default, false),
            FinalComplete = Go("FinalComplete", ui, default, false),
            LoadingScreen = Go("LoadingScreen", ui, default, false),
            Instruction_Panel = Go("InstructionPanel", ui, default, false),
            Timer = Go("Timer", ui, default, false),
            cinematics = Go("Cinematics", null, default, false),
            fireButton = Add<Button>("FireButton", ui, default, false),
            UIs = new[] { hud },
        };
        dialogs.InstructionText = Add<Text>("InstructionText", dialogs.Instruction_Panel);
        dialogs.Timer_txt = Add<Text>("TimerText", dialogs.Timer);
        // DilogsScript gets the same LoadingScreen object that LevelManager reaches through
        // dialogs.
        Add<DilogsScript>("Dialogs").LoadingScreen = dialogs.LoadingScreen;

        var sfx = new SFX_Objects
        {
            Background_SFX = Add<AudioSource>("BackgroundSFX").gameObject,
            CoundDownSFX = Add<AudioSource>("CountDownSFX", null, default, false).gameObject,
            FXAudioSource = Add<AudioSource>("FXAudio"),
            LevelCompleteSFX = Asset<AudioClip>("LevelComplete"),
            LevelFailedSFX = Asset<AudioClip>("LevelFailed"),
        };
        Add<AudioSource>("DeathSound");
        SoundManager sound = Add<SoundManager>("SoundManager");
        sound.fireSound = Asset<AudioClip>("Fire");
        sound.Blast = Asset<AudioClip>("Blast");
        sound.TargetLocked = Asset<AudioClip>("TargetLocked");
        sound.transformingSound = Asset<AudioClip>("Transforming");
        sound.targetNutralized = Asset<AudioClip>("TargetNeutralized");
        EffectsManager effects = Add<EffectsManager>("EffectsManager");
        effects.blastEffect = blast;
        // A single physics material, Metal.
        effects.materials = new GlobalPhysicsMaterials { phMatreials = new[] { Asset<PhysicMaterial>("Metal") } };
        Add<EnemyManager>("EnemyManager");

        // Camera rig: rig > pivot (camera state offsets, shake) > camera.
        CameraManager cam = Add<CameraManager>("CameraRig");
        // ChangeState overwrites this position with a state's offset; (0,4,-10) equals the Truck
        // state's offset.
        GameObject pivot = Go("Pivot", cam.gameObject, new Vector3(0, 4, -10));
        Shaker shaker = pivot.AddComponent<Shaker>();
        shaker.shakeDuration = 0.5f;
        shaker.shakeSpeed = 2;
        shaker.shakeAmount = 0.3f;
        // The camera hangs under the pivot, so the state offsets and the shake move it.
        Go("Main Camera", pivot).AddComponent<Camera>().tag = "MainCamera";
        cam.cameraTrans = pivot.transform;
        // ChangeState matches these ids exactly; an unknown id changes nothing.
        cam.states = new[]
        {
            new CameraState { id = "Normal", offset = new Vector3(0, 3, -8) },
            new CameraState { id = "Aiming", offset = new Vector3(1, 2, -4) },
            new CameraState { id = "Truck", offset = new Vector3(0, 4, -10) },
        };
        dialogs.cameras = new[] { cam.gameObject };

        // Cinematic: its own camera takes over while the game cameras are off.
        Cinematic cinematic = Add<Cinematic>("Cinematic", dialogs.cinematics);
        GameObject cinematicCamera = Go("CinematicCamera", dialogs.cinematics);
        // This camera carries the MainCamera tag too; the two tagged cameras don't need to be
        // active at once.
        cinematicCamera.AddComponent<Camera>().tag = "MainCamera";
        cinematic.cinamaticCameraAnimator = cinematicCamera.AddComponent<Animator>();
        cinematic.cameraFader = Add<Animator>("CameraFader", dialogs.cinematics);
        cinematic.points = Go("CinematicPoint", dialogs.cinematics).transform;
        cinematic.places = new[] { "Valley", "Outpost", "Fortress" };
        cinematic.camCivilianPoints = new Transform[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // One point per level, 20 up and 50 apart on z: (0,20,0), (0,20,50) and (0,20,100).
            cinematic.camCivilianPoints[i] = Go("CinematicPoint" + (i + 1), null, new Vector3(0, 20, 50 * i)).transform;
        }

        // The player needs the rig and the bullet built above, and Levels needs the player, so
        // this order must hold.
        Character player = Player(ui, cam, bullet);
        Levels(dialogs, sfx, player, bullet, blast, ui);
    }

    static Turret Turret(string name, GameObject parent, Vector3 position, GameObject bullet, float power)
    {
        Turret turret = Add<Turret>(name, parent, position);
        GameObject g = turret.gameObject;
        // Each turret chains GunBase > Gun > Barrel, with the FirePoint 1 unit in front of the
        // Gun.
        turret.gunBase = Go("GunBase", g).transform;
        turret.gun = Go("Gun", turret.gunBase.gameObject).transform;
        Go("Barrel", turret.gun.gameObject).AddComponent<MeshRenderer>();
        turret.firePoint = Go("FirePoint", turret.gun.gameObject, new Vector3(0, 0, 1)).transform;
        turret.firePoint.gameObject.AddComponent<LineRenderer>();
        // Shots spawn from the fire point itself.
        turret.spawnPoints = turret.firePoint;
        Add<ParticleSystem>("Muzzle", turret.firePoint.gameObject);
        turret.bullet = bullet;
        turret.gunPower = power;
        return turret;
    }

    static Character Player(GameObject ui, CameraManager cam, GameObject bullet)
    {
        // The root holds Character; the deer and robot forms are its children.
        GameObject root = Go("Player");
        Character character = root.AddComponent<Character>();

        GameObject deer = Go("Deer", root);
        deer.tag = Statics.player;
        DeerControllers controller = deer.AddComponent<DeerControllers>();
        controller.moveSpeed = 10;
        controller.rotateSpeed = 5;
        controller.camHolder = cam;
        controller.states = new DeerStates { onGround = true };
        deer.AddComponent<Rigidbody>();
        deer.AddComponent<Animator>();
        deer.AddComponent<Health>();
        Box(deer, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2));
        Add<SkinnedMeshRenderer>("Body", deer);
        // The rig follows the deer's CamPoint, 2 units above it.
        cam.target = Go("CamPoint", deer, new Vector3(0, 2, 0)).AddComponent<SetCamScript>().transform;
        // Written by name through Set; the two turrets sit 2 up and 1 forward, at x = -1 and x =
        // 1.
        Set(controller, "turret", Turret("TurretLeft", deer, new Vector3(-1, 2, 1), bullet, 25));
        Set(controller, "turret1", Turret("TurretRight", deer, new Vector3(1, 2, 1), bullet, 25));
        HorseAttacks attacks = deer.AddComponent<HorseAttacks>();
        // Front and back hooves sit 1.5 ahead of and behind the body's centre; the head sits 2.5
        // up.
        attacks.frontFootCollider = new[] { Hoof("FrontHoof", deer, new Vector3(0, 0.5f, 1.5f)) };
        attacks.backFootCollider = new[] { Hoof("BackHoof", deer, new Vector3(0, 0.5f, -1.5f)) };
        attacks.headCollider = Hoof("Head", deer, new Vector3(0, 2.5f, 1.5f));

        Weapons rifle = Add<Weapons>("Rifle", deer, new Vector3(0, 2, 1.5f));
        rifle.power = 20;
        rifle.gameObject.AddComponent<LineRenderer>();
        rifle.shootEffect = Add<ParticleSystem>("RifleFlash", rifle.gameObject);
        rifle.shootEffect.startSpeed = 100;

        // The player's own auto turret rides above the creature's back.
        AutoAimTurret auto = Add<AutoAimTurret>("AutoTurret", deer, new Vector3(0, 3.5f, -1.5f));
        Box(Go("AutoTurretBase", auto.gameObject), Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f)).gameObject.AddComponent<MeshRenderer>();
        Turret(auto.name + "Gun", auto.gameObject, default, bullet, 10);
        auto.deathEffect = Add<ParticleSystem>("AutoTurretDeath", auto.gameObject);

        // The robot form starts hidden, so the deer is the form in play at load.
        GameObject robot = Go("Robot", root, default, false);
        robot.tag = Statics.player;
        StatesManager states = robot.AddComponent<StatesManager>();
        robot.AddComponent<Rigidbody>().useGravity = false;
        Box(robot, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        Add<Animator>("RobotModel", robot).gameObject.AddComponent<AnimatorHook>();
        // Fills in the weapon that StatesManager already holds, whereas AISoldier below swaps in a
        // new Weapon.
        states.weaponManager.curWeapon.wHook = Weapon("RobotGun", robot);
        Go("CamPoint", robot, new Vector3(0, 2, 0)).AddComponent<SetCamScript>();
        // The input handler is a top-level object that points at the robot's states, so it stays
        // present whichever form is active.
        Add<InputHadler>("InputHandler").states = states;

        // The aircraft starts hidden, 30 units up, outside the Player root.
        GameObject aircraft = Go("AirCraft", null, new Vector3(0, 30, 0), false);
        AirCraft plane = aircraft.AddComponent<AirCraft>();
        plane.speed = 0.5f;
        plane.pitch = 1;
        plane.yaw = 20;
        plane.roll = 2;
        aircraft.tag = Statics.player;
        aircraft.AddComponent<AudioSource>();
        aircraft.AddComponent<Rigidbody>().useGravity = false;
        aircraft.AddComponent<Health>();
        Box(aircraft, Vector3.zero, new Vector3(4, 1, 4));

        // Index 0 must stay the deer: Levels finds the body through controllers[0].
        character.controllers = new[] { deer, robot };
        // The UI pairs with the forms by index: CreatureUI is shown and RobotUI hidden, as with
        // the deer and the robot.
        character.UITypes = new[] { Go("CreatureUI", ui), Go("RobotUI", ui, default, false) };
        character.CarTransformation = Go("CarTransformation", null, default, false);
        character.carAimator = character.CarTransformation.AddComponent<Animator>();
        character.UniconTransformation = Go("UnicornTransformation", null, default, false);
        character.uniconAimator = character.UniconTransformation.AddComponent<Animator>();
        character.crossHiar = Go("Crosshair", ui).transform;
        character.map = Add<bl_MiniMap>("MiniMap");
        character.healthSlider = Add<Slider>("HealthBar", ui);
        character.Cam = cam;
        return character;
    }

    static GameObject Hoof(string name, GameObject deer, Vector3 position)
    {
        // Each hoof is a disabled trigger tagged Weapon that deals 50.
        GameObject hoof = Go(name, deer, position);
        hoof.tag = "Weapon";
        BoxCollider box = Box(hoof, Vector3.zero, new Vector3(1, 1, 1));
        box.isTrigger = true;
        box.enabled = false;
        hoof.AddComponent<HorseSelfAttacks>().damageValue = 50;
        return hoof;
    }

    static WeaponHook Weapon(string name, GameObject holder)
    {
        // The gun sits 0.6 right, 1.5 up and 0.8 forward of its holder; the laser point is a child
        // at its origin.
        WeaponHook hook = Add<WeaponHook>(name, holder, new Vector3(0.6f, 1.5f, 0.8f));
        hook.laserPoint = Go(name + "Laser", hook.gameObject).transform;
        Add<MeshRenderer>("GunMesh", hook.gameObject);
        return hook;
    }

    static void Levels(Game_Dialogues dialogs, SFX_Objects sfx, Character player, GameObject bullet, ParticleSystem blast, GameObject ui)
    {
        var levels = new List<Level_Data>();
        // Each level root starts hidden; Level adds a SpawnPoint at its origin.
        GameObject level = Go("Level1", null, default, false);
        Tower("Tower", level, new Vector3(0, 0, 30));
        PatrolSoldier(level, new Vector3(-20, 0, 50));
        // Arguments run: untimed, 2 objectives, time 0, instruction, 100 coins; the tower and the
        // patrol soldier are the two enemies marked isObjective.
        levels.Add(Level(level, false, 2, 0, "Destroy the tower and the patrol soldier.", 100));

        level = Go("Level2", null, default, false);
        AISoldier(level, new Vector3(1, 0, 15));
        EnemyTurret(level, new Vector3(30, 0, 0), bullet);
        Truck(level, new Vector3(0, 0, -10));
        // Level 2 is timed at 90 with 1 objective and pays 150.
        levels.Add(Level(level, true, 1, 90, "Take out the soldier before time runs out.", 150));

        level = Go("Level3", null, default, false);
        Tower("FortressTower", level, new Vector3(0, 0, 30));
        levels.Add(Level(level, true, 1, 60, "Destroy the fortress tower.", 200));

        LevelManager manager = Add<LevelManager>("LevelManager");
        manager.Levels = levels.ToArray();
        manager.Game_Elements = dialogs;
        manager.SFX_Elements = sfx;
        manager.PlayerMain = player.gameObject;
        // Depends on the deer being controllers[0] and on its renderer child being named Body; if
        // either changes, Find gives null and this line fails.
        manager.horseBody = player.controllers[0].transform.Find("Body").gameObject;
        // Three materials, one per mount in the shop.
        manager.horseMaterials = new[] { Asset<Material>("Mount1"), Asset<Material>("Mount2"), Asset<Material>("Mount3") };
        manager.tutorial = Go("Tutorial", ui, default, false);
        // The reward text lives in the LevelComplete panel.
        manager.coinsText = Add<Text>("RewardCoins", dialogs.LevelComplete);
        manager.flyingSound = Asset<AudioClip>("Flying");
        manager.groundMoveSound = Asset<AudioClip>("Gallop");
        manager.rt = Asset<RenderTexture>("MiniMapTexture");
    }

    static Level_Data Level(GameObject level, bool timed, int objectives, float time, string instruction, int coins)
    {
        return new Level_Data
        {
            isTimeBased = timed,
            SpawnPoint = Go("SpawnPoint", level).transform,
            LevelObject = level,
            Objective = objectives,
            LevelTime = time,
            Instruction = instruction,
            rewardedCoins = coins,
        };
    }

    static void Tower(string name, GameObject level, Vector3 position)
    {
        GameObject g = Enemy(name, level, position, 100);
        Tower tower = g.AddComponent<Tower>();
        // A 3 × 8 × 3 box raised 4, so it spans from the ground up to y = 8.
        Box(g, new Vector3(0, 4, 0), new Vector3(3, 8, 3));
        tower.toweModel = Go(name + "Model", g);
        tower.deathEffectt = Add<ParticleSystem>(name + "Explosion", g);
        tower.deathSound = Asset<AudioClip>("TowerCollapse");
        tower.isObjective = true;
    }

    static void PatrolSoldier(GameObject level, Vector3 position)
    {
        GameObject g = Enemy("PatrolSoldier", level, position, 100);
        Patrol patrol = g.AddComponent<Patrol>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<GunScript>();
        Box(g, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        patrol.bips = Go("PatrolSoldierBody", g);
        patrol.deathEffectt = Add<ParticleSystem>("PatrolSoldierDeath", g);
        // The waypoints sit under the level, not the soldier, so they stay fixed as it moves; the
        // second is 20 ahead on z.
        patrol.points = new[] { Go("Waypoint1", level, position).transform, Go("Waypoint2", level, position + new Vector3(0, 0, 20)).transform };
        // Chasing starts within 25, is given up beyond 40, and attacks happen within 10.
        patrol.StartChaseDistance = 25;
        patrol.LoseDistance = 40;
        patrol.AttackRange = 10;
        patrol.enemytype = Patrol.EnemyType.Range;
        patrol.isObjective = true;
    }

    static void AISoldier(GameObject level, Vector3 position)
    {
        GameObject g = Enemy("AISoldier", level, position, 100);
        EnemyAIController soldier = g.AddComponent<EnemyAIController>();
        StatesManager states = g.AddComponent<StatesManager>();
        g.AddComponent<Rigidbody>().isKinematic = true;
        Box(g, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        GameObject model = Go("AISoldierModel", g);
        model.AddComponent<Animator>();
        model.AddComponent<AnimatorHook>();
        soldier.deathEffectt = Add<ParticleSystem>("AISoldierDeath", model);
        // A new Weapon firing every 0.5 for 2 damage replaces the default one.
        states.weaponManager.curWeapon = new Weapon { wHook = Weapon("AISoldierGun", g), fireRate = 0.5f, damage = 2 };
        soldier.states = states;
        soldier.attackRange = 20;
        soldier.stoppingDistance = 5;
        soldier.value = 1;
    }

    static void EnemyTurret(GameObject level, Vector3 position, GameObject bullet)
    {
        // The turret has half the health of the other enemies.
        GameObject g = Enemy("EnemyTurret", level, position, 50);
        AITurretHandler handler = g.AddComponent<AITurretHandler>();
        GameObject bottom = Go("EnemyTurretBase", g);
        bottom.layer = 9;
        Box(bottom, new Vector3(0, 1, 0), new Vector3(2, 2, 2));
        bottom.AddComponent<MeshRenderer>();
        // The gun sits at y = 2.5, just above the base box's top at 2: centre 1 plus half of size
        // 2.
        Turret(g.name + "Gun", g, new Vector3(0, 2.5f, 0), bullet, 10);
        handler.rootObject = g;
        handler.rotateToTarget = true;
    }

    static void Truck(GameObject level, Vector3 position)
    {
        GameObject g = Enemy("MonsterTruck", level, position, 100);
        MonsterTruckAI truck = g.AddComponent<MonsterTruckAI>();
        // Gravity is off for the truck, unlike the soldiers, whose bodies are kinematic instead.
        g.AddComponent<Rigidbody>().useGravity = false;
        g.AddComponent<RCC_CarControllerV3>();
        g.AddComponent<RCC_AICarController>();
        Box(g, new Vector3(0, 1.5f, 0), new Vector3(3, 3, 5));
        truck.deathEffectt = Add<ParticleSystem>("MonsterTruckExplosion", g);
        truck.deathSound = Asset<AudioClip>("TruckExplosion");
        truck.power = 500;
        truck.radius = 10;
        truck.damage = 20;
    }
}
