// Builds the game's scene in code, as the engine would load it: the managers and the UI that they fill,
// the map with its tiles, gates and one enemy tank, and the prefabs that Resources loads. Art is blank
// placeholders. The example and the tests both start from it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public readonly GPManager Manager;
    public readonly ArmyManager Armies;
    public readonly PurchaseManager Shop;
    public readonly DayNightManager DayNight;
    public readonly CameraNoise Camera;
    public readonly Tutorials Tutorials;
    public readonly GameObject StrikeOnEnemies, StrikeOnPlayers, Flash;
    public readonly Transform PlayerContainer, EnemiesContainer;
    public readonly CreateSelected[] Tiles = new CreateSelected[3];
    public readonly Destroy_Gate PlayerGate, EnemyGate;
    public readonly VehiclesController Enemy;

    public Scene()
    {
        // Reset comes first because the engine state is static; without it a second Scene would
        // find the previous scene's objects, assets and clock.
        EngineHost.Reset();
        // Prefabs are built in the scene, where their components wake at once, and Register then
        // takes each one out of it; every Instantiate copy gets fresh components that wake again.
        var explosion = Make("Explosion").AddComponent<DestroyingTime>();
        EngineHost.Register("Effects/Explosion", explosion.gameObject);
        EngineHost.Register("Effects/TankDestroied", Make("TankDestroied").AddComponent<DestroyingTime>().gameObject);
        // The "Bullet" tag is what PlaneAttack's trigger checks to let bullets pass.
        var bullet = Make("Bullet", null, default, "Bullet");
        bullet.layer = Physics.IgnoreRaycastLayer;
        // Effect points at the explosion prefab, which is outside the bullet's tree, so
        // Instantiate leaves that reference pointing at the prefab and every bullet copy shares
        // it.
        bullet.AddComponent<Bullets>().Effect = explosion.transform;
        bullet.AddComponent<Rigidbody>();
        Collider(bullet, 0.2f, true);
        EngineHost.Register("Weapons/Bullet", bullet);
        EngineHost.Register("Army/Tank_1", Tank("Tank_1", 10));
        EngineHost.Register("Army/Cannon_1", Tank("Cannon_1", 0));
        EngineHost.Register("Army/Plane_1", Plane());

        var canvas = Make("Canvas").transform;
        PlayerContainer = Make("PlayerContainer").transform;
        EnemiesContainer = Make("EnemiesContainer").transform;
        Make("Directional Light");
        Camera = Make("Main Camera", null, new Vector3(10, 15, -10)).AddComponent<CameraNoise>();
        var planeTarget = Make("PlaneTarget");
        planeTarget.AddComponent<Renderer>();
        Make("StartApp").AddComponent<StartAppBackPlugin>();

        // Each manager's Awake runs inside AddComponent because its object is active, so each
        // static instance field is set as soon as its line runs; Start_Battle later reads
        // DayNightManager.instance.
        Manager = Make("GPManager").AddComponent<GPManager>();
        Manager.PlaneTarget = planeTarget.transform;
        Manager.LevelCompletedWindow = Window("LevelCompletedWindow");
        Manager.LevelLostWindow = Window("LevelLostWindow");
        // The gates stand at x = -10 and x = 30, are tagged Player and Enemy, and share the
        // explosion prefab as their effect.
        PlayerGate = Gate("Player_Gate", "Player", new Vector3(-10, 0, 0), explosion.transform);
        EnemyGate = Gate("Enemy_Gate", "Enemy", new Vector3(30, 0, 0), explosion.transform);
        Manager.Gates = new[] { PlayerGate, EnemyGate };

        Armies = Make("ArmyManager").AddComponent<ArmyManager>();
        // The start counts are 3, 2 and 1. Each count Text first shows that number, and
        // ArmyManager later rewrites it as Count minus InField.
        Armies.Armies = new[] { Army("Tank_1", 3, canvas), Army("Cannon_1", 2, canvas), Army("Plane_1", 1, canvas) };
        Shop = Make("PurchaseManager").AddComponent<PurchaseManager>();
        Shop.PurchaseManagerWindow = Window("PurchaseWindow");
        Shop.currentLevel = Text("Text_Level", Shop.PurchaseManagerWindow.transform);
        Shop.currentCoins = Text("Text_Coins", Shop.PurchaseManagerWindow.transform);
        // Level strings must parse as integers, because GPManager.Active_Army_Button runs
        // int.Parse on them; Tank_1 is sold from level 1 and Plane_1 from level 2.
        Shop.Purchase = new[] { Item(Armies.Armies[0], "1"), Item(Armies.Armies[2], "2") };

        DayNight = Make("DayNightManager").AddComponent<DayNightManager>();
        DayNight.Ground = new Material();
        DayNight.Wall = new Material();
        DayNight.Mountain1 = new Material();
        DayNight.Mountain2 = new Material();
        DayNight.Buildings = new Material();
        DayNight.GroundTexture = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        DayNight.Levels = new[]
        {
            new DayNightManager.level { Sun = new Vector3(50, 30, 0), GroundColor = new Color(1, 1, 1) },
            new DayNightManager.level { Sun = new Vector3(10, 200, 0), GroundColor = new Color(0.2f, 0.2f, 0.4f) },
        };

        Tutorials = Make("Tutorials").AddComponent<Tutorials>();
        Tutorials.ImagePrev = Make("ImagePrev", canvas).AddComponent<RawImage>();
        Tutorials.IndexPage = Text("IndexPage", canvas);
        Tutorials.Images = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };

        // Flash is made inactive before its Image and Flash_Luancher are added, so their Awake
        // waits until something calls SetActive(true).
        Flash = Make("Flash", canvas);
        Flash.SetActive(false);
        Flash.AddComponent<Image>();
        Flash.AddComponent<Flash_Luancher>();
        // Each strike object starts inactive and carries a clip of 44100 samples at 44100 Hz,
        // which AudioClip.Create turns into a length of 1 second.
        var enemyStrike = Strike("Destroy_All_enemy").AddComponent<Destroy_All_enemy>();
        enemyStrike.EnemiesContainer = EnemiesContainer;
        enemyStrike.FlashLigh = Flash;
        StrikeOnEnemies = enemyStrike.gameObject;
        var playerStrike = Strike("Destroy_All_Player").AddComponent<Destroy_All_Player>();
        playerStrike.PlaersContainer = PlayerContainer;
        playerStrike.FlashLigh = Flash;
        StrikeOnPlayers = playerStrike.gameObject;

        // Three tiles stand at z = 0, 3 and 6; the example places units by sending a tile the
        // OnMouseDown message.
        for (int i = 0; i < Tiles.Length; i++)
        {
            Tiles[i] = Make("Tile_" + i, null, new Vector3(0, 0, 3 * i)).AddComponent<CreateSelected>();
            Tiles[i].PlayerContainer = PlayerContainer;
        }
        // Loading with typeof(Transform) returns the prefab's Transform, and Instantiate returns
        // the clone's matching Transform. Euler(0, -90, 0) turns forward (0, 0, 1) into (-1, 0,
        // 0), so the tank faces the player gate at x = -10.
        Enemy = Object.Instantiate(Resources.Load("Army/Tank_1", typeof(Transform)) as Transform, new Vector3(20, 0.75f, 0), Quaternion.Euler(new Vector3(0, -90, 0))).GetComponent<VehiclesController>();
        // The clone would otherwise be named "Tank_1(Clone)"; after renaming,
        // ArmyManager.DestroyedFighter, which strips "(Clone)" and matches army names, finds no
        // army for it.
        Enemy.name = "Enemy_Tank";
        Enemy.tag = "Enemy";
        // Setting parent keeps the world position, and EnemiesContainer sits at the origin, so the
        // tank stays at x = 20.
        Enemy.transform.parent = EnemiesContainer;
        Enemy.Weapon.damage = 2;
    }

    /// <summary>
    /// SetParent with false, followed by localPosition, puts the object at position relative to
    /// parent, or in world space when parent is null. The new object is active and in the scene, so
    /// components added to it later wake at once.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent, false);
        made.transform.localPosition = position;
        return made;
    }

    static void Collider(GameObject on, float radius, bool trigger)
    {
        var collider = on.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    static Text Text(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// An inactive root makes components added to it or to its children wait for SetActive(true) to
    /// wake.
    /// </summary>
    static GameObject Window(string name)
    {
        var window = Make(name);
        window.SetActive(false);
        return window;
    }

    static GameObject Strike(string name)
    {
        var strike = Window(name);
        strike.AddComponent<AudioSource>().clip = AudioClip.Create(name, 44100, 1, 44100, false);
        return strike;
    }

    /// <summary>
    /// This is a named object carrying ProgressBar with one empty child named ValueBar; ProgressBar
    /// wakes before that child exists.
    /// </summary>
    static void Bar(string name, Transform parent) => Make("ValueBar", Make(name, parent).AddComponent<ProgressBar>().transform);

    /// <summary>
    /// The bar is built before Destroy_Gate is added, so the gate's ProgressBar child already
    /// exists when Destroy_Gate wakes. The radius-8 sphere is a solid collider, not a trigger.
    /// </summary>
    static Destroy_Gate Gate(string name, string tag, Vector3 position, Transform effect)
    {
        var gate = Make(name, null, position, tag);
        Collider(gate, 8, false);
        Bar("ProgressBar", gate.transform);
        var destroyGate = gate.AddComponent<Destroy_Gate>();
        destroyGate.Effect = effect;
        return destroyGate;
    }

    /// <summary>
    /// weaponAix and both Rockets hang off the Turret child, and fringPointer sits 0.8 ahead of it.
    /// The controller is added after them, so they exist when it wakes.
    /// </summary>
    static GameObject Tank(string name, float enginePower)
    {
        var tank = Make(name);
        Collider(tank, 0.5f, false);
        tank.AddComponent<AudioSource>();
        Bar("ProgressBar_Army", tank.transform);
        var turret = Make("Turret", tank.transform);
        var controller = tank.AddComponent<VehiclesController>();
        controller.enginePower = enginePower;
        controller.Rockets = new List<Transform> { Make("Rocket", turret.transform).transform, Make("Rocket", turret.transform).transform };
        controller.Weapon = new VehiclesController.weapons
        {
            weaponName = "Bullet", FollowTarget = true, fringPointer = Make("Pointer", turret.transform, new Vector3(0, 0, 0.8f)).transform,
            weaponAix = turret.transform, firingRate = 0.5f, firingPower = 500, damage = 5,
        };
        return tank;
    }

    // The plane's "Attack" child is its attack zone, a trigger that reaches the ground about the plane.
    static GameObject Plane()
    {
        var plane = Make("Plane_1");
        Collider(plane, 0.5f, false);
        Bar("ProgressBar_Army", plane.transform);
        var model = Make("Model", plane.transform);
        var controller = plane.AddComponent<PlanesController>();
        controller.Model = model.transform;
        controller.Weapon = new PlanesController.weapons
        {
            weaponName = "Bullet", fringPointer = Make("Pointer", model.transform, new Vector3(0, -0.5f, 0.8f)).transform,
            firingRate = 0.5f, firingPower = 500, damage = 5,
        };
        // PlaneAttack's Awake reads its parent's PlanesController, so it is added after the
        // controller. In an Instantiate copy, Clone parents every child before Activate runs, so
        // the copy's Attack finds the copy's controller.
        var attack = Make("Attack", plane.transform);
        Collider(attack, 6, true);
        attack.AddComponent<PlaneAttack>();
        return plane;
    }

    static ArmyManager.Army Army(string name, int count, Transform canvas)
    {
        var countText = Text("Count_" + name, canvas);
        countText.text = count.ToString();
        return new ArmyManager.Army { Name = name, Count = count, CountText = countText };
    }

    /// <summary>
    /// This method is not static because it reads Shop.PurchaseManagerWindow, so it must run after
    /// that window is set. CurrentPurchaseCount is the army's own count Text, so the shop and the
    /// army counter share one Text.
    /// </summary>
    PurchaseManager.PurchaseItems Item(ArmyManager.Army army, string level)
    {
        var ui = Make("Item_" + army.Name, Shop.PurchaseManagerWindow.transform).transform;
        Make("ImageView", ui).AddComponent<RawImage>();
        var properties = Make("Panel_properties", ui).transform;
        foreach (var name in new[] { "Shield", "Engine", "Weapon", "Fire_Line", "Fire_Circle", "Firing_Rate", "Damage" }) Text(name, properties);
        var purchase = Make("Panel_purchase", ui).transform;
        foreach (var name in new[] { "Text_level", "Text_CurrentCount", "Text_Cost" }) Text(name, purchase);
        return new PurchaseManager.PurchaseItems
        {
            PurchaseUI = ui, Image = new Texture2D(1, 1), Shield = "10", Engine = "10", Weapon = "Rocket", FireLine = "6", FireCircle = "0",
            FiringRate = "0.5", Damage = "5", Level = level, CurrentPurchaseCount = army.CountText, PurchaseCoins = "100", ID = army.Name,
            PurchaseButton = Make("Button_" + army.Name, ui).AddComponent<Button>(),
        };
    }
}
