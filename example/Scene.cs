// The game's main scene as its designer lays it out in Unity, built in code: every manager with
// its inspector values, the UI, the cars, the prefabs and the city's block pool. Art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

/// <summary>
/// Builds the scene in one fixed order, and later steps depend on earlier ones. The gui field must
/// be set before any Button or Section call. SmallParts looks up objects by name, so it runs after
/// the cars and buttons exist. The init target list is written last, so it can name objects made
/// anywhere above it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One city block's edge length. It is used for the block manager's scale and spacing and for
    /// the initializer distance. It also sets the blocks' geometry: the half size h is 30 and
    /// maxDistToDestroy is 150.
    /// </summary>
    public const float BlockSize = 60f;
    static ScrGuiManager gui;
    /// <summary>
    /// Parallel to carTypes: index i names garage car i. The length, eight, sets how many cars the
    /// character manager gets. Index 7, Phantom, becomes the game manager's free gift car.
    /// </summary>
    static readonly string[] carNames = { "Falcon", "Bison", "Viper", "Hornet", "Cobra", "Raptor", "Titan", "Phantom" };
    /// <summary>
    /// Each tier string is also used to build the car description. "Epic" becomes "A epic car". The
    /// four tier names match the names given to the garage's coloured backgrounds.
    /// </summary>
    static readonly string[] carTypes = { "Common", "Common", "Rare", "Rare", "Epic", "Epic", "Legendary", "Legendary" };

    /// <summary>
    /// Loads the scene as the player would on starting the game.
    /// </summary>
    public static void Build()
    {
        // Both resets come before the scene's objects are made. Lay is not called directly; it is
        // passed to Engine.Load as a delegate.
        Engine.Reset();
        Soomla.Store.SoomlaStore.ResetStandIn();
        Engine.Load(Lay);
    }

    static void Lay()
    {
        // The initial-scripts object gets its function name now, but its target list only at the
        // end of Lay, once every listed object exists.
        GameObject initial = Go("InitialScripts");
        ScrInitialScripts init = initial.AddComponent<ScrInitialScripts>();
        init.initialFunction = "Initial";

        // Game data starts at full volume, quality level 2 and a white colour.
        ScrGameData data = Go("GameData").AddComponent<ScrGameData>();
        data.audioVolume = 1f;
        data.qualityLevel = 2;
        data.color = Color.white;
        GameObject data2 = Go("GameData_v2");
        data2.AddComponent<ScrGameData_v2>();
        ScrGameSetting setting = Go("GameSetting").AddComponent<ScrGameSetting>();
        // The save manager holds references to the two game data objects and the setting object.
        // It is given the file suffix "sav".
        ScrSaveLoadManager save = Go("SaveLoadManager").AddComponent<ScrSaveLoadManager>();
        save.gameData = data.gameObject;
        save.gameData_v2 = data2;
        save.gameSetting = setting.gameObject;
        save.fileSuffix = "sav";

        // Cameras.
        // The controller shakes its own transform about zero, so it sits on an unrotated rig with
        // the pitched camera below it.
        GameObject rig = Go("InGameCamera", null, new Vector3(0, 12, -10));
        GameObject camGo = Go("MainCamera", rig.transform, rig.transform.position);
        // The MainCamera tag is what Unity's Camera.main lookup searches for.
        camGo.tag = "MainCamera";
        camGo.transform.rotation = Quaternion.Euler(40, 0, 0);
        Camera cam = camGo.AddComponent<Camera>();
        camGo.AddComponent<AudioListener>();
        // The second camera is a child of the pitched camera at the same point, so it shares that
        // camera's 40-degree view direction.
        Camera cam2 = Go("InGameCamera2nd", camGo.transform, camGo.transform.position).AddComponent<Camera>();
        // The controller sits on the unpitched rig but is handed both cameras and the pitched
        // camera's transform as its look-at target.
        ScrCameraController camCtrl = rig.AddComponent<ScrCameraController>();
        camCtrl.cam = cam;
        camCtrl.cam2nd = cam2;
        camCtrl.lookatTr = camGo.transform;
        camCtrl.animator = rig.AddComponent<Animator>();
        camCtrl.dist = -10;
        camCtrl.damping = 10;
        camCtrl.useFov = true;
        // The field of view is kept between 60 and 75 during play and narrows to 40 when busted,
        // each at speed 2.
        camCtrl.minFov = 60;
        camCtrl.maxFov = 75;
        camCtrl.fovSpeed = 2;
        camCtrl.fovWhenBusted = 40;
        camCtrl.fovWhenBustedSpeed = 2;
        // The garage camera sits at (0,2,-6). Its trigger box's centre is local, so (0,-1,6) puts
        // it at world (0,1,0), the origin where the garage grid's cars are.
        GameObject garageCam = Go("GarageCamera", null, new Vector3(0, 2, -6));
        garageCam.AddComponent<Camera>();
        ScrGarageCamera garageCamera = garageCam.AddComponent<ScrGarageCamera>();
        garageCamera.SetPositionSpeed = 5;
        Box(garageCam, new Vector3(0, -1, 6), new Vector3(1, 2, 1), true);
        // A kinematic Rigidbody lets the trigger report contacts without physics moving the
        // camera.
        garageCam.AddComponent<Rigidbody>().isKinematic = true;
        garageCam.SetActive(false);

        // Managers.
        ScrGameManager gm = Go("GameManager").AddComponent<ScrGameManager>();
        gm.gameObject.AddComponent<AudioSource>();
        // Five ascending score thresholds for difficulty levels, from 100 up to 1500.
        gm.scoreDifficultyLevels = new List<int> { 100, 300, 600, 1000, 1500 };
        gm.bustedTime = 2;
        gm.monyToGetGift = 500;
        gm.getMoneyAfterLogin = 100;
        gm.timeToGetFreeCash = 3600;
        gm.minDistanceToGetBusted = 3;
        gm.minSpeedToGetBusted = 0.1f;
        gm.timeScore = 0.5f;
        gm.earnScoreByTime = 10;
        gm.earnMoneyByAds = 50;
        // A free cash gift is set between 50 and 200.
        gm.minFreeCashGift = 50;
        gm.maxFreeCashGift = 200;
        gm.getFreeGiftCarAfterDie = 3;
        gm.showAdsAfterDieNum = 3;
        // This clip is reused by SmallParts as the game-over sound.
        gm.coinAudioClip = new AudioClip("coin", 0.5f);

        // Cops are created 15 to 40 units away and road blocks 20 to 60 units away. Nothing spawns
        // closer than 10.
        ScrAiSpawner spawner = Go("AiSpawner").AddComponent<ScrAiSpawner>();
        spawner.allowSpawn = true;
        spawner.minDistanceToSpawn = 10;
        spawner.mindistToCreateCop = 15;
        spawner.maxdistToCreateCop = 40;
        spawner.mindistToCreateBlock = 20;
        spawner.maxdistToCreateBlock = 60;
        // Three pursuers, each with a level and spawn cap. CopCar is level 0 with up to 3, CopSuv
        // is level 1 with up to 2, and the helicopter is level 2 with 1.
        spawner.aiList.Add(Cop("CopCar", 0, 3, false));
        spawner.aiList.Add(Cop("CopSuv", 1, 2, false));
        spawner.aiList.Add(Cop("Helicopter", 2, 1, true));

        GameObject natives = Go("NativeBridge");
        natives.AddComponent<NativeBridge>();
        ScrIAPController iap = Go("IAP").AddComponent<ScrIAPController>();

        // UI.
        Transform ui = Go("UI Root").transform;
        // The UI root carries the UICamera that NGUI input goes through.
        ui.gameObject.AddComponent<UICamera>();
        // From here on, Button and Section can be called, since both read this field.
        gui = Go("GuiManager").AddComponent<ScrGuiManager>();
        gui.gameObject.AddComponent<AudioSource>();
        gui.menuAudioClip = new AudioClip("menu", 120);
        gui.gameAudioClip = new AudioClip("game", 120);
        gui.menuAudioVolume = 0.5f;
        gui.gameAudioVolume = 1;
        gui.updateEranedMoneyRate = 0.02f;
        gui.ShowGameOverTime = 1.5f;
        gui.minTimeScaleOnGameOver = 0.2f;
        gui.inGameCamera = rig;
        gui.garageCamera = garageCam;
        // The fix-colour material is a fresh Material with default settings.
        gui.fixColorMat = new Material();

        // Panel leaves only TopBar and MainMenu shown at the start. Every other panel starts
        // inactive with alpha 0.
        GameObject topBar = Panel("TopBar", ui, true);
        gui.moneyLbl = Label("MoneyLbl", topBar.transform);
        gui.loginGiftLbl = Go("LoginGift", topBar.transform);
        gui.loginGiftLbl.AddComponent<TweenAlpha>().to = 1;
        gui.loginGiftMoneyLbl = Label("LoginGiftMoneyLbl", gui.loginGiftLbl.transform);

        GameObject menu = Panel("MainMenu", ui, true);
        GameObject inGame = Panel("InGameUI", ui, false);
        GameObject pause = Panel("PauseMenu", ui, false);
        GameObject notice = Panel("NoticePanel", ui, false);
        GameObject gameOver = Panel("GameOverMenu", ui, false);
        GameObject restart = Panel("RestartPanel", ui, false);
        GameObject garage = Panel("GaragePanel", ui, false);
        GameObject giftPanel = Panel("GiftPanel", ui, false);
        GameObject cashPanel = Panel("CashGiftPanel", ui, false);
        GameObject settingPanel = Panel("SettingPanel", ui, false);
        GameObject board = Panel("LeaderBoardPanel", ui, false);
        GameObject profile = Panel("ProfilePanel", ui, false);
        GameObject shop = Panel("ShopPanel", ui, false);
        // The forward and reverse tweens below sit on a holder with no collider or button. They
        // are not clicked, so they play only when the GUI manager runs them through the fields
        // they are stored in.
        Transform tweens = Go("PanelTweens", gui.transform).transform;
        gui.mainMenuForward = Show(tweens, menu, true);
        gui.mainMenuReverse = Show(tweens, menu, false);
        gui.InGameUiForward = Show(tweens, inGame, true);
        gui.InGameUiReverse = Show(tweens, inGame, false);
        gui.restartPanelForward = Show(tweens, restart, true);
        gui.restartPanelReverse = Show(tweens, restart, false);
        gui.noticePanelForward = Show(tweens, notice, true);
        // Stored in the manager's field under that name, as the reverse pair of
        // noticePanelForward.
        gui.noticePanelReserve = Show(tweens, notice, false);
        gui.gameoverMenuForward = Show(tweens, gameOver, true);
        gui.gameoverMenuReverse = Show(tweens, gameOver, false);
        gui.leaderBoardForward = Show(tweens, board, true);
        gui.leaderBoardReverse = Show(tweens, board, false);
        gui.profileForward = Show(tweens, profile, true);
        gui.profileReverse = Show(tweens, profile, false);

        // In game.
        gui.playerScoreLbl = Label("PlayerScoreLbl", inGame.transform, "0");
        // The holder is the label itself, so Show uses OnActivate. The tween replays each time the
        // score label is activated. DoNotDisable keeps the label active after it plays.
        Show(gui.playerScoreLbl.transform, gui.playerScoreLbl.gameObject, true).disableWhenFinished = DisableCondition.DoNotDisable;
        // The score label can scale up to 1.5 in x and y when its TweenScale runs.
        gui.playerScoreLbl.gameObject.AddComponent<TweenScale>().to = new Vector3(1.5f, 1.5f, 1);
        gui.playerTopScoreLbl = Label("PlayerTopScoreLbl", topBar.transform);
        gui.felonyRates = new GameObject[5];
        // Star i holds a label of i+1 asterisks; FelonyStar3 shows "***". All five start inactive.
        for (int i = 0; i < 5; i++)
        {
            gui.felonyRates[i] = Go("FelonyStar" + (i + 1), inGame.transform);
            gui.felonyRates[i].AddComponent<TweenAlpha>().to = 1;
            Label("FelonyLbl" + (i + 1), gui.felonyRates[i].transform, new string('*', i + 1));
            gui.felonyRates[i].SetActive(false);
        }
        Label("NoticeLbl", notice.transform, "Game Over");
        gui.gameOverLbl = Label("GameOverLbl", gameOver.transform);
        gui.cashToWinCarLbl = Label("CashToWinCarLbl", gameOver.transform);
        // The ads button list holds a single watch-ad button on the game-over panel.
        gui.adsBtns = new[] { Button("WatchAdBtn", gameOver.transform) };

        // Garage cars and their characters.
        ScrChracterManager chr = Go("CharacterManager").AddComponent<ScrChracterManager>();
        // The garage grid sits at the world origin and lays its cars 5 units apart.
        GameObject grid = Go("GarageGrid");
        gui.garageGrid = grid.AddComponent<UIGrid>();
        gui.garageGrid.cellWidth = 5;
        // One 1x1 texture serves as every car's default body texture and as its camo in the car
        // data.
        Texture bodyTex = new Texture2D(1, 1) { name = "BodyTex" };
        chr.carsCategory = new Cars[carNames.Length];
        // Car 0, Falcon, is the only unlocked one. Cars 2 to 7 are marked as gifts. Price is the
        // index, and itemId is "car_" plus the index, so Titan is car_6 at price 6.
        for (int i = 0; i < carNames.Length; i++)
        {
            Cars c = new Cars();
            c.model = PlayerCar(carNames[i], grid.transform, bodyTex);
            c.data = new CarsData
            {
                name = carNames[i], type = carTypes[i], description = "A " + carTypes[i].ToLower() + " car",
                isLock = i > 0, asGift = i >= 2, price = i, itemId = "car_" + i, paint = Color.white, camo = bodyTex,
            };
            chr.carsCategory[i] = c;
        }
        // The spin-with-mouse component is placed on the garage panel, and dragging is allowed.
        chr.spincar = garage.AddComponent<ScrSpinWithMouse2>();
        chr.spincar.allowDrag = true;

        // City blocks.
        gd_ScrBlockManager blocks = Go("BlockManager").AddComponent<gd_ScrBlockManager>();
        // Scale and spacing are both BlockSize, so blocks are laid 60 units apart, each 60 wide.
        blocks.scaleFactor = BlockSize;
        blocks.blocksDistance = BlockSize;
        // One TrafficCar entry, with one prefab and a cap of 12, is shared by all twelve blocks.
        TrafficCar traffic = new TrafficCar { prefab = TrafficPrefab("TrafficCar"), maxCount = 12 };
        // Twelve block templates, Block0 to Block11, each registered with three zero values.
        for (int i = 0; i < 12; i++)
            blocks.blocksPrefab.Add(new Block("Block" + i, CityBlock("Block" + i, traffic, spawner), 0, 0, 0));
        // The block manager's initializer is Falcon's, found in its Initializer child. Falcon is
        // car 0 and the one unlocked at the start.
        blocks.initializer = chr.carsCategory[0].model.GetComponentInChildren<gd_BlockInitializer>();

        // Gift machine.
        ScrGiftMachine gift = Go("GiftMachine").AddComponent<ScrGiftMachine>();
        gift.roller = Go("Roller", gift.transform).transform;
        gift.giftBox = Go("GiftBox", gift.transform);
        gift.earnedGiftLbl = Label("EarnedGiftLbl", gift.transform);
        gift.giftNameLbl = Label("GiftNameLbl", giftPanel.transform);
        gift.giftStatusLbl = Label("GiftStatusLbl", giftPanel.transform);
        gift.name1 = Label("RollerName1", gift.roller);
        gift.name2 = Label("RollerName2", gift.roller);
        gift.name3 = Label("RollerName3", gift.roller);
        gift.name4 = Label("RollerName4", gift.roller);
        gift.rollCount = 3;
        gift.rollingTime = 3;
        // A linear curve from (0,0) to (1,1), so the rolling follows its time evenly.
        gift.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        gift.commonColor = Color.white;
        gift.rareColor = Color.blue;
        gift.epicColor = new Color(0.6f, 0.2f, 0.8f, 1);
        gift.legendaryColor = Color.yellow;
        gui.giftMachine = gift.gameObject;
        gm.giftMachine = gift;
        gm.giftBox = gift.giftBox;

        // Leaderboard and login.
        GameObject lb = Go("Leaderboard");
        // Client, manager and login component share one object, and the manager is handed the
        // client directly.
        ScrLeaderboardClient client = lb.AddComponent<ScrLeaderboardClient>();
        ScrLeaderboardManager lbm = lb.AddComponent<ScrLeaderboardManager>();
        lb.AddComponent<ScrLoginToNumbers>();
        lbm.leaderboardClient = client;
        lbm.maxGetRecord = 20;
        lbm.timeout = 5;
        gui.leaboardManager = lbm;
        // The row array is sized from maxGetRecord at build time: 20 rows, Row1 to Row20. Changing
        // maxGetRecord later does not add rows.
        gui.LeaderBoardPrefabs = new ScrLeaderBoardPrefab[lbm.maxGetRecord];
        for (int i = 0; i < lbm.maxGetRecord; i++)
            gui.LeaderBoardPrefabs[i] = Row("Row" + (i + 1), board.transform);
        gui.userLeaderBoardPrefabs = Row("UserRow", board.transform);
        gui.mainScrollList = board.transform;
        // The item prefab is not a separate object. It is the first built row, Row1.
        gui.leaderBoardItemPrefab = gui.LeaderBoardPrefabs[0].gameObject;
        gui.connectionPanel = Go("ConnectionPanel", board.transform);
        // The connection panel gets the same leaderboard client and a state label, then starts
        // inactive.
        ScrConnectionPanel conn = gui.connectionPanel.AddComponent<ScrConnectionPanel>();
        conn.leaderboardClient = client;
        conn.stateLbl = Label("ConnectionStateLbl", gui.connectionPanel.transform);
        gui.connectionPanel.SetActive(false);
        gui.userIdLbl = Label("UserIdLbl", board.transform);
        gui.idLbl = Label("IdLbl", profile.transform);
        gui.userNameLbl = Label("UserNameLbl", profile.transform);
        gui.connectionInfo = Go("ConnectionInfo", profile.transform);
        gui.submitButton = Button("SubmitBtn", profile.transform);

        // Setting.
        gui.audioIconOn = Go("AudioIconOn", settingPanel.transform);
        gui.audioIconOff = Go("AudioIconOff", settingPanel.transform);
        gui.battrySaverIconOn = Go("BattrySaverIconOn", settingPanel.transform);
        gui.battrySaverIconOff = Go("BattrySaverIconOff", settingPanel.transform);
        gui.restorePurchasesIconOn = Go("RestorePurchasesIconOn", settingPanel.transform);
        // Of the two restore-purchase icons, the On icon starts inactive and the OnOff icon stays
        // active.
        gui.restorePurchasesIconOn.SetActive(false);
        gui.restorePurchasesIconOnOff = Go("RestorePurchasesIconOnOff", settingPanel.transform);
        // Sound on and off pass 1f and 0f, fixed when built, to the setting's SoundsControle.
        Button("SoundOnBtn", settingPanel.transform, Call(setting, "SoundsControle", 1f));
        Button("SoundOffBtn", settingPanel.transform, Call(setting, "SoundsControle", 0f));
        Button("BattrySaverOnBtn", settingPanel.transform, Call(setting, "BattrySaver", true));
        Button("BattrySaverOffBtn", settingPanel.transform, Call(setting, "BattrySaver", false));
        Button("AABtn", settingPanel.transform, Call(setting, "ActiveAAByUi"));
        // Three resolution buttons pass 0, 1 and 2 as int arguments to SetResolution.
        for (int i = 0; i < 3; i++)
            Button("ResolutionBtn" + i, settingPanel.transform, Call(setting, "SetResolution", i));
        // Both sliders start at the screen's own size and full volume; the start moves the
        // resolution slider to the saved size.
        UISlider resSlider = Go("ResolutionSlider", settingPanel.transform).AddComponent<UISlider>();
        resSlider.value = 1f;
        resSlider.onChange.Add(Call(setting, "SetResolutionUseUiSlider"));
        setting.resolutionSlider = resSlider;
        UISlider volSlider = Go("VolumeSlider", settingPanel.transform).AddComponent<UISlider>();
        volSlider.value = 1f;
        // Unlike Call's fixed arguments, this parameter is bound to the slider's value field.
        // SoundsControle receives whatever the slider holds when it changes.
        volSlider.onChange.Add(new EventDelegate(setting, "SoundsControle", new EventDelegate.Parameter(volSlider, "value")));
        // The setting's RestorePurchases runs first, then the GUI manager's RestorePurchases with
        // true. Both run before the back-order delegate that Button appends.
        Button("RestorePurchasesBtn", settingPanel.transform, Call(setting, "RestorePurchases"), Call(gui, "RestorePurchases", true));
        // Two back buttons in the setting panel. Both hide it, but one opens the main menu and the
        // other the pause menu.
        gui.backToMenuBtn = Button("SettingBackToMenuBtn", settingPanel.transform);
        Hide(gui.backToMenuBtn, settingPanel);
        Open(gui.backToMenuBtn, menu);
        gui.backToIngameMenuBtn = Button("SettingBackToPauseBtn", settingPanel.transform);
        Hide(gui.backToIngameMenuBtn, settingPanel);
        Open(gui.backToIngameMenuBtn, pause);

        // Menu.
        GameObject play = Button("PlayBtn", menu.transform, Section(SectionEnum.game));
        // A click fires both tweens on the button: the menu fades out and the garage panel is
        // enabled and fades in.
        GameObject garageBtn = Button("GarageBtn", menu.transform, Section(SectionEnum.garage));
        Hide(garageBtn, menu);
        Open(garageBtn, garage);
        // The gift button is shown from zero scale only when ChekGift or ChekFreeGiftCar offers it.
        gui.giftBtn = Button("GiftBtn", menu.transform, Section(SectionEnum.GiftPanel));
        gui.giftBtn.AddComponent<TweenScale>().from = Vector3.zero;
        // A zero local scale gives a zero lossyScale. The host's OnScreen check then treats the
        // button as unreachable until its scale grows.
        gui.giftBtn.transform.localScale = Vector3.zero;
        Hide(gui.giftBtn, menu);
        Open(gui.giftBtn, giftPanel);
        gui.getFreeCashBtn = Button("FreeCashBtn", menu.transform, Section(SectionEnum.CashGiftPanel));
        // This button also grows from zero, but its localScale is left at one, so it starts at
        // full size.
        gui.getFreeCashBtn.AddComponent<TweenScale>().from = Vector3.zero;
        Hide(gui.getFreeCashBtn, menu);
        Open(gui.getFreeCashBtn, cashPanel);
        gui.timeLeftToGetFreeCash = Label("TimeLeftToGetFreeCashLbl", menu.transform);
        GameObject settingBtn = Button("SettingBtn", menu.transform, Call(gui, "ChekBackBtnInSetting"));
        Hide(settingBtn, menu);
        Open(settingBtn, settingPanel);
        // The section switches to the leaderboard before the leaderboard data is requested, in
        // that order.
        gui.leaderBoardBtn = Button("LeaderBoardBtn", menu.transform, Section(SectionEnum.LeaderBoard), Call(lbm, "GetLeaderboardData"));
        Hide(gui.leaderBoardBtn, menu);
        Open(gui.leaderBoardBtn, board);
        gui.loginBtn = Button("LoginBtn", menu.transform, Call(lbm, "Login"));
        // The profile button is on the top bar, not the menu. It opens the profile panel without
        // hiding anything.
        gui.profileBtn = Button("ProfileBtn", topBar.transform);
        Open(gui.profileBtn, profile);
        // Store info is requested, then the shop items are updated, before the shop panel fades
        // in.
        gui.shopBtn = Button("ShopBtn", menu.transform, Call(iap, "GetStoreInfo"), Call(gui, "UpdateShopItems"));
        Open(gui.shopBtn, shop);
        Button("QuitBtn", menu.transform, Call(gui, "QuitGame"));
        Button("RandomScoreBtn", board.transform, Call(lbm, "SetRandomScore"));
        Button("CreateUserNameBtn", board.transform, Call(lbm, "ToCreateUserName"));
        // Cancelling the leaderboard process runs before the switch to the menu. This button is
        // kept as its UIButton rather than its object.
        gui.leaderboardBackbtn = Button("LeaderBoardBackBtn", board.transform, Call(lbm, "CancelLeaderboardProcess"), Section(SectionEnum.menu)).GetComponent<UIButton>();
        // Played from the button's onClick list, which the leaderboard's timeout also runs.
        foreach (UIPlayTween back in new[] { Show(gui.leaderboardBackbtn.transform, board, false), Show(gui.leaderboardBackbtn.transform, menu, true) })
        {
            // Show would give these tweens OnClick, since their holder is not their target.
            // Setting OnActivate stops them firing on a click by themselves, so they run only
            // through the Play delegates added to onClick.
            back.trigger = Trigger.OnActivate;
            gui.leaderboardBackbtn.onClick.Add(Call(back, "Play", true));
        }
        // The profile back button hides the profile panel but opens no other panel.
        gui.profileBackBtn = Button("ProfileBackBtn", profile.transform);
        Hide(gui.profileBackBtn, profile);

        // In game, pause and game over.
        gui.pauseBtn = Button("PauseBtn", inGame.transform, Section(SectionEnum.pauseMenu));
        // The game's pause is a toggle, and so is its panel.
        Show(gui.pauseBtn.transform, pause, true).playDirection = Direction.Toggle;
        // Resume sends the same pauseMenu switch as the pause button and fades the pause panel
        // out.
        GameObject resume = Button("ResumeBtn", pause.transform, Section(SectionEnum.pauseMenu));
        Hide(resume, pause);
        GameObject pauseSetting = Button("PauseSettingBtn", pause.transform, Call(gui, "ChekBackBtnInSetting"));
        Open(pauseSetting, settingPanel);
        // The pause menu's and the game-over menu's menu buttons are wired alike. Each fades out
        // the pause, game-over and in-game panels and fades the main menu in: four tweens on one
        // click.
        foreach (GameObject toMenu in new[] { Button("PauseMenuBtn", pause.transform, Section(SectionEnum.menu)), Button("GameOverMenuBtn", gameOver.transform, Section(SectionEnum.menu)) })
        {
            Hide(toMenu, pause);
            Hide(toMenu, gameOver);
            Hide(toMenu, inGame);
            Open(toMenu, menu);
        }
        // Play again switches to the menu and then to the game, in that order, and fades out only
        // the game-over panel.
        GameObject again = Button("PlayAgainBtn", gameOver.transform, Section(SectionEnum.menu), Section(SectionEnum.game));
        Hide(again, gameOver);

        // Garage.
        gui.garageBg = Go("GarageBg", garage.transform).AddComponent<UITexture>();
        // The garage background's colour tween runs for 0.3 seconds.
        gui.garageBg.gameObject.AddComponent<TweenColor>().duration = 0.3f;
        gui.coloredBgs = new ColoredBg[4];
        Color[] tiers = { gift.commonColor, gift.rareColor, gift.epicColor, gift.legendaryColor };
        string[] tierNames = { "Common", "Rare", "Epic", "Legendary" };
        // Background i gets tier name i and tier colour i. These are the same strings as carTypes,
        // for example index 2 is "Epic" with (0.6,0.2,0.8).
        for (int i = 0; i < 4; i++)
            gui.coloredBgs[i] = new ColoredBg { name = tierNames[i], color = tiers[i] };
        gui.garageCarNameLbl = Label("GarageCarNameLbl", garage.transform);
        gui.garageCarTypeLbl = Label("GarageCarTypeLbl", garage.transform);
        gui.garageCarDescriptionLbl = Label("GarageCarDescriptionLbl", garage.transform);
        gui.openItemsLbl = Label("OpenItemsLbl", garage.transform);
        gui.buyBtn = Button("BuyBtn", garage.transform);
        // The buy button carries an order component that points at the IAP controller, and a price
        // label as its child.
        gui.buyBtn.AddComponent<ScrBuyItemOrder>().iapController = iap;
        gui.priceLbl = Label("PriceLbl", gui.buyBtn.transform);
        // Stored in the manager's restartBtn field. Its click confirms the garage data and then
        // switches to the menu.
        gui.restartBtn = Button("SelectCarBtn", garage.transform, Call(chr, "ConfirmGarageData"), Section(SectionEnum.menu));
        GameObject garageBack = Button("GarageBackBtn", garage.transform, Section(SectionEnum.menu));
        foreach (GameObject leave in new[] { gui.restartBtn, garageBack })
        {
            Hide(leave, garage);
            Open(leave, menu);
        }
        // Next and previous pass +1 and -1 to SelectCarTempOnUi.
        Button("NextCarBtn", garage.transform, Call(chr, "SelectCarTempOnUi", 1));
        Button("PrevCarBtn", garage.transform, Call(chr, "SelectCarTempOnUi", -1));
        Color[] paints = { Color.white, Color.red, Color.blue, Color.green, Color.yellow, Color.black };
        string[] paintNames = { "White", "Red", "Blue", "Green", "Yellow", "Black" };
        // Six paint buttons, one per colour in order, each passing its Color as a fixed argument
        // to SetColor.
        for (int i = 0; i < paints.Length; i++)
            Button("Paint" + paintNames[i] + "Btn", garage.transform, Call(chr, "SetColor", paints[i]));
        // Camo1 and Camo2 each pass their own 4x4 texture. The texture is created once here and
        // then reused on every click.
        for (int i = 1; i <= 2; i++)
            Button("Camo" + i + "Btn", garage.transform, Call(chr, "SetTexture", new Texture2D(4, 4) { name = "Camo" + i }));
        ScrSlideChangeValueSmooth stat = Go("SpeedStat", garage.transform).AddComponent<ScrSlideChangeValueSmooth>();
        // The speed stat's slider is on its own object, with a linear curve.
        stat.slider = stat.gameObject.AddComponent<UISlider>();
        stat.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        // Gift and free cash.
        gui.startRollerBtn = Button("StartRollerBtn", giftPanel.transform, Call(gm, "GetGiftCar"));
        gui.RollerBtnLbl = Label("RollerBtnLbl", gui.startRollerBtn.transform);
        gui.getGiftBtn = Button("GetGiftBtn", giftPanel.transform, Call(gift, "ShowGift"));
        GameObject giftBack = Button("GiftBackBtn", giftPanel.transform, Section(SectionEnum.menu));
        Hide(giftBack, giftPanel);
        Open(giftBack, menu);
        // With a null parent, this box is a root object, not part of the cash panel. Its click
        // gets free cash and then updates the money display.
        gui.freeCashGiftBox = Button("FreeCashGiftBox", null, Call(gm, "GetFreeCash"), Call(gui, "UpdateMoney"));
        gui.freeCashGiftBox.AddComponent<TweenScale>().from = Vector3.zero;
        gui.freeCashGiftLbl = Label("FreeCashGiftLbl", cashPanel.transform);
        GameObject cashBack = Button("CashBackBtn", cashPanel.transform, Section(SectionEnum.menu));
        Hide(cashBack, cashPanel);
        Open(cashBack, menu);
        // The free gift car is car index 7's model object, Phantom.
        gm.freeGiftCar = chr.carsCategory[7].model.gameObject;

        // Shop.
        ScrShopItemUI[] items = new ScrShopItemUI[7];
        string[] itemNames = { "premium01", "noAds", "timeshift15", "timeshift30", "shield", "allCars", "allPatterns" };
        // The last two ids differ from their names: allCars buys carsPack01 and allPatterns buys
        // patternPack01.
        string[] itemIds = { "premium01", "noAds", "timeshift15", "timeshift30", "shield", "carsPack01", "patternPack01" };
        ProductType[] itemTypes =
        {
            ProductType.LifetimeVG, ProductType.LifetimeVG, ProductType.SingleUsePackVG, ProductType.SingleUsePackVG,
            ProductType.SingleUseVG, ProductType.LifetimeVG, ProductType.LifetimeVG,
        };
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Go("Shop_" + itemNames[i], shop.transform).AddComponent<ScrShopItemUI>();
            items[i].priceLbl = Label(itemNames[i] + "PriceLbl", items[i].transform);
            items[i].itemCountLbl = Label(itemNames[i] + "CountLbl", items[i].transform);
            // Each buy button passes its item's id and product type, fixed when built, to the IAP
            // controller's BuyItem.
            Button(itemNames[i] + "BuyBtn", items[i].transform, Call(iap, "BuyItem", itemIds[i], itemTypes[i]));
        }
        // Fields are filled by index, so their order must stay in step with itemNames.
        gui.premium01 = items[0];
        gui.noAds = items[1];
        gui.timeshift15 = items[2];
        gui.timeshift30 = items[3];
        gui.shield = items[4];
        gui.allCars = items[5];
        gui.allPatterns = items[6];
        // The shop's back button hides the shop but opens no other panel.
        GameObject shopBack = Button("ShopBackBtn", shop.transform);
        Hide(shopBack, shop);
        // An Escape press after ShopBtn clicks ShopBackBtn.
        Back(gui.shopBtn, shopBack);

        // The back key: the button pressed names the button that Escape clicks.
        Back(play, gui.pauseBtn);
        Back(again, gui.pauseBtn);
        // PauseBtn pairs with itself, so Escape toggles pause as its toggle panel tween does.
        Back(gui.pauseBtn, gui.pauseBtn);
        Back(resume, gui.pauseBtn);
        // Settings reached from the menu go back through SettingBackToMenuBtn, and settings
        // reached from pause through SettingBackToPauseBtn. That button in turn pairs with
        // ResumeBtn.
        Back(settingBtn, gui.backToMenuBtn);
        Back(pauseSetting, gui.backToIngameMenuBtn);
        Back(gui.backToIngameMenuBtn, resume);
        Back(garageBtn, garageBack);
        Back(gui.giftBtn, giftBack);
        Back(gui.getFreeCashBtn, cashBack);
        Back(gui.leaderBoardBtn, gui.leaderboardBackbtn.gameObject);
        Back(gui.profileBtn, gui.profileBackBtn);
        // Buttons that leave a panel get a null back button, so the pressed entry names no button
        // to click.
        foreach (GameObject b in new[] { gui.backToMenuBtn, garageBack, gui.restartBtn, giftBack, cashBack, gui.leaderboardBackbtn.gameObject, gui.profileBackBtn })
            Back(b, null);

        GameObject gdGui = Go("GdGuiManager");
        // A second GUI manager on its own object supplies another quit button on the menu.
        Button("GdQuitBtn", menu.transform, Call(gdGui.AddComponent<gd_ScrGuiManager>(), "QuitGame"));
        Button("GoToSceneBtn", menu.transform, Call(Go("SceneLoader").AddComponent<ScrGoToScene>(), "GotoScene"));
        OtherAppsWindow apps = Go("OtherApps").AddComponent<OtherAppsWindow>();
        apps.developerURI = "market://search?q=pub:Developer";
        apps.marketPackage = "com.android.vending";
        // The other-apps button calls the window's OpenTestOtherAppsPage.
        Button("OtherAppsBtn", menu.transform, Call(apps, "OpenTestOtherAppsPage"));
        Go("WebTools").AddComponent<ScrWebTools>();
        GameObject sideRoad = SideRoad();
        // SmallParts runs last because it finds Falcon and three buttons by name and reads the
        // game-over panel's fade.
        SmallParts(cam, topBar.transform, settingPanel.transform, gameOver.transform, gm.coinAudioClip);

        // Twelve objects for the initial scripts. The level manager is fetched by name because
        // SideRoad creates it without returning it.
        init.targets = new List<GameObject> { data.gameObject, data2, save.gameObject, setting.gameObject, gm.gameObject,
            gui.gameObject, chr.gameObject, spawner.gameObject, natives, gdGui, sideRoad, Find<ScrLevelManager>("LevelManager").gameObject };
    }

    /// <summary>
    /// No null check here. It is only called for names this class has already created: LevelManager
    /// and three buttons.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return Engine.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The side road: road sections streamed end to end, with traffic waves by level.
    /// </summary>
    static GameObject SideRoad()
    {
        // Wave i has 3+2i cars per block at speed 10+5i: wave 0 is 3 at 10 and wave 2 is 7 at 20.
        // All three use the one WaveCar prefab.
        ScrLevelManager levels = Go("LevelManager").AddComponent<ScrLevelManager>();
        Transform car = TrafficPrefab("WaveCar").transform;
        levels.waveSetting = new ScrLevelManager.WaveSetting[3];
        for (int i = 0; i < 3; i++)
            levels.waveSetting[i] = new ScrLevelManager.WaveSetting { title = "Wave" + i, trafficCountInEachBlock = 3 + 2 * i, trafficCar = new[] { car }, speed = 10 + 5 * i };
        // The side road's start is its own root, placed at x 1000, so its end point at 1050 lies
        // 50 units further along x.
        GameObject road = Go("SideRoad", null, new Vector3(1000, 0, 0));
        ScrBlockManager manager = road.AddComponent<ScrBlockManager>();
        road.AddComponent<AudioSource>();
        manager.startPoint = road.transform;
        // The sections flow along their right axis: each one's end is upstream, and the dead point
        // is downstream beyond the first.
        manager.deadPoint = Go("SideRoadEnd", road.transform, new Vector3(1050, 0, 0)).transform;
        // At most three sections are in view, with a 0.1 delay between creating them.
        manager.maxBlockInOnView = 3;
        manager.dalayToCreateBlock = 0.1f;
        string[] names = { "Highway", "Desert" };
        manager.blocksCategory = new ScrBlockManager.BlocksCategory[2];
        for (int c = 0; c < 2; c++)
        {
            // Each section template is made at the origin as a root object, not under the road.
            // Its end point's world position (-40,0,0) is therefore also its local offset.
            GameObject section = Go(names[c] + "Section");
            ScrBlockController block = section.AddComponent<ScrBlockController>();
            block.endPoint = Go(names[c] + "SectionEnd", section.transform, new Vector3(-40, 0, 0)).transform;
            block.Speed = 5;
            ScrWaveController wave = section.AddComponent<ScrWaveController>();
            wave.trafficRownPoints = new ScrWaveController.TrafficRow[3];
            // Row r has r+2 points, spaced 8 apart along -x at z = -4+4r. Row 0 has two points at
            // z -4, and row 2 has four, at x 0, -8, -16 and -24 with z 4.
            for (int r = 0; r < 3; r++)
            {
                wave.trafficRownPoints[r].rowPoints = new Transform[r + 2];
                for (int p = 0; p < r + 2; p++)
                    wave.trafficRownPoints[r].rowPoints[p] = Go(names[c] + "Row" + r + "Point" + p, section.transform, new Vector3(-8 * p, 0, -4 + 4 * r)).transform;
            }
            // Marked as a prefab only after all its children and components are in place.
            Engine.MarkPrefab(section);
            manager.blocksCategory[c] = new ScrBlockManager.BlocksCategory { name = names[c], blocks = new[] { section.transform }, ambiance = new AudioClip(names[c] + "Ambience", 30) };
        }
        return road;
    }

    /// <summary>
    /// The small components the game's scenes carry.
    /// </summary>
    static void SmallParts(Camera cam, Transform topBar, Transform setting, Transform gameOver, AudioClip clip)
    {
        // The depth-in-forward component goes on the main camera.
        cam.gameObject.AddComponent<EnableCameraDepthInForward>();
        ScrFPS fps = Go("FPS").AddComponent<ScrFPS>();
        fps.showFps = true;
        fps.updateTime = 1;
        fps.w = fps.h = 0.1f;
        // The credits scroller and its scrollbar are on one object inside the setting panel.
        // Scrolling starts after 2 at speed 0.1.
        ScrCreditsScroller credits = Go("Credits", setting).AddComponent<ScrCreditsScroller>();
        credits.scrollbar = credits.gameObject.AddComponent<UIScrollBar>();
        credits.scrollSpeed = 0.1f;
        credits.startScrollAfter = 2;
        // The loading bar sits under the connection panel, which Lay left inactive.
        Go("LoadingBar", gui.connectionPanel.transform).AddComponent<UITexture>().gameObject.AddComponent<ScrLoadingBar>().time = 1;
        gui.moneyLbl.gameObject.AddComponent<ScrOnChangeLbl>();
        // A pop: out to 1.3 and back, then back to the beginning for the next change.
        TweenScale pop = gui.moneyLbl.gameObject.AddComponent<TweenScale>();
        pop.to = new Vector3(1.3f, 1.3f, 1);
        pop.duration = 0.3f;
        // The curve goes 0, 1, 0, so the label reaches 1.3 halfway and is back at its start scale
        // when the tween ends.
        pop.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        pop.onFinished.Add(Call(pop, "ResetToBeginning"));
        // The game-over sound reuses the coin clip, with the game-over panel as its root and a 0.5
        // start delay.
        ScrPlayAudio sound = Go("GameOverSound", gameOver).AddComponent<ScrPlayAudio>();
        sound.root = gameOver;
        sound.clip = clip;
        sound.startdelay = 0.5f;
        sound.ignoreTimeScale = true;
        // Plays once the panel has faded in; stops as it is left.
        gameOver.GetComponent<TweenAlpha>().onFinished.Add(Call(sound, "Play"));
        foreach (string leave in new[] { "GameOverMenuBtn", "PlayAgainBtn", "PauseMenuBtn" })
            Find<UIButton>(leave).onClick.Add(Call(sound, "Stop"));
        ScrRotator coin = Go("CoinIcon", topBar).AddComponent<ScrRotator>();
        coin._y = true;
        // The top-bar coin icon rotates at 90.
        coin.rotateSpeed = 90;
        coin.delta = 1;
        // Debris at (0,0,5) has its own MeshRenderer and is set to destroy itself after 30.
        ScrSelfDestroy debris = Go("Debris", null, new Vector3(0, 0, 5)).AddComponent<ScrSelfDestroy>();
        debris.mr = debris.gameObject.AddComponent<MeshRenderer>();
        debris.destroyAuto = true;
        debris.destroyTime = 30;
        Go("Flare", null, new Vector3(20, 8, 40)).AddComponent<ScrFlare>();
        ScrCubemapRenderer cube = Go("ReflectionProbe", null, new Vector3(0, 2, 0)).AddComponent<ScrCubemapRenderer>();
        cube.cam = cube.gameObject.AddComponent<Camera>();
        // A disabled Camera is not rendered each frame on its own. It serves the 64-pixel RGBA32
        // cubemap without mipmaps.
        cube.cam.enabled = false;
        cube.cubemap = new Cubemap(64, TextureFormat.RGBA32, false);
        ScrTransformConstrain spot = Go("Spotlight", null, new Vector3(0, 10, 0)).AddComponent<ScrTransformConstrain>();
        // Found by name, so the cars must already be built. The spotlight follows Falcon, the
        // unlocked car.
        spot.target = Engine.Find("Falcon").transform;
        spot.rotateConstrain = spot.lookAtRotation = true;
        spot.rotateSpeed = 5;
        spot.velocitySpeed = 2;
        spot.MaxAngleX = spot.MaxAngleY = spot.MaxAngleZ = 90;
        spot.rotationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        spot.positionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        GameObject viewport = Go("ViewportCamera");
        viewport.AddComponent<Camera>().orthographic = true;
        UIViewport port = viewport.AddComponent<UIViewport>();
        port.sourceCamera = cam;
        // The corners are 10 units along the main camera's forward, then offset in world axes. The
        // camera is at (0,12,-10), pitched 40 degrees, with forward (0,-0.643,0.766). That gives
        // about (-2,6.57,-2.34) for the top left and (2,4.57,-2.34) for the bottom right.
        port.topLeft = Go("ViewportTopLeft", cam.transform, cam.transform.position + cam.transform.forward * 10 + new Vector3(-2, 1, 0)).transform;
        port.bottomRight = Go("ViewportBottomRight", cam.transform, cam.transform.position + cam.transform.forward * 10 + new Vector3(2, -1, 0)).transform;
        Go("ScoreText").AddComponent<teset>().codedText = "Player.CarChase..1234...";
        // The ball is placed at x -500, apart from the city near the origin and the side road at x
        // 1000. It has a non-kinematic Rigidbody.
        GameObject ball = Go("PhysicsBall", null, new Vector3(-500, 0, 0));
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<movebyphysictest>().speed = 600;
    }

    // ---- Small builders.

    static GameObject Go(string name, Transform parent = null, Vector3 pos = default)
    {
        // The parent is set before the position, so pos is a world position. Go("X", rig,
        // (0,12,-10)) lands at the rig's own point with a zero local offset.
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent;
        go.transform.position = pos;
        return go;
    }

    /// <summary>
    /// Centre and size are in the object's local space, so the box moves with its object.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// With the default empty text, the host's label listing skips the label until the game writes
    /// to it.
    /// </summary>
    static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel label = Go(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A panel fades in when shown and goes inactive once faded out.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool shown)
    {
        // Panel alpha and tween factor both follow shown. A hidden panel starts at factor 0 and
        // fades 0 to 1 over 0.2 seconds when shown. A shown panel starts at factor 1, so a reverse
        // fades it out from full.
        GameObject go = Go(name, parent);
        go.AddComponent<UIPanel>().alpha = shown ? 1 : 0;
        TweenAlpha fade = go.AddComponent<TweenAlpha>();
        fade.from = 0;
        fade.to = 1;
        fade.duration = 0.2f;
        fade.tweenFactor = shown ? 1 : 0;
        go.SetActive(shown);
        return go;
    }

    /// <summary>
    /// A UIPlayTween that shows (forward) or hides (reverse) the target; it plays on a click of its
    /// object or when the game calls Play.
    /// </summary>
    static UIPlayTween Show(Transform holder, GameObject target, bool forward)
    {
        // Several of these can stack on one holder, as Hide and Open do. They all fire on the same
        // click.
        UIPlayTween play = holder.gameObject.AddComponent<UIPlayTween>();
        play.tweenTarget = target;
        // A holder that is its own target gets OnActivate and replays on each activation; all
        // others get OnClick.
        play.trigger = holder == target.transform ? Trigger.OnActivate : Trigger.OnClick;
        play.playDirection = forward ? Direction.Forward : Direction.Reverse;
        // Forward enables an inactive target and then plays. Reverse leaves a disabled target
        // alone. Either way, the target goes inactive only after a reverse finishes.
        play.ifDisabledOnPlay = forward ? EnableCondition.EnableThenPlay : EnableCondition.DoNothing;
        play.disableWhenFinished = DisableCondition.DisableAfterReverse;
        return play;
    }

    static void Open(GameObject button, GameObject panel) { Show(button.transform, panel, true); }

    static void Hide(GameObject button, GameObject panel) { Show(button.transform, panel, false); }

    /// <summary>
    /// An NGUI button: its click runs the delegates and tells the GUI manager which button it was.
    /// </summary>
    static GameObject Button(string name, Transform parent, params EventDelegate[] onClick)
    {
        GameObject go = Go(name, parent);
        // The BoxCollider2D gives the button something to hit.
        go.AddComponent<BoxCollider2D>();
        UIButton button = go.AddComponent<UIButton>();
        // The given delegates run in order first. The back-order report is appended last, though
        // any delegates added later still run after it.
        button.onClick.AddRange(onClick);
        // Passes the button's own object to ChekButtonWithBackOrderList, which is why gui must be
        // set before any button is built.
        button.onClick.Add(new EventDelegate(gui, "ChekButtonWithBackOrderList", new EventDelegate.Parameter(go, "")));
        return go;
    }

    static EventDelegate Call(MonoBehaviour target, string method, params object[] args)
    {
        // Each argument becomes a fixed parameter when built. Ints, floats, bools, enums, strings,
        // Colors and Textures all pass this way.
        return new EventDelegate(target, method, Array.ConvertAll(args, a => new EventDelegate.Parameter(a)));
    }

    /// <summary>
    /// Section switches the GUI manager to a section, by passing the enum value to its Switch.
    /// </summary>
    static EventDelegate Section(SectionEnum to) { return Call(gui, "Switch", to); }

    static void Back(GameObject button, GameObject back)
    {
        // Each call appends a new entry and checks for no duplicates. The button's name, the
        // button and its back target, which may be null, are stored together.
        gui.backOrderList.Add(new BackOrder { name = button.name, inputKey = button, backOrder = back });
    }

    static ScrLeaderBoardPrefab Row(string name, Transform parent)
    {
        // A leaderboard row has four labels, three place icons that start hidden, an avatar
        // texture, and a background texture whose default white turns yellow when selected.
        ScrLeaderBoardPrefab row = Go(name, parent).AddComponent<ScrLeaderBoardPrefab>();
        row.nameLbl = Label(name + "NameLbl", row.transform);
        row.scoreLbl = Label(name + "ScoreLbl", row.transform);
        row.placeLbl = Label(name + "PlaceLbl", row.transform);
        row.levelLbl = Label(name + "LevelLbl", row.transform);
        row.placeIcons = new[] { Go(name + "Gold", row.transform), Go(name + "Silver", row.transform), Go(name + "Bronze", row.transform) };
        foreach (GameObject icon in row.placeIcons)
            icon.SetActive(false);
        row.userAvetar = Go(name + "Avatar", row.transform).AddComponent<UITexture>();
        row.bgColor = Go(name + "Bg", row.transform).AddComponent<UITexture>();
        row.bgDefaultColor = Color.white;
        row.bgSelectedColor = Color.yellow;
        return row;
    }

    /// <summary>
    /// A car's body: the controller on a kinematic body, its solid collider (on a child for the
    /// player, whose own tagged collider is a trigger) and its damage smoke.
    /// </summary>
    static ScrCarController CarBody(string name, Transform parent, string tag)
    {
        // The tag is set on the root: Player for garage cars, Enemy for cops.
        GameObject go = Go(name, parent);
        go.tag = tag;
        ScrCarController car = go.AddComponent<ScrCarController>();
        car.rb = go.AddComponent<Rigidbody>();
        // Kinematic, so physics never pushes the car; its controller moves it.
        car.rb.isKinematic = true;
        go.AddComponent<AudioSource>();
        // For the player, the solid collider goes on a Body child, leaving the root free for the
        // trigger PlayerCar adds. Other cars take it on the root.
        GameObject body = tag == "Player" ? Go(name + "Body", go.transform) : go;
        // A 2x1x4 box centred at height 0.5, so its bottom sits at the car's origin.
        car.colisionColl = Box(body, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), false);
        car.speedupFactor = 2;
        // Speed runs between 4 and 12, with a speed-up factor of 2. Cop cars raise the maximum to
        // 13 or 15.
        car.maxSpeed = 12;
        car.minSpeed = 4;
        car.rotateSpeed = 90;
        car.backwardTime = 1;
        car.maxAngelToStopCar = 150;
        car.blockSign = 1;
        car.health = car.maxHealth = 100;
        car.bodyMat = new Material();
        car.particleController = Go(name + "Damage", go.transform).AddComponent<ScrParticleController>();
        // Two damage effects, smoke with showAt 0.6 and fire with showAt 0.3, both children of the
        // Damage object.
        car.particleController.particlesStruct = new[]
        {
            new ParticlesStruct { particle = Go(name + "Smoke", car.particleController.transform).AddComponent<ParticleSystem>(), showAt = 0.6f },
            new ParticlesStruct { particle = Go(name + "Fire", car.particleController.transform).AddComponent<ParticleSystem>(), showAt = 0.3f },
        };
        return car;
    }

    /// <summary>
    /// A car of the garage that the player drives: it holds forward, lays blocks, finds generators.
    /// </summary>
    static Transform PlayerCar(string name, Transform grid, Texture bodyTex)
    {
        // Parented to the garage grid and tagged Player, so CarBody puts the solid box on a Body
        // child.
        ScrCarController car = CarBody(name, grid, "Player");
        GameObject go = car.gameObject;
        car.forward = true;
        car.car = go;
        car.defaultBodyTex = bodyTex;
        // A trigger of the same 2x1x4 size as the solid box, on the root.
        Box(go, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), true);
        GameObject initializer = Go(name + "Initializer", go.transform);
        // A 1x1x1 trigger at the car's centre for the block initializer, whose distance is
        // BlockSize.
        car.InitializerColl = Box(initializer, Vector3.zero, new Vector3(1, 1, 1), true);
        initializer.AddComponent<gd_BlockInitializer>().distance = BlockSize;
        GameObject finder = Go(name + "AiFinder", go.transform);
        // A 30x2x30 trigger, reaching 15 units out on each side, for finding generators. A block's
        // cop generator sits at its centre.
        car.AiGenColl = Box(finder, Vector3.zero, new Vector3(30, 2, 30), true);
        finder.AddComponent<ScrAIGeneratorFinder>();
        car.carOpen = Go(name + "Open", go.transform);
        car.carLock = Go(name + "Lock", go.transform);
        car.rightDecal = Go(name + "RightDecal", go.transform);
        car.leftDecal = Go(name + "LeftDecal", go.transform);
        ScrRotator rotator = go.AddComponent<ScrRotator>();
        rotator.rotateSpeed = 30;
        rotator._y = true;
        rotator.delta = 1;
        // The rotator is added but starts disabled.
        rotator.enabled = false;
        go.AddComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
        // A self-targeting tween, so it runs on each activation. DoNotDisable keeps the car active
        // after the 1.2 scale-up.
        Show(go.transform, go, true).disableWhenFinished = DisableCondition.DoNotDisable;
        // The mesh is assigned the same material object the controller holds as bodyMat.
        Go(name + "Mesh", go.transform).AddComponent<MeshRenderer>().material = car.bodyMat;
        return go.transform;
    }

    static AiSpawnClass Cop(string name, int level, int max, bool heli)
    {
        GameObject prefab;
        if (heli)
        {
            // The helicopter flies at height 12 with its own controller. It gets no Rigidbody or
            // collider.
            prefab = Go(name, null, new Vector3(0, 12, 0));
            prefab.tag = "Enemy";
            ScrHelicopterController h = prefab.AddComponent<ScrHelicopterController>();
            h.speed = 14;
            h.rotateSpeed = 90;
            ScrAiController ai = prefab.AddComponent<ScrAiController>();
            ai.aiType = AIType.helicopter;
            ai.heliController = h;
        }
        else
        {
            ScrCarController car = CarBody(name, null, "Enemy");
            // Level 0 cops top out at 13 and higher levels at 15. All cop cars have health 30.
            car.maxSpeed = level == 0 ? 13 : 15;
            car.health = car.maxHealth = 30;
            prefab = car.gameObject;
            ScrAiController ai = prefab.AddComponent<ScrAiController>();
            ai.aiType = AIType.car;
            ai.mr = Go(name + "Mesh", prefab.transform).AddComponent<MeshRenderer>();
        }
        // Both branches added a ScrAiController, so this finds it and sets the shared pursuit
        // values.
        ScrAiController pursuer = prefab.GetComponent<ScrAiController>();
        pursuer.chekTargetTime = 0.2f;
        pursuer.minAngleToPatrolPoint = 5;
        pursuer.minDistanceToStop = 1;
        pursuer.maxDistToDestroy = 80;
        pursuer.destroyTime = 5;
        // Marked as a prefab only after all pursuer settings are made.
        Engine.MarkPrefab(prefab);
        // aiPrefab and the one-element aiPrefabs list hold the same object.
        return new AiSpawnClass { name = name, level = level, maxSpawn = max, aiPrefab = prefab, aiPrefabs = new List<GameObject> { prefab } };
    }

    static GameObject TrafficPrefab(string name)
    {
        // Called twice, for TrafficCar and WaveCar. Each call makes a separate prefab with the
        // same settings.
        GameObject go = Go(name);
        ScrTrafficCar t = go.AddComponent<ScrTrafficCar>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        Box(go, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), false);
        // The healthy and destroyed bodies are both children. Only the healthy one gets the
        // MeshRenderer.
        t.healthyObject = Go(name + "Healthy", go.transform);
        t.destroyedObject = Go(name + "Destroyed", go.transform);
        t.mr = t.healthyObject.AddComponent<MeshRenderer>();
        t.speed = 300;
        t.health = t.maxHealth = 20;
        t.maxDamage = 10;
        t.isDestoryable = true;
        t.explosionForce = 20;
        t.explosionRadius = 6;
        t.chekDist = 15;
        Engine.MarkPrefab(go);
        return go;
    }

    /// <summary>
    /// A city block: four buildings around a crossing, edge triggers that lay the neighbours, a cop
    /// generator, a road-block generator, traffic points, trees and street furniture.
    /// </summary>
    static GameObject CityBlock(string name, TrafficCar traffic, ScrAiSpawner spawner)
    {
        // Half the block: 30. Everything below is placed from the block's centre.
        float h = BlockSize / 2;
        GameObject go = Go(name);
        gd_ScrBlockController block = go.AddComponent<gd_ScrBlockController>();
        block.maxDistToDestroy = BlockSize * 2.5f;
        block.mr = go.AddComponent<MeshRenderer>();
        string[] edges = { "top", "topRight", "topLeft", "down", "downRight", "downLeft", "left", "right" };
        Vector3[] centers =
        {
            new Vector3(0, 0, h - 5), new Vector3(h / 2, 0, h - 10), new Vector3(-h / 2, 0, h - 10),
            new Vector3(0, 0, 5 - h), new Vector3(h / 2, 0, 10 - h), new Vector3(-h / 2, 0, 10 - h),
            new Vector3(5 - h, 0, 0), new Vector3(h - 5, 0, 0),
        };
        Vector3[] sizes =
        {
            new Vector3(BlockSize, 4, 10), new Vector3(h, 4, 20), new Vector3(h, 4, 20),
            new Vector3(BlockSize, 4, 10), new Vector3(h, 4, 20), new Vector3(h, 4, 20),
            new Vector3(10, 4, BlockSize), new Vector3(10, 4, BlockSize),
        };
        GameObject[] edgeObjects = new GameObject[edges.Length];
        for (int i = 0; i < edges.Length; i++)
        {
            edgeObjects[i] = Go(edges[i], go.transform);
            Box(edgeObjects[i], centers[i], sizes[i], true);
        }
        // The edge objects are assigned by index, so these lines must follow the order of the
        // edges array.
        block.top = edgeObjects[0];
        block.topRight = edgeObjects[1];
        block.topLeft = edgeObjects[2];
        block.down = edgeObjects[3];
        block.downRight = edgeObjects[4];
        block.downLeft = edgeObjects[5];
        block.left = edgeObjects[6];
        block.right = edgeObjects[7];
        for (int i = 0; i < 4; i++)
        {
            // Building i goes at x 19 when i is even and z 19 when i < 2. Building 0 is at (19,19)
            // and building 3 at (-19,-19). Each is 22 wide, covering 8 to 30, which leaves a
            // 16-wide cross of road through the centre.
            GameObject building = Go(name + "Building" + i, go.transform, new Vector3(i % 2 == 0 ? 19 : -19, 0, i < 2 ? 19 : -19));
            building.tag = "wall";
            Box(building, new Vector3(0, 2, 0), new Vector3(22, 4, 22), false);
            building.AddComponent<MeshRenderer>();
        }
        GameObject generator = Go(name + "CopGenerator", go.transform, new Vector3(0, 0, 0));
        // A 2-unit trigger at the block centre, tagged AIGenerator, inside the reach of the
        // player's 30x30 finder.
        generator.tag = "AIGenerator";
        Box(generator, Vector3.zero, new Vector3(2, 2, 2), true);
        generator.AddComponent<ScrAiGenerator>();
        // Far into the block, so it is in the spawner's band (20 to 60) ahead of the car when the
        // block is laid.
        GameObject roadBlocks = Go(name + "RoadBlockGenerator", go.transform, new Vector3(0, 0, h - 8));
        // This generator does not spawn cops. It has level 2 and one barrier.
        ScrAiGenerator rb = roadBlocks.AddComponent<ScrAiGenerator>();
        rb.copSpwner = false;
        rb.level = 2;
        GameObject barrier = Go(name + "Barrier", roadBlocks.transform, roadBlocks.transform.position);
        barrier.tag = "wall";
        // The barrier is 16 wide, spanning x -8 to 8, the width of the road between buildings. It
        // starts inactive.
        Box(barrier, Vector3.zero, new Vector3(16, 2, 1), false);
        barrier.SetActive(false);
        rb.copBlocks = new[] { barrier };
        // Level n has n points at z 18, at x = -6+4p. Level 0 has an empty array, and level 4 has
        // points at -6, -2, 2 and 6. Every point is a 2x2x1 wall box that starts inactive.
        for (int level = 0; level < 5; level++)
        {
            CopRoadBlock crb = new CopRoadBlock { name = "Level" + level, level = level };
            crb.points = new Transform[level];
            for (int p = 0; p < level; p++)
            {
                crb.points[p] = Go(name + "CopBlock" + level + "_" + p, go.transform, new Vector3(-6 + 4 * p, 0, h - 12)).transform;
                crb.points[p].gameObject.tag = "wall";
                Box(crb.points[p].gameObject, Vector3.zero, new Vector3(2, 2, 1), false);
                crb.points[p].gameObject.SetActive(false);
            }
            block.copRoadBlockPrefabs.Add(crb);
        }
        block.allowToCreateTraffic = true;
        block.trafficCars.Add(traffic);
        block.trafficCars.Add(traffic);
        // Two traffic points in opposite lanes: x 4 heading +z from z -20, and x -4 turned 180
        // degrees to head -z from z 20.
        block.trafficInitPoints.Add(Go(name + "TrafficPoint0", go.transform, new Vector3(4, 0, -20)));
        block.trafficInitPoints.Add(Go(name + "TrafficPoint1", go.transform, new Vector3(-4, 0, 20)));
        block.trafficInitPoints[1].transform.rotation = Quaternion.Euler(0, 180, 0);
        for (int i = 0; i < 2; i++)
        {
            // Stop point 0 is at (4,28) and point 1 at (-4,-28), each near the far end of the lane
            // that traffic point 0 or 1 faces along.
            GameObject stop = Go(name + "StopPoint" + i, go.transform, new Vector3(i == 0 ? 4 : -4, 0, i == 0 ? h - 2 : 2 - h));
            stop.tag = "StopPoint";
            Box(stop, Vector3.zero, new Vector3(2, 2, 2), true);
        }
        for (int i = 0; i < 2; i++)
        {
            // Trees stand at (±7,12), inside the road cross. Each is a trigger tagged Tree, with
            // its leaves child starting inactive.
            GameObject tree = Go(name + "Tree" + i, go.transform, new Vector3(i == 0 ? 7 : -7, 0, 12));
            tree.tag = "Tree";
            Go(name + "Tree" + i + "Leaves", tree.transform).SetActive(false);
            tree.AddComponent<MeshRenderer>();
            Box(tree, new Vector3(0, 1, 0), new Vector3(1, 3, 1), true);
            tree.AddComponent<ScrDestroyableObject>();
            // Hydrants stand at (±7.5,-12). Health is 20 and max damage 5, with generate time 5.
            // The broken body starts hidden behind the main body.
            GameObject hydrant = Go(name + "Hydrant" + i, go.transform, new Vector3(i == 0 ? 7.5f : -7.5f, 0, -12));
            ScrStaticObjects so = hydrant.AddComponent<ScrStaticObjects>();
            Box(hydrant, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1), true);
            so.isDestoryable = true;
            so.health = so.maxHealth = 20;
            so.maxDamage = 5;
            so.generateTime = 5;
            so.mainBody = Go(name + "Hydrant" + i + "Body", hydrant.transform);
            so.destroyedBody = Go(name + "Hydrant" + i + "Broken", hydrant.transform);
            so.destroyedBody.SetActive(false);
        }
        // The block template is left inactive and is returned to be registered with the block
        // manager.
        go.SetActive(false);
        return go;
    }
}
