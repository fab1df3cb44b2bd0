/*
 * Builds in code each scene that the game loads by name. Register maps each scene name to a
 * builder method, and each builder creates objects, components, the field links between them and
 * button listeners. Shared helpers make scene objects (Obj), asset objects kept outside the scene
 * (Asset), labels, images and buttons whose clicks are stored as persistent listeners naming a
 * target and a method. MainMenu and GamePlay make a new popup prefab and services object on each
 * load, while GameControllerOnce makes the game controller only when none exists. GamePlay
 * assembles the player, three robot prefabs through Robot and ten levels for LevelManager, and
 * PlayScene lays out the race.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes that the scripts load by name, assembled in code with just the objects and links the
/// scripts look up or are handed, and buttons wired to the handlers they offer, as a scene file
/// wires them. Prefabs are asset objects outside the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are the only ones Program accepts as the first scene, with "Startup" as the
    /// default, and they are the names the scripts load.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Startup", Startup);
        Engine.RegisterScene("MainMenuScene", MainMenu);
        Engine.RegisterScene("GamePlay", GamePlay);
        Engine.RegisterScene("MissionSelection", MissionSelection);
        Engine.RegisterScene("PlayScene", PlayScene);
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, bool active = true, Vector3 position = default(Vector3))
    {
        // The parent is set with worldPositionStays false and the position is local, so a child
        // placed at (0, 1, 0) sits one unit above its parent wherever the parent is.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        // An inactive object also makes its children inactive in the hierarchy, so Commands.Find
        // and Show skip everything under a hidden panel.
        go.SetActive(active);
        return go;
    }

    static GameObject Asset(string name)
    {
        GameObject go = new GameObject(name);
        // MakeAsset takes the object out of the scene, so prefabs such as the robots and the popup
        // are not live objects until they are instantiated.
        Engine.MakeAsset(go);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent, float fill = 1f)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        // fill defaults to a full image. Bars that start empty, such as the loading bars and the
        // reload fill, pass 0.
        image.fillAmount = fill;
        return image;
    }

    /// <summary>A button whose click calls the named method on the target, as a scene wires it.</summary>
    static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object argument = null, bool active = true)
    {
        Button b = Obj(name, parent, active).AddComponent<Button>();
        // A null target gives a button with no listener of its own, which Switch then wires. An
        // argument, when given, is passed to the method on each click.
        if (target != null) b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    /// <summary>Makes a button show some objects and hide others, for moves between panels that no script makes.</summary>
    static void Switch(Button b, GameObject[] show, GameObject[] hide)
    {
        // Hides are added before shows, so they run first on a click. An object that appears in
        // both lists therefore ends up shown.
        foreach (GameObject go in hide) b.onClick.AddPersistentListener(go, "SetActive", false);
        foreach (GameObject go in show) b.onClick.AddPersistentListener(go, "SetActive", true);
    }

    static Camera MainCamera(Vector3 position)
    {
        GameObject cam = Obj("Main Camera", null, true, position);
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    /// <summary>The popup prefab that menus, shops and services instantiate.</summary>
    static GameObject PopUpPrefab()
    {
        GameObject prefab = Asset("PopUp");
        PopUp popUp = prefab.AddComponent<PopUp>();
        popUp.title = Label("Title", prefab);
        popUp.msg = Label("Message", prefab);
        // OK and Close are wired to the popup's own handlers, and the button-text label is a child
        // of OK.
        Button ok = Btn("OK", prefab, popUp, "PopUpAction");
        popUp.buttonText = Label("ButtonText", ok.gameObject);
        Btn("Close", prefab, popUp, "closePopUp");
        // The video button starts inactive.
        popUp.videobtn = Obj("VideoButton", prefab, false);
        return prefab;
    }

    /// <summary>The game controller with its sound controller, fading and score manager, kept across scenes; made once.</summary>
    static void GameControllerOnce()
    {
        // Because of this check, a second load of the menu or level keeps the existing controller
        // and its chosen mission and level, instead of resetting them to 1.
        if (UnityEngine.Object.FindObjectOfType<GameController>() != null) return;
        GameObject go = Obj("GameController");
        GameController controller = go.AddComponent<GameController>();
        // Mission and level start at 1, as on a first launch.
        controller.SelectedMission = 1;
        controller.SelectedLevel = 1;
        SoundController sound = go.AddComponent<SoundController>();
        // The first AudioSource becomes the music source and the second carries clicks and
        // effects, so looping music and one-shot sounds play on separate sources.
        sound.audioMusic = go.AddComponent<AudioSource>();
        sound.audioOthers = go.AddComponent<AudioSource>();
        sound.buttonClick = new AudioClip { name = "click" };
        sound.inGameMusic = new AudioClip { name = "in-game music" };
        // Fading gets a 1x1 texture and starts disabled.
        Fading fading = go.AddComponent<Fading>();
        fading.fadeOutTexture = new Texture2D(1, 1);
        fading.enabled = false;
        controller.soundController = sound;
        // The sound controller and the score manager share the controller's object and are reached
        // through its fields.
        controller.scoreManager = go.AddComponent<ScoreManager>();
    }

    /// <summary>The services object; a second copy in a later scene removes itself, as its Awake says.</summary>
    static void Services(GameObject popUp)
    {
        GameObject go = Obj("IntegrationManager");
        go.tag = "Admob";
        IntegrationManager services = go.AddComponent<IntegrationManager>();
        services.NeedPopup = true;
        services.hasServices = true;
        services.Settings = new[] { new IntegrationManager.myPlatform { AdmobBannerID = "banner-id", AdmobInterstetialID = "interstitial-id", AdmobRewardedVideoID = "rewarded-id" } };
        services.UnityAds_AndroidID = "1000000";
        services.UnityAds_zoneID = "rewardedVideo";
        services.HeyzappID = "heyzap-id";
        services.AnalyticsID = "UA-0000000-1";
        services.Description = "Fight the robots with me!";
        services.ShareTexture = new Texture2D(512, 512);
        // 86400 seconds is one day, the interval of the daily bonus that the text names.
        services.notificationmanager = new[] { new IntegrationManager.NotificationManager { Description = "Your daily bonus is waiting", Seconds = 86400 } };
        services.PopUpObj = popUp;
        // The profile picture and labels live on a canvas under the services object, so they go
        // wherever that object goes.
        GameObject canvas = Obj("ServicesCanvas", go);
        services.CanvasObj = canvas;
        services.PlayerIcon = Picture("PlayerIcon", canvas);
        services.PlayerName = Label("PlayerName", canvas);
        services.PlayerID = Label("PlayerID", canvas);
        services.PlayerScore = Label("PlayerScore", canvas);
        services.PlayerRegisteredID = Label("PlayerRegisteredID", canvas);
    }

    // ---- scenes ----

    static void Startup()
    {
        MainCamera(Vector3.zero);
        GameObject canvas = Obj("Canvas");
        // The loading bar image starts empty (fill 0) and reaches PlayServiceStartup through Bar.
        Obj("Startup").AddComponent<PlayServiceStartup>().Bar = Picture("LoadingBar", canvas, 0f);
    }

    static void MainMenu()
    {
        // The popup prefab comes first because Services stores it in PopUpObj and many menu
        // scripts below hold it.
        GameObject popUp = PopUpPrefab();
        GameControllerOnce();
        Services(popUp);
        Obj("DailySpinManager").AddComponent<DailySpinManager>();
        Camera cam = MainCamera(new Vector3(0, 1, -10));

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<StoreManager>();
        UIHandler ui = canvas.AddComponent<UIHandler>();

        // Only MainMenuPanel starts active. The other screens are inactive children of the canvas,
        // shown later by buttons and scripts.
        GameObject mainMenu = ui.mainMenuPanel = Obj("MainMenuPanel", canvas);
        GameObject missions = ui.missionSelectionPanel = Obj("MissionSelectionPanel", canvas, false);
        GameObject robots = ui.vehicleSelectionPanel = Obj("VehicleSelectionPanel", canvas, false);
        GameObject missiles = ui.missileScreenUI = Obj("MissileScreen", canvas, false);
        GameObject store = Obj("Store", canvas, false);
        GameObject moreGames = Obj("MoreGamesPanel", canvas, false);
        GameObject dailyBonus = Obj("DailyBonus", canvas, false);
        GameObject spin = Obj("DailySpin", canvas, false);

        // top bar
        TopBarUI top = Obj("TopBar", canvas).AddComponent<TopBarUI>();
        // The cash label is handed over as its GameObject, not as the Text.
        top.totalCash_txt = Label("TotalCash", top.gameObject).gameObject;
        top.LevelNo = Label("LevelNo", top.gameObject);
        top.LevelNoSlider = Obj("LevelSlider", top.gameObject).AddComponent<Slider>();
        // The level slider runs to 10, one step for each level that GamePlay builds.
        top.LevelNoSlider.maxValue = 10;
        top.storeUI = store;
        top.cam = cam.gameObject;
        top.popUp = popUp;
        top.MoreGamesPanel = moreGames;
        top.dailybonus = dailyBonus;
        Btn("StoreButton", top.gameObject, top, "StoreBtnPressed");
        Btn("MoreGames", top.gameObject, top, "MoreGames");
        Btn("RateUs", top.gameObject, top, "RateUs");
        Btn("WatchVideo", top.gameObject, top, "WatchVideo");
        Btn("DailyBonusButton", top.gameObject, top, "dailyBonus");
        // RemoveAds passes the product id "remove_ads" as the argument to PurchaseNonConsumable.
        Btn("RemoveAds", top.gameObject, top, "PurchaseNonConsumable", "remove_ads");

        // back buttons
        ui.backExitBtn = Obj("BackExit", canvas);
        // The back buttons start as bare objects. All except BackExit get a Button below, once the
        // handler of their screen exists. BackExit alone starts visible, because the main menu is
        // the first screen.
        ui.backMissionSelectionBtn = Obj("BackMissionSelection", canvas, false);
        ui.backSpin = Obj("BackSpin", canvas, false);
        ui.backVehicleScreenBtn = Obj("BackVehicleScreen", canvas, false);
        ui.backMissileScreenBtn = Obj("BackMissileScreen", canvas, false);
        // One BackInapp object is shared, so both UIHandler and the top bar refer to it.
        ui.backInapp = top.backBtn = Obj("BackInapp", canvas, false);
        ui.backMoreGame = Obj("BackMoreGame", canvas, false);

        // main menu and mission selection: moves that no script makes
        Switch(Btn("Play", mainMenu, null, null), new[] { missions, ui.backMissionSelectionBtn }, new[] { mainMenu, ui.backExitBtn });
        // Spin shows the spin screen and its back button and hides nothing, so the main menu stays
        // active beneath it. Play, just above, swaps the main menu for mission selection together
        // with their back buttons.
        Switch(Btn("Spin", mainMenu, null, null), new[] { spin, ui.backSpin }, new GameObject[0]);
        // Mission1 is the only mission button, and it replaces mission selection with robot
        // selection.
        Switch(Btn("Mission1", missions, null, null), new[] { robots, ui.backVehicleScreenBtn }, new[] { missions, ui.backMissionSelectionBtn });
        // This back button is wired by Switch to undo Play's swap, unlike the other back buttons,
        // which call a script's handler.
        Switch(ui.backMissionSelectionBtn.AddComponent<Button>(), new[] { mainMenu, ui.backExitBtn }, new[] { missions, ui.backMissionSelectionBtn });

        // robot selection
        VehicleSelection vehicles = robots.AddComponent<VehicleSelection>();
        vehicles.parent = canvas;
        vehicles.popUp = popUp;
        // Prices go by robot index. Robot 0 costs 0 and is the only robot that starts visible.
        vehicles.vehiclePrice_val = new[] { 0, 1500, 10000, 25000, 55000 };
        vehicles.vehicleList = new GameObject[5];
        vehicles.vehicleStatsList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The stats text rises by 20 per robot, e.g. i = 2 gives "Robot 3 power 60".
            vehicles.vehicleList[i] = Obj("Robot" + i, robots, i == 0);
            vehicles.vehicleStatsList[i] = Label("Stats" + i, robots, "Robot " + (i + 1) + " power " + (20 * (i + 1))).gameObject;
        }
        vehicles.price_txt = Label("Price", robots, "0").gameObject;
        vehicles.totalcoin_txt = Label("RobotCash", robots);
        vehicles.lockImg = Obj("Lock", robots, false);
        vehicles.BuyBtn = Btn("Buy", robots, vehicles, "VehiclePurchasedPressed").gameObject;
        vehicles.raceBtn = Btn("Race", robots, vehicles, "PlayBtnPressed").gameObject;
        Btn("LeftArrow", robots, vehicles, "LeftArrowPressed");
        Btn("RightArrow", robots, vehicles, "RightArrowPressed");
        // Leaving robot selection goes through VehicleSelection's own handler, not through Switch.
        ui.backVehicleScreenBtn.AddComponent<Button>().onClick.AddPersistentListener(vehicles, "BackBtnPressed");

        // missile shop
        MissileScreenUI shop = missiles.AddComponent<MissileScreenUI>();
        shop.popUp = popUp;
        shop.parent = canvas;
        // There are three entries, one for each of the MissilePack, MissilePack2 and MissilePack3
        // buttons below, in that order.
        shop.missilePackList = new[] { 2000, 5000, 9000 };
        // The loading screen is a child of the canvas, not of the missile screen, so hiding the
        // missile screen does not hide it.
        shop.loadingUI = Obj("Loading", canvas, false);
        shop.progressSlider = Obj("ProgressBar", shop.loadingUI).AddComponent<Scrollbar>();
        Btn("MissilePack1", missiles, shop, "MissilePack");
        Btn("MissilePack2", missiles, shop, "MissilePack2");
        Btn("MissilePack3", missiles, shop, "MissilePack3");
        Btn("MissilePlay", missiles, shop, "PlayBtn");
        ui.backMissileScreenBtn.AddComponent<Button>().onClick.AddPersistentListener(shop, "BackBtn");

        // store
        InAppScreenUI inApp = store.AddComponent<InAppScreenUI>();
        inApp.backBtn = ui.backInapp;
        inApp.cam = cam.gameObject;
        inApp.pricetxt = new[] { Label("Price1", store, "$0.99"), Label("Price2", store, "$1.99"), Label("Price3", store, "$4.99") };
        // Buy buttons pair with price labels by number; e.g. BuyPack1 passes "cp_1" to
        // PurchaseConsumable.
        for (int i = 1; i <= 3; i++) Btn("BuyPack" + i, store, inApp, "PurchaseConsumable", "cp_" + i);
        ui.backInapp.AddComponent<Button>().onClick.AddPersistentListener(inApp, "BackBtn");
        ui.backMoreGame.AddComponent<Button>().onClick.AddPersistentListener(top, "ExitMoreGamePanel");

        // daily bonus
        DailyBonusUiController bonus = dailyBonus.AddComponent<DailyBonusUiController>();
        // There are seven amounts for seven Day buttons. The buttons are added to RewardImages in
        // day order, so index 0 is Day1 and each button calls its own RewardCollected_DayN
        // handler.
        bonus.RewardAmount = new System.Collections.Generic.List<int> { 50, 100, 150, 200, 250, 300, 500 };
        for (int i = 1; i <= 7; i++)
        {
            Button day = Btn("Day" + i, dailyBonus, bonus, "RewardCollected_Day" + i);
            // Each day button carries a hidden Collected mark and an Amount label as children.
            Obj("Collected", day.gameObject, false);
            Label("Amount", day.gameObject);
            bonus.RewardImages.Add(day);
        }
        // The coins effect is an asset, so it appears only when it is instantiated.
        bonus.CoinsEffect = Asset("CoinsEffect");
        bonus.CoinSound = new AudioClip { name = "coins" };
        Btn("DailyBonusClose", dailyBonus, bonus, "ClosePress");
        // The check lives on an active object of its own, outside the DailyBonus panel, which
        // starts hidden.
        Obj("DailyBonusCheck", canvas).AddComponent<CheckDailyBonuns>().DailyBonus = dailyBonus;

        // daily spin
        DailySpinUIController spinUI = spin.AddComponent<DailySpinUIController>();
        DailyBonusController wheel = Obj("Wheel", spin).AddComponent<DailyBonusController>();
        // The eight percentages add up to 100: 25, plus five times 12.5, plus two times 6.25.
        float[] percents = { 25f, 12.5f, 12.5f, 12.5f, 6.25f, 12.5f, 6.25f, 12.5f };
        wheel.sectors = new BonusItem[8];
        // Sector i has ID i + 1 and sits at i × 45 degrees, so the eight sectors fill the circle.
        // Sector ID 5, for example, has angle 180, the angle at which DailyBonusController leaves
        // the wheel when it is drawn.
        for (int i = 0; i < 8; i++) wheel.sectors[i] = new BonusItem { ID = i + 1, ProbabilityPercent = percents[i], Angle = i * 45f };
        wheel.spinUI = spinUI;
        // The wheel and the spin screen point at each other: the wheel reports the drawn sector
        // through spinUI, and the screen holds the wheel as refBonus.
        spinUI.refBonus = wheel;
        spinUI.rewardPanel = Obj("RewardPanel", spin, false);
        spinUI.rewardText = Label("RewardText", spinUI.rewardPanel, "Congratulations");
        spinUI.rewardText2 = Label("RewardText2", spinUI.rewardPanel);
        Btn("RewardOK", spinUI.rewardPanel, spinUI, "rewardOK");
        spinUI.ClaimPanel = Obj("ClaimPanel", spin, false);
        Btn("ClaimOK", spinUI.ClaimPanel, spinUI, "ClaimPanelOff");
        spinUI.RemaingingSpins = Label("RemainingSpins", spin);
        spinUI.BuyPanel = Obj("BuyPanel", spin);
        spinUI.FreeSpinPanel = Obj("FreeSpinPanel", spin);
        // Both spin buttons call ButtonPressed and are told apart by the string argument, "Play"
        // or "buySpin".
        spinUI.playBtn = Btn("SpinPlay", spinUI.FreeSpinPanel, spinUI, "ButtonPressed", "Play");
        spinUI.buyspinBtn = Btn("BuySpin", spinUI.BuyPanel, spinUI, "ButtonPressed", "buySpin");
        spinUI.TimerPanel = Obj("TimerPanel", spin);
        spinUI.HR = Label("HR", spinUI.TimerPanel);
        spinUI.Min = Label("Min", spinUI.TimerPanel);
        spinUI.Sec = Label("Sec", spinUI.TimerPanel);
        spinUI.backSpin = ui.backSpin;
        spinUI.popUp = popUp;
        spinUI.popUpParent = canvas;
        ui.backSpin.AddComponent<Button>().onClick.AddPersistentListener(spinUI, "BackSpin");
    }

    // ---- the level ----

    /// <summary>A robot's body: its tag, a sphere collider about its middle and an animator.</summary>
    static GameObject Body(GameObject go, string tag)
    {
        // A sphere of radius 1 centred one unit up spans from the feet at 0 to a height of 2.
        go.tag = tag;
        SphereCollider body = go.AddComponent<SphereCollider>();
        body.center = new Vector3(0, 1, 0);
        body.radius = 1f;
        go.AddComponent<Animator>();
        return go;
    }

    static GameObject Robot(string name, Enemy_Type type, F3DFXType weapon, float damage, GameObject grenade, GameObject canvas, Transform camera)
    {
        // Each robot is an asset tagged Enemy, built once here and handed to the level spawners as
        // a prefab.
        GameObject robot = Body(Asset(name), "Enemy");
        robot.AddComponent<Enemy_Animation>();
        NavMeshAgent agent = robot.AddComponent<NavMeshAgent>();
        // The agent stops within one unit of its destination.
        agent.stoppingDistance = 1f;
        Enemy_AIController ai = robot.AddComponent<Enemy_AIController>();
        ai.enemy_Type = type;
        // Every robot kind gets the same attacking distance, 15.
        ai.AttackingDistance = 15f;
        ai.Pelvis = Obj("Pelvis", robot, true, new Vector3(0, 1, 0)).transform;
        Obj("Body", robot).AddComponent<MeshRenderer>();
        GameObject top = Obj("Top", robot, true, new Vector3(0, 1.5f, 0));
        top.AddComponent<Pivot>().Pelvis = ai.Pelvis;
        // The Top transform, 1.5 units up, serves as both Top and TopBodyOrientation, and the gun
        // and any launcher hang from it.
        ai.Top = ai.TopBodyOrientation = top.transform;

        GameObject gun = Obj("Gun", top);
        F3DFXController fx = gun.AddComponent<F3DFXController>();
        fx.Damage = damage;
        Enemy_WeaponController weapons = gun.AddComponent<Enemy_WeaponController>();
        weapons.FireType = weapon;
        weapons.FireRate = 0.3f;
        // The weapon controller and the AI share one fire transform and one F3DFXController, and
        // each holds a reference to the other.
        weapons.FireTransform = ai.FireTransform = gun.transform;
        weapons.ref_F3DFXController = ai.ref_F3DFXController = fx;
        weapons.ref_EnemyAIController = ai;
        ai.ref_WeaponController = weapons;
        // Only a robot given a grenade gets a launcher and MissileTransform; GamePlay passes one
        // only for the heavy robot.
        if (grenade != null)
        {
            WeaponLauncher launcher = Obj("Launcher", top).AddComponent<WeaponLauncher>();
            launcher.Missile = grenade;
            weapons.MissileTransform = launcher.transform;
            weapons.ref_WeaponLaunchers = new[] { launcher };
        }

        GameObject health = Obj("Health", robot, true, new Vector3(0, 2.5f, 0));
        // EnemyHealth sits on the robot's root, while its bar image is on the Health child 2.5
        // units up, above the collider's top at 2.
        EnemyHealth enemyHealth = robot.AddComponent<EnemyHealth>();
        enemyHealth.HealthBar = Picture("HealthBar", health);
        enemyHealth.DisableHealth = health;
        enemyHealth.ref_EnemyAIController = ai;
        enemyHealth.HitSound = new[] { new AudioClip { name = "hit" } };
        // The reload fill shares the Health object and starts empty and disabled.
        ai.FillCirle = Picture("ReloadFill", health, 0f);
        ai.FillCirle.enabled = false;
        BurnOutShader burn = robot.AddComponent<BurnOutShader>();
        burn.burnOutMat = new Material { name = "burn out" };
        burn.burnOuTime = 1f;
        enemyHealth.ref_burnOutTexutre = burn;

        // bars that face the camera, one of each kind
        if (type == Enemy_Type.Attacker)
        {
            // Attackers get a look-at bar on the Health object, plus a ModifiedHealthBar with its
            // own panel asset whose two groups start fully transparent. Defenders instead get a
            // FollowSlider that targets the camera.
            health.AddComponent<HealthBarLookAt>();
            GameObject panel = Asset("HealthPanel");
            GameObject healthGroup = Obj("HealthGroup", panel), loadingGroup = Obj("LoadingGroup", panel);
            healthGroup.AddComponent<CanvasGroup>().alpha = 0;
            loadingGroup.AddComponent<CanvasGroup>().alpha = 0;
            Picture("Fill", Obj("Frame", healthGroup));
            // The loading group's fill starts at 0, while the health fill starts full.
            Picture("Fill", loadingGroup, 0f);
            ModifiedHealthBar bar = robot.AddComponent<ModifiedHealthBar>();
            bar.healthPanel = panel;
            bar.canvas = canvas;
        }
        else health.AddComponent<FollowSlider>().target = camera;
        return robot;
    }

    static void GamePlay()
    {
        GameObject popUp = PopUpPrefab();
        GameControllerOnce();
        Services(popUp);
        Camera cam = MainCamera(new Vector3(0, 4f, -8f));
        GameObject canvas = Obj("Canvas");

        // the player
        GameObject player = Body(Obj("Player"), "Player");
        // The NavMeshAgent is added disabled, and LevelManager receives it as PlayerNavMesh.
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerCharacterController>();
        NavMeshAgent playerAgent = player.AddComponent<NavMeshAgent>();
        playerAgent.enabled = false;
        PlayerController controller = player.AddComponent<PlayerController>();
        GameObject upper = Obj("UpperBody", player, true, new Vector3(0, 1.5f, 0));
        GameObject gun = Obj("Gun", upper);
        F3DFXController fx = gun.AddComponent<F3DFXController>();
        // The player's gun has Damage 25, against 2, 0 and 0.2 on the attacker, heavy and idle
        // robot guns.
        fx.Damage = 25f;
        controller.missileLauncher = Obj("MissileLauncher", upper).AddComponent<WeaponLauncher>();
        // The child tagged "target" sits at body height, one unit up.
        GameObject target = Obj("Target", player, true, new Vector3(0, 1, 0));
        target.tag = "target";
        MouseLooking_TC looking = player.AddComponent<MouseLooking_TC>();
        // RotateUpperBody is the transform from which Commands.Show measures enemy distance,
        // bearing and pitch.
        looking.RotateUpperBody = upper.transform;
        looking.crosshairImage = new Texture2D(64, 64);
        Obj("Arrow", player, true, new Vector3(0, 3, 0)).AddComponent<ArrowTargetScript>();
        cam.gameObject.AddComponent<MouseAimCamera>().target = upper;
        // The map camera starts 30 units up and has the player as both Follower and Player.
        Camera_Follow follow = Obj("MapCamera", null, true, new Vector3(0, 30, 0)).AddComponent<Camera_Follow>();
        follow.Follower = follow.Player = player;

        // the robots
        GameObject grenade = Asset("Grenade");
        grenade.AddComponent<Rigidbody>();
        // Explosion is the grenade's only child, which the GetChild(0) calls below rely on; its
        // Detonator and DetonatorForce start disabled.
        grenade.AddComponent<Grenade>().explosionObj = Obj("Explosion", grenade);
        grenade.transform.GetChild(0).gameObject.AddComponent<Detonator>().enabled = false;
        grenade.transform.GetChild(0).gameObject.AddComponent<DetonatorForce>().enabled = false;
        // There are three robot kinds: the attacker fires Vulcan with no grenade, the heavy
        // defender fires missiles and carries the grenade, and the idle defender fires a plasma
        // beam. All three share the canvas and the camera.
        GameObject attacker = Robot("AttackerRobot", Enemy_Type.Attacker, F3DFXType.Vulcan, 2f, null, canvas, cam.transform);
        GameObject heavy = Robot("HeavyRobot", Enemy_Type.Defender, F3DFXType.Missle, 0f, grenade, canvas, cam.transform);
        GameObject idle = Robot("IdleRobot", Enemy_Type.Defender, F3DFXType.PlasmaBeam, 0.2f, null, canvas, cam.transform);

        // ten levels, each with its spawner and spawn points
        LevelManager levels = Obj("LevelManager").AddComponent<LevelManager>();
        levels.Player = player;
        levels.PlayerNavMesh = playerAgent;
        // These arrays run parallel by level index, one entry for each of the ten levels.
        levels.levels = new GameObject[10];
        levels.PlayerPos = new Transform[10];
        levels.ArrowLookAt = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            // Levels start inactive. Their start point, goal and spawn points are children, so
            // they show and hide with their level.
            GameObject level = Obj("Level" + (i + 1), null, false);
            levels.levels[i] = level;
            levels.PlayerPos[i] = Obj("PlayerStart", level).transform;
            levels.ArrowLookAt[i] = Obj("Goal", level, true, new Vector3(0, 0, 40)).transform;
            EnemySpawner spawner = level.AddComponent<EnemySpawner>();
            // Integer division adds one attacker per wave every three levels: levels 1 to 3 get 1,
            // levels 4 to 6 get 2, levels 7 to 9 get 3, and level 10 gets 4.
            int perWave = 1 + i / 3;
            spawner.TotalWaves = 2;
            spawner.TotalAttackerRobotInWave = new[] { perWave, perWave };
            spawner.TotalHeavyRobotInWave = new[] { 0, 1 };
            spawner.TotalIdleRobotInWave = new[] { 1, 1 };
            // The totals match the wave arrays: attackers are 2 × perWave, heavy robots 0 + 1 = 1
            // and idle robots 1 + 1 = 2. Level 10, for example, has 8 attackers, and these totals
            // are the counts that ScoreManager scores.
            spawner.TotalAtackerEnemies = 2 * perWave;
            spawner.TotalHeavyRobot = 1;
            spawner.TotalIdleRobot = 2;
            // perWave + 1 equals the size of the first wave, which holds perWave attackers, no
            // heavy robot and one idle robot. On level 1 this is 2.
            spawner.NextWaveAfterDeadCount = new[] { perWave + 1 };
            spawner.AttackerEnemyPrefab = new[] { attacker };
            spawner.HeavyRobotPrefab = new[] { heavy };
            spawner.IdleRobotPrefab = new[] { idle };
            // Each level has four attacker spawn points, two heavy and two idle, at the same local
            // positions in every level.
            spawner.Atacker_Instant_Pos = new[] { Obj("AttackerSpawn1", level, true, new Vector3(-10, 0, 30)), Obj("AttackerSpawn2", level, true, new Vector3(0, 0, 35)), Obj("AttackerSpawn3", level, true, new Vector3(10, 0, 30)), Obj("AttackerSpawn4", level, true, new Vector3(0, 0, 45)) };
            spawner.HeavyRobotInstanPos = new[] { Obj("HeavySpawn1", level, true, new Vector3(-25, 0, 45)), Obj("HeavySpawn2", level, true, new Vector3(25, 0, 45)) };
            spawner.idle_Instant_Pos = new[] { Obj("IdleSpawn1", level, true, new Vector3(-15, 0, 20)), Obj("IdleSpawn2", level, true, new Vector3(15, 0, 20)) };
        }

        // the level's screens
        UIManager ui = Obj("GameUI", canvas).AddComponent<UIManager>();
        ui.UIParent = canvas;
        InGameController inGame = Obj("InGameController").AddComponent<InGameController>();
        inGame.levelManger = levels;
        inGame.ref_UIManager = ui;
        inGame.ref_MouseLooking = looking;
        // Missiles per level go by index, from 3 on level 1 to 6 on level 10.
        // PlayerController.FireMissile spends these before the stored ones.
        inGame.levelMissile = new[] { 3, 3, 3, 4, 4, 4, 5, 5, 5, 6 };
        inGame.TotalEnemyText = Label("TotalEnemy", canvas);
        ui.Missile_Text = Label("MissileLeft", canvas);
        ui.missileCount_txt = Label("MissileCount", canvas);
        ui.TabButtonPanel = Obj("TapToStartPanel", canvas);
        Btn("TapToStart", ui.TabButtonPanel, ui, "TabToStart");
        // Fire calls the gun's F3DFXController directly, while Missile goes through
        // PlayerController.FireMissile and its missile count.
        Btn("Fire", canvas, fx, "Fire");
        Btn("Missile", canvas, controller, "FireMissile");
        Btn("Pause", canvas, ui, "PauseBtnPressed");
        // The aim area's pointer down and up events call MouseLooking_TC's image handlers.
        // Commands' "down AimArea" and "up AimArea" lines invoke them.
        EventTrigger aim = Obj("AimArea", canvas).AddComponent<EventTrigger>();
        aim.pointerDown.AddPersistentListener(looking, "On_ImagePointerDown");
        aim.pointerUp.AddPersistentListener(looking, "On_ImagePointerUP");

        // The missile panels and the cash panel start hidden, and each closes through its own
        // UIManager handler.
        ui.NotEnoughMissile = Obj("NotEnoughMissilePanel", canvas, false);
        ui.WatchVideoButton = Btn("MissileVideo", ui.NotEnoughMissile, ui, "ShowRewardedVideo").gameObject;
        Btn("MissileClose", ui.NotEnoughMissile, ui, "DisableMissilePanel");
        ui.MissileCongstPanel = Obj("MissileCongratsPanel", canvas, false);
        Btn("MissileCongratsOK", ui.MissileCongstPanel, ui, "DisableCongstPanel");
        ui.CashCongratsPanel = Obj("CashCongratsPanel", canvas, false);
        Btn("CashCongratsOK", ui.CashCongratsPanel, ui, "DisableCashCongrats");

        // GameOver is a hidden scene object, while LevelComplete and PausePanel are assets. So
        // UIManager's prefab fields hold both kinds.
        GameObject over = ui.GameOverUI_Prefab = Obj("GameOver", canvas, false);
        over.AddComponent<AudioSource>();
        GameOverUI gameOver = over.AddComponent<GameOverUI>();
        gameOver.ref_loading = Obj("GameOverLoading", over, false);
        Btn("GameOverHome", over, gameOver, "showLoadingScreen");
        Btn("GameOverReplay", over, gameOver, "Replay");
        Btn("FreeCash", over, gameOver, "FreeCashWatchVideo");
        Btn("FreeMissile", over, gameOver, "FreeMissileWatchVideo");

        // The level-complete screen is an asset with its own AudioSource, score and cash labels
        // and a hidden loading object.
        GameObject complete = ui.LevelComppleteUI_Prefab = Asset("LevelComplete");
        complete.AddComponent<AudioSource>();
        LevelCompleteUI completeUI = complete.AddComponent<LevelCompleteUI>();
        completeUI.totalScoreText = Label("TotalScore", complete);
        completeUI.totalCashText = Label("TotalCash", complete);
        completeUI.ref_loading = Obj("CompleteLoading", complete, false);
        Btn("NextLevel", complete, completeUI, "NextLevel");
        Btn("CompleteHome", complete, completeUI, "showLoadingScreen");

        // The pause panel's three buttons call PauseUI's Resume, Replay and Home.
        GameObject pause = ui.Pause_Prefab = Asset("PausePanel");
        PauseUI pauseUI = pause.AddComponent<PauseUI>();
        Btn("Resume", pause, pauseUI, "Resume");
        Btn("PauseReplay", pause, pauseUI, "Replay");
        Btn("PauseHome", pause, pauseUI, "Home");

        // scene helpers
        Obj("Ring", null, true, new Vector3(0, 0, 60)).AddComponent<MeshRenderer>().gameObject.AddComponent<CircleRings>();
        // The ring, radar, road, helicopter and target dummy are standalone scene objects, each
        // carrying one behaviour.
        Obj("Radar", null, true, new Vector3(5, 0, -5)).AddComponent<Rotaion>();
        GameObject road = Obj("Road", null, true, new Vector3(0, -0.5f, 0));
        // Tiling gets the road's own MeshRenderer as rend.
        road.AddComponent<Tiling>().rend = road.AddComponent<MeshRenderer>();
        Obj("Helicopter", null, true, new Vector3(0, 20, 50)).AddComponent<Heli>();
        GameObject dummy = Obj("TargetDummy", null, true, new Vector3(-40, 0, 0));
        dummy.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
        // The dummy's health slider starts full, at 100 of 100.
        Enemy_Health dummyHealth = dummy.AddComponent<Enemy_Health>();
        dummyHealth.HealthSlider = Obj("DummyHealth", dummy).AddComponent<Slider>();
        dummyHealth.HealthSlider.maxValue = 100;
        dummyHealth.HealthSlider.value = 100;
    }

    // ---- level selection and the race ----

    static void MissionSelection()
    {
        MainCamera(Vector3.zero);
        GameObject canvas = Obj("Canvas");
        LevelUIController levels = Obj("LevelSelection", canvas).AddComponent<LevelUIController>();
        levels.stagesArray = new GameObject[5];
        for (int i = 0; i < 5; i++)
            levels.stagesArray[i] = Obj("Lock", Btn("Stage" + (i + 1), canvas, levels, "Play").gameObject);
        levels.loadingPanel = Obj("LevelLoadingPanel", canvas, false);
        levels.StoreUI = Obj("Store", canvas, false);
        Btn("LevelBack", canvas, levels, "BackClicked");

        LoadingBar loading = Obj("LoadingBar", canvas).AddComponent<LoadingBar>();
        // The loading bar's scene to load is PlayScene.
        loading.SceneName = "PlayScene";
        loading.ProgressBarPanel = Obj("ProgressBarPanel", canvas, false);
        loading.loadingSlider = Picture("ProgressBar", loading.ProgressBarPanel, 0f);
        loading.ContinueBtn = Btn("Continue", canvas, loading, "ContinueBtnPressed").gameObject;
    }

    static GameObject RacePanel(string name)
    {
        GameObject panel = Asset(name);
        // The title is chosen by panel name, so only "FinishPanel" reads "Car destroyed".
        Label("Title", panel, name == "FinishPanel" ? "Car destroyed" : "Race over");
        return panel;
    }

    static void PlayScene()
    {
        MainCamera(new Vector3(0, 10, -10));
        // Both race panels are registered as resources under the names they are loaded by.
        Resources.Register("FinishPanel", RacePanel("FinishPanel"));
        Resources.Register("GameFinishPanel", RacePanel("GameFinishPanel"));
        // Const.NoOfOpponents is set before the race object and its cars are created.
        Const.NoOfOpponents = 2;
        GameObject menu = Obj("MenuUI");
        // The menu object carries the menuUI tag and parents every race label and button.
        menu.tag = "menuUI";

        calculatePosition race = Obj("Race").AddComponent<calculatePosition>();
        // The four checkpoints are the corners of a 100-unit square, in order around it.
        Vector3[] corners = { new Vector3(0, 0, 0), new Vector3(0, 0, 100), new Vector3(100, 0, 100), new Vector3(100, 0, 0) };
        race.cams = new GameObject[corners.Length];
        for (int i = 0; i < corners.Length; i++) race.cams[i] = Obj("Checkpoint" + i, null, true, corners[i]);
        race.playerCars = new[] { Obj("PlayerCar", null, true, new Vector3(0, 0, -5)) };
        race.totalAICars = new[] { Obj("Opponent1", null, true, new Vector3(-3, 0, -12)), Obj("Opponent2", null, true, new Vector3(3, 0, -8)), Obj("Opponent3", null, true, new Vector3(-3, 0, -2)) };
        race.positionLabel = Label("Position", menu);
        race.lapsLabel = Label("Laps", menu);
        race.wrongWay = Label("WrongWay", menu);
        race.gameOverHealthLabel = Label("Health", menu);
        race.wrongWayImg = Obj("WrongWayImage", menu, false);
        race.startGameButton = Obj("StartGame", menu);
        race.resetCar = Obj("ResetCar", menu);
        // The countdown objects are listed in display order: 3, 2, 1, Go.
        race.counterSprites = new[] { Obj("Count3", menu), Obj("Count2", menu), Obj("Count1", menu), Obj("Go", menu) };
    }
}
