/*
 * Builds the whole playable scene in code and wires the game components to each other by assigning
 * fields, so each component starts with its references already set. Build runs in three phases.
 * Shared prefabs are made while the engine's asset mode is on. Each top-level object is then
 * created inactive through Root and filled with children and components. Finally the roots, and
 * after them the NGUI root, are switched on in a fixed order, so each component wakes with its
 * whole subtree and the earlier managers in place. Panels collects screen objects in creation
 * order for the host's show command, and the small builders at the end return the component they
 * add so that callers can keep wiring it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's one scene in code: the room with the toilet and its target, the player's
/// gun, the camera with its 3D HUD, the NGUI menus and the prefabs, with the designer values a
/// scene would hold. Art is blank: textures, materials, clips and sounds have names only.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer indices; fields that need masks turn them into bits with 1 &lt;&lt; layer. Layer 2 is
    /// Unity's built-in Ignore Raycast layer, used below for the trigger volumes so that default
    /// raycasts pass through them.
    /// </summary>
    public const int SceneLayer = 8, EnemyLayer = 9, DrinksLayer = 10, IgnoreRaycast = 2;

    // Screens that `show` lists when they are up, in this order.
    public static readonly List<GameObject> Panels = new List<GameObject>();

    /// <summary>
    /// Assigned early in Build and read by Prop for each power-up item, so they must be set before
    /// the play screen's props are built.
    /// </summary>
    static UIAtlas s_enableAtlas, s_disableAtlas;

    public static void Build(string serverUrl)
    {
        // Clearing first keeps a repeated Build from listing the screens of an earlier build next
        // to the new ones.
        Panels.Clear();

        // Prefabs and shared assets: kept out of the active scene.
        Engine.AssetMode = true;
        // Every object made from here until asset mode is switched off belongs to the prefab set.
        // The two atlases exist only so that Prop can give them to each power-up item.
        s_enableAtlas = Go("propEnableAtlas", null, Vector3.zero).AddComponent<UIAtlas>();
        s_disableAtlas = Go("propDisableAtlas", null, Vector3.zero).AddComponent<UIAtlas>();
        // Built before the scene because the spawner further down takes this prefab's Z3Actor as
        // the one entry of its enemy list.
        GameObject fly = FlyPrefab();
        // A splash puff where a fly is hit: it swells, fades and goes in half a second.
        GameObject spray = Go("spray", null, Vector3.zero);
        Rend(spray, "spray", true);
        // Only this puff sets its DeadEffect fields; the deadEffect prefab below keeps the
        // component's own values.
        DeadEffect puff = spray.AddComponent<DeadEffect>();
        puff.time = 0.5f;
        puff.moveUp = Vector3.zero;
        puff.scaleOffset = Vector3.one * 0.5f;
        puff.rightOffset = 0;
        GameObject deadEffect = Go("deadEffect", null, Vector3.zero);
        Rend(deadEffect, "deadEffect", true);
        deadEffect.AddComponent<DeadEffect>();
        GameObject fly2Commode = Go("fly2CommodeEffect", null, new Vector3(0, 0.5f, 0));
        Rend(fly2Commode, "warning", true);
        GameObject emote = Go("BiaoQing", null, Vector3.zero);
        Rend(emote, "emote", true);
        GameObject emoteOver = Go("BiaoQingGameOver", null, Vector3.zero);
        Rend(emoteOver, "emoteWin", true);
        GameObject burst = Go("sankai", null, Vector3.zero);
        Rend(burst, "burst", true);
        GameObject starKill = Go("starKill", null, Vector3.zero);
        Rend(starKill, "star", true);
        // The star prefab links to the same burst prefab that the spawner later gets as its
        // sankai, so both use one object.
        StarAllKill sak = starKill.AddComponent<StarAllKill>();
        sak.sankai = burst;
        sak.DestoryTime = 1;
        GameObject waterDrop = Go("waterDrop", null, Vector3.zero);
        Rend(waterDrop, "waterDrop", true);
        // Made under asset mode, so this is the per-hit prefab handed to HitsNum below, not a
        // label in the scene.
        AnimationText3d hitScoreText = Text3d("hitScoreText", null, Vector3.zero, "");
        hitScoreText.moveDis = Vector3.up;
        GameObject rankCell = RankCellPrefab();
        GameObject inviteCell = Go("InviteCell", null, Vector3.zero);
        inviteCell.AddComponent<UIWidget>();
        inviteCell.AddComponent<UIButton>();
        inviteCell.AddComponent<ShareItem>();
        // The invite cell is the prefab RankUI uses for its local list; only the function name is
        // set on its Nbutton here, and no handler.
        inviteCell.AddComponent<Nbutton>().onClickFunction = "OnShareItem";
        Label("InviteText", inviteCell.transform, 0, 0, "Invite friends");
        // Switched off before any live object is made, so every Root and Go call after this point
        // builds the running scene.
        Engine.AssetMode = false;

        // Camera root with the camera; the 3D HUD, the lens drops, the logo and the NGUI root hang
        // under the camera so that they stay in front of it.
        GameObject cameraRoot = Root("cameraRoot", new Vector3(0, 4, -13));
        // Setting forward turns the root to look along (0, -3, 16), 3 units down for every 16
        // ahead, about 10.6 degrees below level.
        cameraRoot.transform.forward = new Vector3(0, -3, 16);
        GameObject camObj = Go("Main Camera", cameraRoot.transform, Vector3.zero);
        // The tag lets Camera.main find this camera; the host's tap and show commands project
        // positions through it.
        camObj.tag = "MainCamera";
        camObj.AddComponent<Camera>();
        camObj.AddComponent<AudioListener>();
        Transform cam = camObj.transform;

        // Children of the camera keep their local z as a distance in front of the lens, so the HUD
        // pieces at z 1.5 to 2 follow every camera move.
        GameObject z3ui = Go("Z3UI", cam, Vector3.zero);
        GameObject drinksBar = Go("drinksBar", z3ui.transform, new Vector3(-1.2f, 0.75f, 1.6f));
        for (int i = 0; i < 5; i++)
        {
            // Five icons 0.12 apart at x = 0, 0.12, 0.24, 0.36 and 0.48, the same step that
            // ItemsBar3d gets as its offset.
            Rend(Go("drop" + i, drinksBar.transform, new Vector3(0.12f * i, 0, 0)), "drinkIcon", false);
        }
        drinksBar.AddComponent<ItemsBar3d>().offset = new Vector3(0.12f, 0, 0);
        AnimationText3d hitsText = Text3d("hitsNum", z3ui.transform, new Vector3(0.9f, 0.6f, 2), "");
        // HitsNum sits on the same object as the text it animates; its handler is set only once
        // zoo3 exists, further down.
        HitsNum hitsNum = hitsText.gameObject.AddComponent<HitsNum>();
        hitsNum.animText = hitsText;
        hitsNum.hitScoreTextPrefab = hitScoreText;
        Rend(Go("help", z3ui.transform, new Vector3(0, 0, 1.8f)), "helpHint", false);
        // The touch surface: a thin 2.9 by 1.2 solid box 0.3 below the view centre. Its Z3Input
        // supplies the dirScaleX and dirScaleY that the host's aim figures divide by.
        GameObject pad = Go("FirePad", z3ui.transform, new Vector3(0, -0.3f, 1.5f));
        Rend(pad, "firePad", false);
        Box(pad, new Vector3(2.9f, 1.2f, 0.02f), Vector3.zero, false);
        pad.AddComponent<Z3Input>();
        z3ui.AddComponent<Z3UI>();

        // The lens-drop area is marked by two corners at (-0.5, -0.3) and (0.5, 0.3), 0.7 in front
        // of the camera, plus an empty root child; CameraWater gets the waterDrop prefab to place.
        GameObject camWater = Go("CameraWater", cam, new Vector3(0, 0, 0.7f));
        Go("leftBottom", camWater.transform, new Vector3(-0.5f, -0.3f, 0));
        Go("rightTop", camWater.transform, new Vector3(0.5f, 0.3f, 0));
        Go("root", camWater.transform, Vector3.zero);
        camWater.AddComponent<CameraWater>().waterPrefab = waterDrop;

        GameObject logo = Go("Logo", cam, new Vector3(0, 0, 0.8f));
        Rend(logo, "logo", true);
        Box(logo, new Vector3(1.6f, 1f, 0.01f), Vector3.zero, false);
        logo.AddComponent<Logo>();
        // Added to Panels before any panel, so show names the logo first whenever it is active and
        // its renderer is on.
        Panels.Add(logo);

        // Managers.
        GameObject uiManagerObj = Root("UIManager", Vector3.zero);
        // The click sound exists twice: as this AudioSource's clip and as clickSound on the
        // manager, both 0.1 seconds long.
        Sound(uiManagerObj, "click", 0.1f, false);
        UIManager uiManager = uiManagerObj.AddComponent<UIManager>();
        uiManager.UICamera = camObj.GetComponent<Camera>();
        uiManager.clickSound = Clip("click", 0.1f);
        uiManager.updateSound = Clip("update", 0.6f);
        uiManagerObj.AddComponent<TouchInput>();

        GameObject netObj = Root("NetWorkController", Vector3.zero);
        // Plain concatenation: serverUrl needs a trailing slash, or ToiletWar runs into its last
        // path segment.
        netObj.AddComponent<NetWorkController>().URL = serverUrl + "ToiletWar/tw.go";

        // App and the round controller on one object; App's state messages reach Zoo3 there.
        GameObject appObj = Root("App", Vector3.zero);
        App app = appObj.AddComponent<App>();
        // The listener list starts empty and the time scale at 1; nothing else is set on App here.
        app.listeners = new List<GameObject>();
        app._timeScale = 1;
        // Zoo3 must sit on App's object for App's state messages to reach it. The buzz is a
        // looping child sound on the same object.
        Zoo3 zoo3 = appObj.AddComponent<Zoo3>();
        GameObject buzz = Go("houseflySound", appObj.transform, Vector3.zero);
        Sound(buzz, "housefly", 2, true);
        zoo3.houseflySound = buzz.transform;
        zoo3.maxHitTime = 0.15f;
        zoo3.maxHp = 100;
        zoo3.fenShi_hp = 30;
        zoo3.forceScale = 20;
        zoo3.tinyHpTime = 0.3f;
        zoo3.tinyHpColor = new Color(1, 0.2f, 0.2f, 1);
        zoo3.BiaoQingOffset = new Vector3(0, 0.8f, 0);
        // Bit masks from the layer indices: enemyLayer 1 << 9 = 512, drinksLayer 1 << 10 = 1024,
        // sceneLayer 256 | 1024 = 1280 (walls and cans), sceneLayer1 the enemy bit again.
        zoo3.enemyLayer = 1 << EnemyLayer;
        zoo3.drinksLayer = 1 << DrinksLayer;
        zoo3.sceneLayer = (1 << SceneLayer) | (1 << DrinksLayer);
        zoo3.sceneLayer1 = 1 << EnemyLayer;
        zoo3.sprayPrefab = spray;
        zoo3.deadEffectPrefab = deadEffect;
        zoo3.fly2CommodeEffect = fly2Commode;
        zoo3.BiaoQingPrefab = emote;
        zoo3.gameoverBiaoQingPrefab = emoteOver;
        zoo3.deadSound = Clip("flyDead", 0.5f);
        zoo3.fly2CommodeTipsSound = Clip("flyWarning", 1);
        // hitsNum was created before zoo3 existed, so its handler link can only be set now.
        hitsNum.onHandleObjct = zoo3;

        // The room: floor and walls the flies land on, the toilet with the target on it, the
        // volumes the flies must stay in, and two cans the spray can push.
        GameObject room = Root("Scene", Vector3.zero);
        // The floor is 1 thick at y -1.5, so its top is at y -1. The side walls' inner faces are
        // at x ±10.5 and the back wall's at z 12.5.
        Wall("floor", room, new Vector3(0, -1.5f, 3), new Vector3(40, 1, 40));
        Wall("backWall", room, new Vector3(0, 5, 13), new Vector3(40, 20, 1));
        Wall("leftWall", room, new Vector3(-11, 5, 3), new Vector3(1, 20, 40));
        Wall("rightWall", room, new Vector3(11, 5, 3), new Vector3(1, 20, 40));
        // The toilet stands at y -1, the floor top, and its box is lifted 0.6, so the 1.2 height
        // spans y -1 to 0.2.
        GameObject toilet = Go("Closestool", room.transform, new Vector3(0, -1, 3), SceneLayer);
        MeshRenderer toiletMesh = Rend(toilet, "closestool", false);
        Box(toilet, new Vector3(1.6f, 1.2f, 2), new Vector3(0, 0.6f, 0), false);
        Closestool closestool = toilet.AddComponent<Closestool>();
        closestool.m_Mesh = toiletMesh;
        closestool.Tex = new Texture[] { Tex("closestool0"), Tex("closestool1"), Tex("closestool2") };
        zoo3.closestool = closestool;
        // commodeScope is a trigger round the solid box on the same centre, larger in every axis
        // (2.2 x 1.3 x 2.6 against 1.6 x 1.2 x 2).
        Box(Go("commodeScope", toilet.transform, Vector3.zero, IgnoreRaycast), new Vector3(2.2f, 1.3f, 2.6f), new Vector3(0, 0.6f, 0), true);
        // The target is a trigger sphere of radius 0.7 at y 0.8, reaching from 0.1 to 1.5, which
        // overlaps the toilet top at 0.2.
        GameObject shit = Go("shit", room.transform, new Vector3(0, 0.8f, 3), IgnoreRaycast);
        Rend(shit, "shit", false);
        shit.AddComponent<SphereCollider>().radius = 0.7f;
        shit.GetComponent<SphereCollider>().isTrigger = true;
        zoo3.shit = shit.transform;
        // flyScope spans x -10 to 10, y -1 to 9 and z -6 to 12, inside the walls and above the
        // floor top. flyScope1 spans x -16 to 16, y -6 to 16 and z -11 to 18.
        zoo3.flyScope = Box(Go("flyScope", room.transform, new Vector3(0, 4, 3), IgnoreRaycast), new Vector3(20, 10, 18), Vector3.zero, true);
        zoo3.flyScope1 = Box(Go("flyScope1", room.transform, new Vector3(0, 5, 3.5f), IgnoreRaycast), new Vector3(32, 22, 29), Vector3.zero, true);
        for (int i = 0; i < 2; i++)
        {
            // Cans at x ±2.5, z 5 on the drinks layer that sceneLayer includes; with gravity off
            // they stay where they are placed until something pushes them.
            GameObject can = Go("drink" + i, room.transform, new Vector3(i == 0 ? -2.5f : 2.5f, -0.5f, 5), DrinksLayer);
            Rend(can, "drink", false);
            Box(can, new Vector3(0.4f, 1, 0.4f), Vector3.zero, false);
            can.AddComponent<Rigidbody>().useGravity = false;
        }

        // The player: the gun below the camera with its barrels, spray sound and water emitter.
        GameObject player = Root("Player", new Vector3(0, 2.5f, -12));
        // Copying the camera root's forward points the gun along the same downward line; the gun
        // starts 1.5 below and 1 ahead of the camera root.
        player.transform.forward = cameraRoot.transform.forward;
        GameObject shoot2 = Go("shoot2", player.transform, Vector3.zero);
        // shoot2 has two barrels 0.6 apart, and shoot3's three barrels share one point 0.3 up.
        // barrel0 and barrel1 repeat across both groups, so a lookup by name has to start from the
        // right parent.
        Go("barrel0", shoot2.transform, new Vector3(-0.3f, 0, 0));
        Go("barrel1", shoot2.transform, new Vector3(0.3f, 0, 0));
        GameObject shoot3 = Go("shoot3", player.transform, Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            Go("barrel" + i, shoot3.transform, new Vector3(0, 0.3f, 0));
        }
        Sound(Go("bulletSound", player.transform, Vector3.zero), "spray", 1, true);
        GameObject water = Go("water", player.transform, new Vector3(0, 0, 0.5f));
        Sound(Go("hitSound", water.transform, Vector3.zero), "splash", 0.3f, false);
        ParticleEmitter emitter = water.AddComponent<ParticleEmitter>();
        emitter.minEnergy = 1.5f;
        emitter.maxEnergy = 2;
        emitter.rndVelocity = new Vector3(0.3f, 0.3f, 0.3f);
        // Rend makes a new material per renderer, so waterMat belongs to the water emitter alone;
        // GameUI gets this material and both textures to swap the spray texture.
        Material waterMat = Rend(water, "water", false).sharedMaterial;
        Texture fireTex = Tex("water");
        waterMat.mainTexture = fireTex;
        Bullet1 bullet = water.AddComponent<Bullet1>();
        // hitSound was made under water above and is found again by name, so its name and parent
        // must stay as built.
        bullet.sound = water.transform.Find("hitSound").GetComponent<AudioSource>();
        MyActor1 myActor = player.AddComponent<MyActor1>();
        // Assigned as one whole value, so every Attribute field not listed keeps its default.
        myActor._attribute = new MyActor.Attribute
        {
            water = 100, interval = 0.03f, hurt = 20, velocity = 17.5f, consumeWater = 2,
            interval1 = 0.5f, hurt1 = 15, velocity1 = 15, consumeWater1 = 0.5f,
            shootCount = 1, randomShootDir = 0.025f, randomStartRange = 0.1f,
        };
        myActor.bullet = bullet;

        // Spawning: flies start on a ring above the room and come down towards endPos0..endPos1.
        GameObject creatorObj = Root("EnemyCreator", Vector3.zero);
        // Spawn markers under the spawner: start point p0 at world (9, 8, 3), and end points at
        // (-3, 2, 3) and (3, 5, 3), both inside flyScope.
        GameObject startPosRoot = Go("startPosRoot", creatorObj.transform, new Vector3(0, 8, 3));
        Go("p0", startPosRoot.transform, new Vector3(9, 0, 0));
        Go("endPos0", creatorObj.transform, new Vector3(-3, 2, 3));
        Go("endPos1", creatorObj.transform, new Vector3(3, 5, 3));
        Go("enemyRoot", creatorObj.transform, Vector3.zero);
        EnemyCreator creator = creatorObj.AddComponent<EnemyCreator>();
        creator.attribute = new EnemyCreator.Attribute { maxNum = 8, addNum = 2 };
        creator.spawnTime = 3;
        creator.sankai = burst;
        creator.enemyPrefab = new Z3Actor[] { fly.GetComponent<Z3Actor>() };
        // Five rows, each given to Level as (timeLevel, HP, vel, fly2CommodeTime). From timeLevel
        // 0 to 240, HP rises from 40 to 120, vel from 3 to 7, and fly2CommodeTime falls from 12 to
        // 5.
        creator.enemyAttributes = new EnemyCreator.EnemyAttribute[]
        {
            Level(0, 40, 3, 12), Level(30, 60, 4, 10), Level(60, 80, 5, 8), Level(120, 100, 6, 6), Level(240, 120, 7, 5),
        };

        GameObject sdkObj = Root("OtherSDK", Vector3.zero);
        OtherSDK sdk = sdkObj.AddComponent<OtherSDK>();

        // The menus (NGUI), under the camera at one NGUI pixel per screen pixel; GameUI sits on
        // their root, above the panels.
        GameObject uiRoot = Go("UI Root", cam, new Vector3(0, 0, 1));
        // At distance 1 with a 60-degree vertical field of view (Unity's default for a new
        // Camera), half the view height is tan 30° ≈ 0.577 units. A scale of 0.577 / 240 ≈ 0.0024
        // makes 240 NGUI units reach from the centre to the top edge.
        uiRoot.transform.localScale = Vector3.one * (Mathf.Tan(30 * Mathf.Deg2Rad) / 240);
        Transform ur = uiRoot.transform;
        // The UI root stays inactive while its panels are built and is switched on last, so GameUI
        // and the panel components wake after all the other roots.
        uiRoot.SetActive(false);
        GameUI ui = uiRoot.AddComponent<GameUI>();
        ui.m_fireMaterial = waterMat;
        ui.m_fireTex = fireTex;
        ui.m_fireDoubleTex = Tex("waterDouble");
        ui.m_starProp = starKill;
        ui.m_DoublePropTime = 10;

        // Start screen.
        GameObject start = Panel("StartPanel", ur, true);
        Transform st = start.transform;
        Button("Start", st, 0, 60, ui, "OnStart");
        Nbutton help = Button("Help", st, 0, -20, ui, "OnHelp");
        Button("Shop", st, -160, -100, ui, "onShop");
        Button("Leaderboard", st, 160, -100, ui, "OnLeaderboard");
        Button("Share", st, -300, -200, ui, "OnShareItem");
        // Built with no handler, then pointed at a ShareItem on its own object.
        Nbutton invite = Button("Invite", st, -180, -200, null, "OnShareItem");
        invite.onHandleObjct = invite.gameObject.AddComponent<ShareItem>();
        Button("SMS", st, -60, -200, ui, "OnShareSMSItem");
        Nbutton videoAd = Button("VideoAd", st, 60, -200, ui, "OnShowADItem");
        ADItem adItem = videoAd.gameObject.AddComponent<ADItem>();
        adItem.mTexture = videoAd.GetComponent<UITexture>();
        adItem.mButton = videoAd.GetComponent<UIButton>();
        // ADItem gets the button's texture, UIButton and caption from the VideoAd button itself.
        adItem.m_Child = Label("VideoAdText", videoAd.transform, 0, -30, "+30 coins").gameObject;
        Button("Rate", st, 180, -200, ui, "onWebEvaluate");
        Button("FanPage", st, 300, -200, ui, "OnURLItem");
        // The name field is a TextField over a 300 by 60 box, capped at 16 characters; Enter sends
        // OnNameEnter to GameUI, and the UI manager holds it as its hotField.
        GameObject nameField = Go("NameField", st, new Vector3(-250, 190, 0));
        Box(nameField, new Vector3(300, 60, 1), Vector3.zero, false);
        GameObject nameText = Go("NameText", nameField.transform, Vector3.zero);
        nameText.AddComponent<TextMesh>();
        Rend(nameText, "text", false);
        TextField field = nameField.AddComponent<TextField>();
        field.onHandleObjct = ui;
        field.onEnterKeyFunction = "OnNameEnter";
        field.maxCharNum = 16;
        uiManager.hotField = field;

        // Play screen: run time, pause, the two power-ups, and the first-run tutorial.
        GameObject game = Panel("GamePanel", ur, false);
        Transform gt = game.transform;
        // TimeLabel is the label GameUI stores as scoreLabel.
        ui.scoreLabel = Label("TimeLabel", gt, 0, 210);
        Button("Pause", gt, 350, 210, ui, "OnPause");
        ui.m_StarPropItem = Prop("Star", gt, -350, -180, ui, "OnProp_Star");
        ui.m_DoublePropItem = Prop("Double", gt, -230, -180, ui, "OnProp_Double");
        // The tutorial on the play screen holds the start screen's Help button.
        game.AddComponent<NewPlayerHelp>().mNbutton = help;

        GameObject pause = Panel("PausePanel", ur, false);
        Transform pt = pause.transform;
        Label("PauseTitle", pt, 0, 120, "Paused");
        Button("Resume", pt, 0, 40, ui, "OnResume");
        Button("Restart", pt, 0, -40, ui, "OnRestart");
        Button("Menu", pt, 0, -120, ui, "OnGotoMenu");

        GameObject helpPanel = Panel("HelpPanel", ur, false);
        ui.HelpTextures = new Texture[] { Tex("help0"), Tex("help1"), Tex("help2") };
        Nbutton helpNext = Button("HelpNext", helpPanel.transform, 0, 0, ui, "OnClickHelp");
        ui.m_HelpTexture = helpNext.GetComponent<UITexture>();
        // The help button's texture starts at the first of the three help images.
        ui.m_HelpTexture.mainTexture = ui.HelpTextures[0];

        // Result screen.
        GameObject over = Panel("GameOverPanel", ur, false);
        Transform ot = over.transform;
        Label("GameOverTitle", ot, 0, 200, "Game Over");
        // Result labels are stacked 40 units apart, from y 140 down to -20.
        ui.m_gameover_MyScore = Label("Time", ot, 0, 140);
        ui.m_gameover_HighScore = Label("BestTime", ot, 0, 100);
        ui.m_gameover_MoneyLabel = Label("CoinsEarned", ot, 0, 60);
        ui.m_gameover_MyMoney = Label("Coins", ot, 0, 20);
        ui.m_gameover_GlobalLabel = Label("GlobalRank", ot, 0, -20);
        ui.m_gameover_LoginFBObj = Button("OverFBLogin", ot, 0, -20, ui, "OnFaceBookLogin").gameObject;
        // Restart and Menu also exist on the pause screen (Menu also on the shop and rank
        // screens). The host's click takes the first active object with the name, so the screen
        // that is up decides which one is pressed.
        Button("Restart", ot, -120, -120, ui, "OnRestart");
        Button("Menu", ot, 0, -120, ui, "OnGotoMenu");
        Button("OverShare", ot, 120, -120, ui, "OnShareItem");

        GameObject born = Panel("RevivePanel", ur, false);
        Label("ReviveText", born.transform, 0, 100, "Watch a video to go on?");
        Button("ReviveAd", born.transform, -100, 0, ui, "OnShowADBornItem");
        Button("CloseRevive", born.transform, 100, 0, ui, "CloseADGameOver");

        GameObject loading = Panel("LoadingPanel", ur, false);
        // The loading screen holds just a spinner with LoadingZhuan.
        Go("Spinner", loading.transform, Vector3.zero).AddComponent<LoadingZhuan>();

        // Overlay on most screens: sound switches and the online count.
        GameObject mainMenu = Panel("MainMenuPanel", ur, true);
        Transform mt = mainMenu.transform;
        GameObject musicBg = Go("MusicBg", mt, new Vector3(300, 200, 0));
        musicBg.AddComponent<UIButton>();
        musicBg.AddComponent<UITexture>().mainTexture = Tex("slideBg");
        NSlideButton slide = musicBg.AddComponent<NSlideButton>();
        slide.onHandleObjct = ui;
        slide.onClickFunction = "OnAudioEnable";
        // Knob starts at the On marker's x of 20; Off sits at -20.
        slide.slideButton = Go("Knob", musicBg.transform, new Vector3(20, 0, 0));
        slide.slideButton.AddComponent<UITexture>().mainTexture = Tex("slideKnob");
        slide.selectTransform = Go("On", musicBg.transform, new Vector3(20, 0, 0)).transform;
        slide.unselectTransform = Go("Off", musicBg.transform, new Vector3(-20, 0, 0)).transform;
        GameObject sound = Go("Sound", mt, new Vector3(360, 140, 0));
        sound.AddComponent<UIButton>();
        NChangeButton change = sound.AddComponent<NChangeButton>();
        change.m_Texture = sound.AddComponent<UITexture>();
        change.m_ChangeEnable = Tex("soundOn");
        change.m_ChangeDisable = Tex("soundOff");
        // The sound button starts with its on texture shown.
        change.m_Texture.mainTexture = change.m_ChangeEnable;
        change.onHandleObjct = ui;
        change.onClickFunction = "OnMusicEnable";
        Label("Online", mt, -250, 210).gameObject.AddComponent<TopPeople>();

        // ShopPanel hands back both the ShopUI and its panel; the SDK object gets the ShopUI.
        ShopUI shop = ShopPanel(ur, ui, out GameObject shopPanel);
        sdk.m_ShopUI = shop;
        GameObject rankPanel = RankPanel(ur, ui, rankCell, inviteCell);

        // Toast.
        GameObject dialogObj = Go("Dialog", ur, Vector3.zero);
        // The dialog is made with Go, so it is active from the start, and it is added to Panels
        // directly.
        DialogUI dialog = dialogObj.AddComponent<DialogUI>();
        dialog.m_root = dialogObj;
        dialog.m_TipTittle = UTex("TipTitle", dialogObj.transform, 0, 60, "tipTitle");
        dialog.m_conTittle = UTex("ConfirmTitle", dialogObj.transform, 0, 60, "confirmTitle");
        dialog.m_showLabel = Label("Message", dialogObj.transform, 0, 0);
        dialog.m_showLabel2 = Label("Message2", dialogObj.transform, 0, 10, "Level Max");
        dialog.m_showLabel3 = Label("Message3", dialogObj.transform, 0, -30, "Fully upgraded");
        dialog.m_showTex = UTex("Icon", dialogObj.transform, 0, -80, "maxIcon");
        // Message2 and Message3 carry preset text; only Message starts empty.
        Panels.Add(dialogObj);

        // Screenshot share menu.
        GameObject snsObj = Go("SNSShare", ur, Vector3.zero);
        SNSShare sns = snsObj.AddComponent<SNSShare>();
        sns.sns = Go("SNSMenu", snsObj.transform, Vector3.zero);
        // The inner SNSMenu is listed, not the SNSShare holder.
        Panels.Add(sns.sns);
        string[] snsButtons = { "Sina", "QQ", "RenRen", "CloseSNS" };
        for (int i = 0; i < snsButtons.Length; i++)
        {
            // Four buttons at x -180, -60, 60 and 180; each sends its own name as the function to
            // SNSShare.
            Button(snsButtons[i], sns.sns.transform, -180 + 120 * i, -200, sns, snsButtons[i]);
        }
        GameObject photo = Go("Photo", sns.sns.transform, new Vector3(0, 40, 0));
        Rend(photo, "photo", false);
        sns.photoMaterial = photo;
        // Placed on the result screen but handled by SNSShare.
        Button("Screenshot", ot, 240, -120, sns, "TakePhoto");

        // GameUI gets a reference to each screen it switches.
        ui.startPanelObj = start;
        ui.gamePanelObj = game;
        ui.pausePanelObj = pause;
        ui.helpPanelObj = helpPanel;
        ui.gameoverPanelObj = over;
        ui.rankPanelObj = rankPanel;
        ui.shopPanelObj = shopPanel;
        ui.mainmenuPanelObj = mainMenu;
        ui.bornPanelObj = born;
        ui.loadingPanelObj = loading;

        // Everything wakes in this order: the camera first (Camera.main), then the managers, App
        // (which loads the data files), the player, the spawner, the menus (GameUI, on their root,
        // first).
        foreach (GameObject root in new[] { cameraRoot, uiManagerObj, netObj, appObj, room, player, creatorObj, sdkObj })
        {
            // Each root wakes with its whole subtree in this order. The UI root is a child of the
            // camera but was switched off itself, so it stays asleep until the next line.
            root.SetActive(true);
        }
        uiRoot.SetActive(true);
    }

    // The fly: the root is its main rigidbody (kinematic while it flies, tweened around); head,
    // wings and legs are parts that a strong enough hit tears off.
    static GameObject FlyPrefab()
    {
        // Called while asset mode is on, so the fly and its parts form a prefab that the spawner
        // copies.
        GameObject fly = Go("fly", null, Vector3.zero, EnemyLayer);
        MeshRenderer body = Rend(fly, "flyBody", false);
        body.sharedMaterial.mainTexture = Tex("flyBody");
        fly.AddComponent<Rigidbody>().isKinematic = true;
        fly.AddComponent<SphereCollider>().radius = 0.5f;
        Sound(fly, "flyDead", 0.5f, false);
        Animation anim = fly.AddComponent<Animation>();
        // Four clips, named as the fly's code plays them: two loops (0.5 and 1 second) and two
        // one-shots of 1 second.
        anim.AddClip(new AnimationClip { length = 0.5f, wrapMode = WrapMode.Loop }, "fei");
        anim.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.Once }, "fei_qingqu");
        anim.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.Once }, "zhan_qingqu");
        anim.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.Loop }, "shang_pa");
        Z3Actor actor = fly.AddComponent<Z3Actor>();
        actor._animation = anim;
        // Head, wings and legs are children with their own box and kinematic rigidbody on the
        // enemy layer. Only the head and wing renderers are kept on the actor.
        actor.m_HeadMesh = Part("head", fly, new Vector3(0, 0.15f, 0.5f), new Vector3(0.4f, 0.4f, 0.4f));
        actor.m_FlyMesh_1 = Part("wing1", fly, new Vector3(-0.45f, 0.3f, 0), new Vector3(0.6f, 0.05f, 0.35f));
        actor.m_FlyMesh_2 = Part("wing2", fly, new Vector3(0.45f, 0.3f, 0), new Vector3(0.6f, 0.05f, 0.35f));
        Part("leg1", fly, new Vector3(-0.2f, -0.4f, 0.15f), new Vector3(0.08f, 0.3f, 0.08f));
        Part("leg2", fly, new Vector3(0.2f, -0.4f, 0.15f), new Vector3(0.08f, 0.3f, 0.08f));
        actor.m_headTex = Tex("flyHead");
        actor.m_headhhTex = Tex("flyHeadLaugh");
        actor.m_HeadMesh.sharedMaterial.mainTexture = actor.m_headTex;
        // RigidbodyActor is told that the root body is the main one, not the parts' bodies.
        fly.AddComponent<RigidbodyActor>().mainRigidBody = fly.GetComponent<Rigidbody>();
        return fly;
    }

    static MeshRenderer Part(string name, GameObject fly, Vector3 pos, Vector3 size)
    {
        // Each part uses the enemy layer, so zoo3's enemyLayer mask (512) covers it as well as the
        // fly's body.
        GameObject part = Go(name, fly.transform, pos, EnemyLayer);
        Box(part, size, Vector3.zero, false);
        part.AddComponent<Rigidbody>().isKinematic = true;
        return Rend(part, name, false);
    }

    static GameObject RankCellPrefab()
    {
        GameObject cell = Go("RankCell", null, Vector3.zero);
        UIWidget w = cell.AddComponent<UIWidget>();
        // 600 by 60, the same size as the hidden CellSize widget that RankUI holds.
        w.width = 600;
        w.height = 60;
        Transform ct = cell.transform;
        RankItem item = cell.AddComponent<RankItem>();
        item.m_BgTex = UTex("Bg", ct, 0, 0, "rankBg");
        item.m_headTex = UTex("Head", ct, -250, 0, "head");
        item.m_RankNumLabel = Label("Rank", ct, -180, 0);
        item.m_NameLabel = Label("Name", ct, 0, 0);
        item.m_ScoreLabel = Label("Score", ct, 200, 0);
        item.m_mineSelectObj = UTex("Mine", ct, 0, 0, "rankMine").gameObject;
        item.m_guanObj = UTex("Crown", ct, -280, 20, "crown").gameObject;
        item.m_tex1st = Tex("rankBg1st");
        item.m_texotherst = Tex("rankBg");
        return cell;
    }

    static ShopUI ShopPanel(Transform ur, GameUI ui, out GameObject panel)
    {
        panel = Panel("ShopPanel", ur, false);
        Transform sp = panel.transform;
        // PropPanel starts active and GoldPanel inactive, matching the first tab, which starts
        // selected.
        GameObject props = Panel("PropPanel", sp, true);
        GameObject gold = Panel("GoldPanel", sp, false);
        ShopUI shop = panel.AddComponent<ShopUI>();
        shop.m_propPanelObj = props;
        shop.m_goldPanelObj = gold;
        shop.m_MineMoneyLabel = Label("ShopCoins", sp, 250, 210);
        // The shop's tabs pass false for the login flag; the rank tabs pass true.
        Tabs(sp, "PropTab", "ShopByProp", "CoinTab", "ShopByGold", shop, false);
        // Five price slots: indexes 0 to 2 for the three upgrades in the loop, 3 and 4 for the two
        // toilet skins.
        shop.m_MoneyLabels = new UILabel[5];
        shop.m_MoneyObjs = new GameObject[5];
        shop.m_BtnObjs = new GameObject[3];
        shop.m_animaions = new UpdateAnimation[3];
        string[] kinds = { "Attack", "Double", "Star" };
        UILabel[] levels = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            // The upgrades sit at x -200, 0 and 200 and send UpdateAttack, UpdateDouble and
            // UpdateStar to the shop.
            Nbutton b = Button("Upgrade" + kinds[i], props.transform, -200 + 200 * i, 40, shop, "Update" + kinds[i]);
            levels[i] = Label(kinds[i] + "Level", props.transform, -200 + 200 * i, 100);
            shop.m_BtnObjs[i] = b.gameObject;
            Price(shop, i, kinds[i], props.transform, -200 + 200 * i, -20);
            GameObject animObj = Go(kinds[i] + "Anim", props.transform, new Vector3(-200 + 200 * i, 100, 0));
            UISprite sprite = animObj.AddComponent<UISprite>();
            sprite.height = 40;
            UpdateAnimation ua = animObj.AddComponent<UpdateAnimation>();
            ua.m_LabelObj = Label(kinds[i] + "Plus", props.transform, -200 + 200 * i, 120, "+1").gameObject;
            shop.m_animaions[i] = ua;
        }
        shop.m_PropAttackLabel = levels[0];
        shop.m_PropDoubleLabel = levels[1];
        shop.m_PropStarLabel = levels[2];
        shop.m_Tex = Tex("skinOff");
        shop.m_Tex2 = Tex("skinOn");
        shop.m_Closestool_Btn_Tex = Button("Skin1", props.transform, -100, -120, shop, "BuyClosestool_1").GetComponent<UITexture>();
        shop.m_Closestool_Btn2_Tex = Button("Skin2", props.transform, 100, -120, shop, "BuyClosestool_2").GetComponent<UITexture>();
        Price(shop, 3, "Skin1", props.transform, -100, -180);
        Price(shop, 4, "Skin2", props.transform, 100, -180);
        for (int i = 1; i <= 4; i++)
        {
            // Four coin buttons at x -180, -60, 60 and 180 that send BuyMoney_1 to BuyMoney_4.
            Button("Coins" + i, gold.transform, -300 + 120 * i, 0, shop, "BuyMoney_" + i);
        }
        Button("Menu", sp, -350, 210, ui, "OnGotoMenu");
        return shop;
    }

    static void Price(ShopUI shop, int i, string name, Transform parent, float x, float y)
    {
        // A coin icon at (x, y) with its cost label 30 units to the right, stored at slot i of
        // both arrays.
        GameObject obj = Go(name + "Price", parent, new Vector3(x, y, 0));
        obj.AddComponent<UITexture>().mainTexture = Tex("coin");
        shop.m_MoneyObjs[i] = obj;
        shop.m_MoneyLabels[i] = Label(name + "Cost", obj.transform, 30, 0);
    }

    static GameObject RankPanel(Transform ur, GameUI ui, GameObject rankCell, GameObject inviteCell)
    {
        GameObject panel = Panel("RankPanel", ur, false);
        Transform rp = panel.transform;
        RankUI rank = panel.AddComponent<RankUI>();
        Tabs(rp, "GlobalTab", "RankByGlobal", "FriendsTab", "RankByLocal", rank, true);
        rank.m_MineScoreLabel = Label("MyBest", rp, 0, 170);
        // An inactive widget that only carries the cell size for RankUI.
        GameObject cellSize = Go("CellSize", rp, Vector3.zero);
        cellSize.SetActive(false);
        rank.m_CellWidget = cellSize.AddComponent<UIWidget>();
        rank.m_CellWidget.width = 600;
        rank.m_CellWidget.height = 60;
        rank.m_CellObj = rankCell;
        rank.m_CellAddLocalObj = inviteCell;
        rank.m_GlobalGrid = Go("GlobalList", rp, new Vector3(0, 120, 0)).AddComponent<UIGrid>();
        rank.m_ScrollBar = Go("GlobalScrollBar", rp, new Vector3(330, 0, 0)).AddComponent<UIScrollBar>();
        rank.m_LocalGrid = Go("FriendsList", rp, new Vector3(0, 120, 0)).AddComponent<UIGrid>();
        UIScrollBar localBar = Go("FriendsScrollBar", rp, new Vector3(330, 0, 0)).AddComponent<UIScrollBar>();
        // Each list is paired with its scroll bar. The friends pair starts inactive, so only the
        // global list shows at first, matching the first tab.
        rank.m_GlobalScroolObjs = new GameObject[] { rank.m_GlobalGrid.gameObject, rank.m_ScrollBar.gameObject };
        rank.m_LocalScroolObjs = new GameObject[] { rank.m_LocalGrid.gameObject, localBar.gameObject };
        localBar.gameObject.SetActive(false);
        rank.m_LocalGrid.gameObject.SetActive(false);
        // FBLogin and the MyRankRow of rank and time share the spot at y -200.
        rank.m_FBLoginObj = Button("FBLogin", rp, 0, -200, ui, "OnFaceBookLogin").gameObject;
        rank.m_RankLabelObj = Go("MyRankRow", rp, new Vector3(0, -200, 0));
        rank.m_RankLabel = Label("MyRank", rank.m_RankLabelObj.transform, -100, 0);
        rank.m_ScoreLabel = Label("MyTime", rank.m_RankLabelObj.transform, 100, 0);
        Button("Menu", rp, -350, 210, ui, "OnGotoMenu");
        return panel;
    }

    // Two NSelectButton tabs that deselect each other; the first starts selected.
    static void Tabs(Transform parent, string a, string fa, string b, string fb, MonoBehaviour handler, bool bLogin)
    {
        NSelectButton ta = Tab(a, parent, -120, handler, fa);
        NSelectButton tb = Tab(b, parent, 120, handler, fb);
        // Only the second tab is set to unselected; the first keeps NSelectButton's own value.
        // Each tab holds the other as its opposite.
        tb._isSelect = false;
        tb.bFaceBookLogin = bLogin;
        ta.m_OSelectBtn = tb;
        tb.m_OSelectBtn = ta;
    }

    static NSelectButton Tab(string name, Transform parent, float x, MonoBehaviour handler, string fn)
    {
        // Tabs sit at y 240, 120 units left or right of centre. Every caption is named Tittle and
        // shows the tab name without "Tab" (PropTab shows Prop).
        GameObject go = Go(name, parent, new Vector3(x, 240, 0));
        go.AddComponent<UIButton>();
        NSelectButton t = go.AddComponent<NSelectButton>();
        t.m_Texture = go.AddComponent<UITexture>();
        t.m_Texture.height = 60;
        t.m_ChangeEnable = Tex("tabOn");
        t.m_ChangeDisable = Tex("tabOff");
        t.onHandleObjct = handler;
        t.onClickFunction = fn;
        Label("Tittle", go.transform, 0, 0, name.Replace("Tab", ""));
        return t;
    }

    static PropItem Prop(string name, Transform parent, float x, float y, GameUI ui, string fn)
    {
        // A power-up is a normal button plus a PropItem holding the button, its sprite, a Mask
        // child sprite and both shared atlases.
        Nbutton b = Button(name, parent, x, y, ui, fn);
        PropItem p = b.gameObject.AddComponent<PropItem>();
        p.m_Button = b.GetComponent<UIButton>();
        p.m_PropSprite = b.gameObject.AddComponent<UISprite>();
        p.m_PropMengSprite = Go(name + "Mask", b.transform, Vector3.zero).AddComponent<UISprite>();
        p.m_EnableAtlas = s_enableAtlas;
        p.m_DisableAtlas = s_disableAtlas;
        return p;
    }

    static EnemyCreator.EnemyAttribute Level(float time, int hp, float vel, float fly2CommodeTime)
    {
        return new EnemyCreator.EnemyAttribute { timeLevel = time, HP = hp, vel = vel, fly2CommodeTime = fly2CommodeTime };
    }

    // ---- small builders ----

    static GameObject Go(string name, Transform parent, Vector3 localPos, int layer = 0)
    {
        // The local position, rotation and scale are set after parenting; the parent setter keeps
        // world placement, so these lines make localPos relative to the parent.
        GameObject go = new GameObject(name);
        go.layer = layer;
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = localPos;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    // A root object that stays inactive while it is built, so nothing wakes before its children exist.
    static GameObject Root(string name, Vector3 pos)
    {
        // Go gives active objects, so Root switches it off straight away.
        GameObject go = Go(name, null, pos);
        go.SetActive(false);
        return go;
    }

    static GameObject Panel(string name, Transform parent, bool active)
    {
        GameObject go = Go(name, parent, Vector3.zero);
        go.SetActive(active);
        // Each Panel call appends, so the order of the calls is the order that show lists.
        Panels.Add(go);
        return go;
    }

    static void Wall(string name, GameObject room, Vector3 pos, Vector3 size)
    {
        // Walls are solid boxes on the scene layer with a material named after the wall.
        GameObject go = Go(name, room.transform, pos, SceneLayer);
        Rend(go, name, false);
        Box(go, size, Vector3.zero, false);
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = size;
        b.center = center;
        b.isTrigger = trigger;
        return b;
    }

    static MeshRenderer Rend(GameObject go, string material, bool tint)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // Each call makes a new material: tinted effects get the alpha-blended particle shader
        // with a half-grey, half-alpha tint, and everything else gets Diffuse.
        r.sharedMaterial = new Material(Shader.Find(tint ? "Mobile/Particles/Alpha Blended" : "Diffuse")) { name = material };
        if (tint)
        {
            r.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        }
        return r;
    }

    static Texture Tex(string name)
    {
        // A blank 2 by 2 texture that carries only its name.
        return new Texture2D(2, 2) { name = name };
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    static AudioSource Sound(GameObject go, string clip, float length, bool loop)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // Each source gets its own new clip, not the one that Clip returns elsewhere for the same
        // name.
        a.clip = Clip(clip, length);
        a.loop = loop;
        return a;
    }

    // A 3D text (TextMesh with its renderer) that AnimationText3d animates, with a shadow child.
    static AnimationText3d Text3d(string name, Transform parent, Vector3 pos, string text)
    {
        GameObject go = Go(name, parent, pos);
        // The shadow child sits 0.02 right and down and 0.01 further back. It is named shadow,
        // which the host's show skips.
        GameObject shadow = Go("shadow", go.transform, new Vector3(0.02f, -0.02f, 0.01f));
        shadow.AddComponent<TextMesh>().text = text;
        Rend(shadow, "textShadow", false);
        TextMesh tm = go.AddComponent<TextMesh>();
        tm.text = text;
        Rend(go, "text", false);
        AnimationText3d a = go.AddComponent<AnimationText3d>();
        a.textMesh = tm;
        a.shadow = shadow.GetComponent<TextMesh>();
        return a;
    }

    static UILabel Label(string name, Transform parent, float x, float y, string text = "")
    {
        UILabel l = Go(name, parent, new Vector3(x, y, 0)).AddComponent<UILabel>();
        // The default text is empty, and show skips labels with empty text.
        l.text = text;
        return l;
    }

    static UITexture UTex(string name, Transform parent, float x, float y, string tex)
    {
        UITexture t = Go(name, parent, new Vector3(x, y, 0)).AddComponent<UITexture>();
        t.mainTexture = Tex(tex);
        return t;
    }

    // An NGUI button whose click list calls Nbutton.onClick_Item, which sends fn to the handler.
    static Nbutton Button(string name, Transform parent, float x, float y, MonoBehaviour handler, string fn)
    {
        // The button's texture is named after the button, and the same Nbutton carries the handler
        // and the function name that it sends.
        GameObject go = UTex(name, parent, x, y, name).gameObject;
        go.AddComponent<UIButton>();
        Nbutton b = go.AddComponent<Nbutton>();
        b.onHandleObjct = handler;
        b.onClickFunction = fn;
        return b;
    }
}
