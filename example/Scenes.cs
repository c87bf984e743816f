// The host's scenes and assets: what Unity's scene files and prefabs hold for this game, built in code.
// Level 0 is "Loading", level 1 the game. Art and sound are blank placeholders (Texture, Material,
// AudioClip with a name and length); layout is only what the scripts and the physics need.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each level is built by a method that Engine.Levels runs on load. Shared prefabs are registered
/// as resources once, and a static field records which panel taps and screen listings search.
/// </summary>
public static class Scenes
{
    /// <summary>The current level's GUI parent: shown screens are its children; taps and `screen` look under it.</summary>
    public static Transform GUIParent;

    // Lanes of the road tiles: zombies near the centre line, barriers and buses on the sides.
    const float Side = 2.3f;

    /// <summary>Fills Engine.Levels with the two scene builders.</summary>
    public static void Register()
    {
        // The list index is the level number: 0 is Loading and 1 is the game. Clearing first keeps
        // a second Register call from adding duplicate entries.
        Engine.Levels.Clear();
        Engine.Levels.Add(BuildLoading);
        Engine.Levels.Add(BuildGame);
    }

    // ---- small helpers ----

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    /// <summary>
    /// The parent is set before the local position, so localPos is relative to the parent. A null
    /// parent leaves the object at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPos)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = localPos;
        return go;
    }

    static GameObject Make(string name, Transform parent) { return Make(name, parent, Vector3.zero); }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>A child holding a trigger box of the given size and a component T.</summary>
    static T Trigger<T>(string name, Transform parent, Vector3 center, Vector3 size, int layer) where T : Component
    {
        // The child sits at center and its box is centred on the child itself. The layer goes on
        // the child that owns the trigger.
        GameObject go = Make(name, parent, center);
        go.layer = layer;
        Box(go, Vector3.zero, size, true);
        return Add<T>(go);
    }

    static MeshRenderer Mesh(GameObject go, string texture)
    {
        MeshRenderer r = Add<MeshRenderer>(go);
        // Each call makes its own material and texture named after the texture argument, so no two
        // renderers share a material.
        r.sharedMaterial = new Material { name = texture, mainTexture = new Texture { name = texture } };
        return r;
    }

    static GameObject Particles(string name, Transform parent, Vector3 localPos)
    {
        GameObject go = Make(name, parent, localPos);
        Add<ParticleEmitter>(go);
        return go;
    }

    static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

    /// <summary>An Animation holding the clips under their names; the first is the default clip.</summary>
    static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        // clips must hold at least one clip, since clips[0] becomes the default clip.
        Animation a = Add<Animation>(go);
        foreach (AnimationClip c in clips) a.AddClip(c, c.name);
        a.clip = clips[0];
        return a;
    }

    static AudioClip Sound(string name, float length) { return new AudioClip { name = name, length = length }; }

    static void Asset(string path, GameObject go)
    {
        // The object is marked as a prefab and registered under path. Load casts the result to
        // GameObject, so texture resources must not be fetched through it.
        Engine.Prefab(go);
        Engine.AddResource(path, go);
    }

    static GameObject Load(string path) { return (GameObject)Resources.Load(path); }

    // ---- NGUI widgets ----

    static UILabel Label(string name, Transform parent, string text)
    {
        UILabel l = Add<UILabel>(Make(name, parent));
        l.text = text;
        return l;
    }

    static UISlider Slider(string name, Transform parent, float value)
    {
        UISlider s = Add<UISlider>(Make(name, parent));
        s.sliderValue = value;
        return s;
    }

    /// <summary>A button: a BoxCollider the UI camera hits and, when a function is given, a UIButtonMessage.</summary>
    static GameObject Button(string name, Transform parent, GameObject target, string function)
    {
        GameObject go = Make(name, parent);
        Add<UISprite>(go);
        // A 120×48×1 box with no zero extent, so Host's Hittable accepts it. When function is null
        // there is no UIButtonMessage, and the button gives only a collider.
        Box(go, Vector3.zero, V(120, 48, 1), false);
        if (function != null)
        {
            UIButtonMessage m = Add<UIButtonMessage>(go);
            m.target = target;
            m.functionName = function;
        }
        return go;
    }

    static UICheckbox Checkbox(string name, Transform parent, GameObject receiver, string function)
    {
        GameObject go = Make(name, parent);
        // The checkbox gets its own 64×64 box. Host's screen listing reports such objects as
        // checkboxes, not buttons.
        Box(go, Vector3.zero, V(64, 64, 1), false);
        UICheckbox c = Add<UICheckbox>(go);
        c.eventReceiver = receiver;
        c.functionName = function;
        return c;
    }

    /// <summary>A screen prefab root with an NGUI anchor (its SetAnchorUICamera finds the UI camera three parents up).</summary>
    static GameObject Group(string name, out Transform anchor)
    {
        // The root has no parent. The anchor child holds the UIAnchor, and SetAnchorUICamera gets
        // it as the only entry of its list.
        GameObject root = Make(name, null);
        GameObject a = Make("Anchor", root.transform);
        UIAnchor ua = Add<UIAnchor>(a);
        Add<SetAnchorUICamera>(a).Anchors = new UIAnchor[] { ua };
        anchor = a.transform;
        return root;
    }

    /// <summary>UI Root > Camera (UI camera) > Panel (the GUI parent), far below the road.</summary>
    static GameObject UIRoot(string name, out Camera uiCamera)
    {
        // The UI root sits 1000 units below the road. GUIParent is overwritten on each call, so it
        // always names the panel of the level built last. The camera object is returned, not the
        // root.
        GameObject root = Make(name, null, V(0, -1000, 0));
        GameObject cam = Make("Camera", root.transform);
        uiCamera = Add<Camera>(cam);
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1;
        GUIParent = Make("Panel", cam.transform).transform;
        return cam;
    }

    // ---- level 0: Loading ----

    static void BuildLoading()
    {
        GameObject cam = Make("MainCamera", null);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Camera uiCamera;
        UIRoot("UI Root (Loading)", out uiCamera);
        // The Loading component lives under the panel, so `screen` lists it as the one shown
        // screen. Its slider starts at 0 and its label at "0%".
        Loading loading = Add<Loading>(Make("Loading", GUIParent));
        loading.LoadPercentSlider = Slider("Slider_Load", loading.transform, 0);
        loading.LoadPercentLabel = Label("Label_Load", loading.transform, "0%");
    }

    // ---- level 1: the game ----

    static void BuildGame()
    {
        // The Bullet resource marks that the assets exist. The first game load builds them, and
        // later loads reuse them until Engine.Reset clears the resources.
        if (Resources.Load("Bullet") == null) BuildAssets();

        // The game camera with the game's managers.
        GameObject cam = Make("MainCamera", null, V(0, 3.035f, 0));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        GameManager gm = Add<GameManager>(cam);
        Add<CemaraFollow>(cam);
        Add<CameraShake>(cam);
        // Camera_Start, 5 seconds long, is the only clip on the camera and therefore its default.
        Anim(cam, Clip("Camera_Start", 5f));

        AdsManager ads = Add<AdsManager>(Make("AdsManager", null));
        gm.GameAudioManager = BuildAudio();

        // GUI: the UI camera carries GameGUIControler and the host's tap input (NGUI's UICamera).
        Camera uiCamera;
        GameObject guiCam = UIRoot("UI Root (2D)", out uiCamera);
        GameGUIControler gui = Add<GameGUIControler>(guiCam);
        Add<TapInput>(guiCam);
        gui.GUIParent = GUIParent;
        gui.UICamera = uiCamera;
        // Fields are passed to Engine.Set with their names as strings.
        Engine.Set(gui, "m_AdsManager", ads);
        gui.GUIObjects = BuildScreens(cam, guiCam);

        // The road.
        RoadManager roads = Add<RoadManager>(Make("RoadManager", null));
        // The four tile prefabs come from BuildAssets, so they are loaded only after the asset
        // check above.
        roads.Roads = new RoadSetting[]
        {
            Load("Road/Road_Forward_88").GetComponent<RoadSetting>(),
            Load("Road/Road_Left_88").GetComponent<RoadSetting>(),
            Load("Road/Road_Right_88").GetComponent<RoadSetting>(),
            Load("Road/Road_LeftAndRight_88").GetComponent<RoadSetting>(),
        };
        // The start tile is built straight into the scene. With start true it gets a deeper
        // RoadEnter and no zombie, barrier or bus points.
        Tile("CarLand_Start_01_85", RoadDirection.Forward, true);

        // The turn rigs: the turn animation carries the car (and the camera) on their first child.
        gm.Ani_TurnLeft = Clip("TurnLeft", 1f);
        gm.Ani_TurnRight = Clip("TurnRight", 1f);
        gm.Ani_CemaraTurnLeft = Clip("CemaraTurnLeft", 1f);
        gm.Ani_CemaraTurnRight = Clip("CemaraTurnRight", 1f);
        // The car's rig has its pivot at the rig's own depth (Behind 0). The camera's rig has
        // Behind 6, putting the pivot 6 units along local z.
        gm.TurnParentObj = TurnRig("TurnParent", gm.Ani_TurnLeft, gm.Ani_TurnRight, 0f);
        gm.CemaraTurnParentObj = TurnRig("CemaraTurnParent", gm.Ani_CemaraTurnLeft, gm.Ani_CemaraTurnRight, 6f);

        gm.MobileInput = Add<FingerEvent>(Make("FingerEvent", null));
        Add<Lightning>(Make("Lightning", null));
        gm.CarShow = BuildCarShow();

        gm.GameGUIManager = gui;
        Engine.Set(gm, "m_RoadManager", roads);
        Engine.Set(gm, "GUIParent", GUIParent);
        Engine.Set(gm, "m_AdsManager", ads);
        gm.AllPlayers = new GameObject[4];
        // These are the four car prefabs registered as Car/Car0 to Car/Car3.
        for (int i = 0; i < 4; i++) gm.AllPlayers[i] = Load("Car/Car" + i);
        // These five keys follow the same part order as the garage's Part_ groups: Tank, Wheel,
        // Thruster, Engine, Gun.
        gm.PropKey = new string[] { "Prop_Tank", "Prop_Wheel", "Prop_Thruster", "Prop_Engine", "Prop_Gun" };
        gm.CarBuyKey = new string[] { "Car0Buy", "Car1Buy", "Car2Buy", "Car3Buy" };
        gm.PlayerCoinKey = "PlayerCoin";
    }

    static GameAudioControler BuildAudio()
    {
        GameObject root = Make("GameAudio", null);
        GameAudioControler a = Add<GameAudioControler>(root);
        string[] names = { "BackGround", "Engine", "Nitrogen", "HitBarrier", "HitZombie", "BarrierBomb", "CraterBomb",
                           "OilAlarm", "Turn", "HitHall", "Gun", "Dead" };
        AudioSource[] s = new AudioSource[names.Length];
        // Each source sits on its own child named for its role. The array order matches both the
        // names list and the assignments below, and index 0 is the looping background.
        for (int i = 0; i < names.Length; i++) s[i] = Add<AudioSource>(Make(names[i], root.transform));
        s[0].loop = true;
        a.BackGroundSource = s[0]; a.EngineSource = s[1]; a.NitrogenSource = s[2]; a.HitBarrierSource = s[3];
        a.HitZombieSource = s[4]; a.BarrierBombSource = s[5]; a.CraterBombSource = s[6]; a.OilAlarmSource = s[7];
        a.TurnSource = s[8]; a.HitHallSource = s[9]; a.GunSource = s[10]; a.DeadSource = s[11];
        a.AllAudioSources = s;
        // Index 0 of BackGroundClip is the menu music and index 1 the game music.
        a.BackGroundClip = new AudioClip[] { Sound("Music_Menu", 60), Sound("Music_Game", 90) };
        a.NitrogenClip = Sound("Nitrogen", 1.5f);
        a.OilAlarmClip = Sound("OilAlarm", 0.8f);
        a.TurnClip = Sound("Turn", 0.5f);
        a.HitHallClip = Sound("HitHall", 1);
        a.OilBombClips = new AudioClip[] { Sound("OilBomb_1", 1), Sound("OilBomb_2", 1) };
        a.CraterBombClip = Sound("CraterBomb", 1);
        a.Gun_SmallClip = Sound("Gun_Small", 0.3f);
        a.Gun_MidClip = Sound("Gun_Mid", 0.3f);
        a.Gun_BigClip = Sound("Gun_Big", 0.4f);
        a.DeadClip = Sound("ZombieDead", 0.6f);
        a.HitZombieClip = Sound("HitZombie", 0.4f);
        return a;
    }

    static GameObject TurnRig(string name, AnimationClip left, AnimationClip right, float behind)
    {
        GameObject rig = Make(name, null);
        // Both turn clips are added, then the default clip is cleared so nothing plays until a
        // turn is started.
        Anim(rig, left, right).clip = null;
        // This point must stay the rig's first child, because TurnCurve poses GetChild(0).
        Make(name + "_Point", rig.transform);
        TurnCurve curve = Add<TurnCurve>(rig);
        curve.LeftClip = left.name;
        curve.RightClip = right.name;
        curve.Behind = behind;
        return rig;
    }

    /// <summary>The garage's display: CarShow > Car (slid to x = -3 * id) > four cars 3 units apart.</summary>
    static GameObject BuildCarShow()
    {
        // Car i sits at x 3i inside the row, so sliding the row to -3 * id centres that car. For
        // id 2 the row moves to -6 and car 2 lands at x 0.
        GameObject show = Make("CarShow", null, V(0, -500, 0));
        CarShow cs = Add<CarShow>(show);
        Transform row = Make("Car", show.transform).transform;
        cs.CarProps = new CarPropParent[4];
        cs.CarRotateColliders = new BoxCollider[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject car = Make("ShowCar" + i, row, V(3 * i, 0, 0));
            Mesh(Make("Body", car.transform, V(0, 0.6f, 0)), "Car" + i + "_Skin");
            CarPropParent props = Add<CarPropParent>(car);
            props.DefendParent = Make("DefendParent", car.transform, V(0, 1.2f, 0)).transform;
            props.GunParent = Make("GunParent", car.transform, V(0, 1.3f, 0.5f)).transform;
            props.TunjinParent = Make("TunjinParent", car.transform, V(0, 0.6f, -2)).transform;
            props.WheelRenders = new Renderer[4];
            for (int k = 0; k < 4; k++)
                props.WheelRenders[k] = Mesh(Make("Wheel" + k, car.transform, V(k % 2 == 0 ? -0.8f : 0.8f, 0.4f, k < 2 ? 1.3f : -1.3f)), "Tyre");
            cs.CarProps[i] = props;
            cs.CarRotateColliders[i] = Box(car, V(0, 0.6f, 0), V(2, 1.2f, 4), false);
        }
        // The display starts inactive.
        show.SetActive(false);
        return show;
    }

    // ---- screens (GameGUIControler.GUIObjects) ----

    static GameObject[] BuildScreens(GameObject cam, GameObject guiCam)
    {
        Transform a;
        // The array index is each screen's slot in GUIObjects, given in the comments below. Show*
        // targets are sent to guiCam, which carries GameGUIControler; game actions go to cam,
        // which carries GameManager.
        GameObject[] s = new GameObject[11];

        // 0: start
        s[0] = Group("Start_Group", out a);
        Label("Label_Title", a, "Title");
        Button("Button_Play", a, guiCam, "ShowShop");
        // The sound checkbox reports to the group object itself, which holds GameStartUI.
        Add<GameStartUI>(s[0]).SoundCheck = Checkbox("Checkbox_Sound", a, s[0], "SoundControl");
        Button("Button_Rate", a, cam, "GameRate");
        Button("Button_More", a, cam, "MoreGames");

        // 1: map (never shown by the game)
        s[1] = Group("Map_Group", out a);

        // 2: garage
        s[2] = Group("Shop_Group", out a);
        ShopManager shop = Add<ShopManager>(s[2]);
        Engine.Set(shop, "PlayerCoinLabel", Label("Label_Coin", a, ""));
        shop.ShopBG = Make("ShopBG", a).transform;
        Button("Button_Back", a, guiCam, "ShowStart");
        Button("Button_Prev", a, s[2], "PreviousCar");
        Button("Button_Next", a, s[2], "NextCar");
        string[] parts = { "Tank", "Wheel", "Thruster", "Engine", "Gun" };
        shop.PropPriceLabel = new UILabel[5];
        shop.PropLevelSlider = new UISlider[5];
        for (int i = 0; i < 5; i++)
        {
            Transform part = Make("Part_" + parts[i], a).transform;
            shop.PropPriceLabel[i] = Label("Label_" + parts[i] + "Price", part, "");
            shop.PropLevelSlider[i] = Slider("Slider_" + parts[i], part, 0);
            // Part i sends PropBuyAction0 to PropBuyAction4. The same index i selects its price
            // label and level slider.
            Button("Button_" + parts[i], part, s[2], "PropBuyAction" + i);
        }
        shop.Button_Start = Button("Button_Start", a, cam, "GameStart");
        // The locked button has a collider but sends no message.
        shop.Button_EnStart = Button("Button_Locked", a, null, null);
        BuyCarGUI buy = Add<BuyCarGUI>(Make("Shop_UI", a));
        buy.BuyGUI = Make("BuyCar", buy.transform);
        buy.PriceLabel = Label("Label_CarPrice", buy.BuyGUI.transform, "");
        buy.Button_Buy = Button("Button_Buy", buy.BuyGUI.transform, s[2], "BuyCarAction");
        buy.NotEmoughMoney = Make("NotEnoughMoney", buy.transform);
        Label("Label_NotEnoughMoney", buy.NotEmoughMoney.transform, "Not enough coins");
        // The not-enough-coins notice starts hidden.
        buy.NotEmoughMoney.SetActive(false);

        // 3: the HUD while playing
        s[3] = Group("Playing_Group", out a);
        PlayingGUIManager hud = Add<PlayingGUIManager>(s[3]);
        hud.BulletLabel = Label("Label_Bullet", a, "0");
        hud.DistanceLabel = Label("Label_Distance", a, "0M");
        hud.Nitrogen = Make("Needle_Nitrogen", a).transform;
        hud.Oil = Make("Needle_Oil", a).transform;
        hud.BloodSlider = Slider("Slider_Blood", a, 1);
        // This array pairs index by index with BloodArrowValue. A value of 0 maps to 90 degrees
        // and 1 to -90, so each 0.2 step turns the arrow by -36 degrees.
        hud.BloodSliderValue = new float[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f };
        hud.BloodArrowValue = new float[] { 90f, 54f, 18f, -18f, -54f, -90f };
        hud.NitrogenSlider = Slider("Slider_Nitrogen", a, 0.5f);
        Anim(hud.NitrogenSlider.gameObject, Clip("N2OAnimation", 0.6f));
        hud.NitrogenSliderValue = new float[] { 0.5f, 0.9f };
        hud.ZombieHitSlider = Slider("Slider_ZombieHit", a, 0);
        hud.SpeedingAni = Make("SpeedingEffect", a);
        Add<UISprite>(hud.SpeedingAni);
        hud.DamageAni = Make("DamageEffect", a);
        Add<UISprite>(hud.DamageAni);
        Anim(hud.DamageAni, Clip("Damage_Animation", 0.5f));
        hud.StartAniObj = Make("StartAnimation", a);
        Label("Label_Ready", hud.StartAniObj.transform, "Ready... Go!");
        Anim(hud.StartAniObj, Clip("Start_Animation", 3f));
        hud.Star = Load("GUI/Star");
        hud.ReachZombieHitAni = Load("GUI/ReachZombieHit");
        // The boost button has no UIButtonMessage. NGUIButtonAction is added to the same object
        // instead.
        hud.Boost = Add<NGUIButtonAction>(Button("Button_Boost", a, null, null));
        hud.PauseButton = Button("Button_Pause", a, cam, "GamePause").GetComponent<BoxCollider>();

        // 4: pause
        s[4] = Group("Pause_Group", out a);
        Label("Label_Paused", a, "Paused");
        Add<GamePause>(s[4]).SoundSwitch = Checkbox("Checkbox_Sound", a, s[4], "GameSoundEffect");
        Button("Button_Resume", a, cam, "GameResume");
        Button("Button_Restart", a, cam, "GameReStart");
        Button("Button_Garage", a, cam, "ShowGarage");

        // 5: the result of a run; its buttons wake up after half a second
        s[5] = Group("Complete_Group", out a);
        GameResult result = Add<GameResult>(s[5]);
        result.Label_Score = Label("Label_Score", a, "");
        result.Label_BestRecord = Label("Label_BestRecord", a, "");
        result.Label_Distance = Label("Label_Distance", a, "");
        result.Label_ZombieHit = Label("Label_ZombieHit", a, "");
        result.Label_Total = Label("Label_Total", a, "");
        // Both result buttons carry a MyButtonActive with a half-second delay.
        Add<MyButtonActive>(Button("Button_Restart", a, cam, "GameReStart")).delay = 0.5f;
        Add<MyButtonActive>(Button("Button_Garage", a, cam, "ShowGarage")).delay = 0.5f;

        // 6: exit
        s[6] = Group("Exit_Group", out a);
        Label("Label_Exit", a, "Quit the game?");
        Button("Button_Yes", a, cam, "GameExit");
        Button("Button_No", a, guiCam, "ShowStart");

        // 7: level passed (never shown by the game)
        s[7] = Group("PassLevel_Group", out a);
        PassLevel pass = Add<PassLevel>(s[7]);
        pass.Label_Distance = Label("Label_Distance", a, "");
        pass.Label_ZombieHit = Label("Label_ZombieHit", a, "");
        pass.Label_Total = Label("Label_Total", a, "");

        // 8, 9: hit combos, shown over the HUD for one play of their clip
        string[] combos = { "ZombieHit_Achievement", "BarrierHit_Achievement" };
        for (int i = 0; i < 2; i++)
        {
            // Both combo screens share one layout: a count label and a 1.5-second Combo_Animation
            // as their only clip.
            s[8 + i] = Group(combos[i], out a);
            Add<HitAchievement>(s[8 + i]).HitCountLabel = Label("Label_HitCount", a, "");
            Anim(s[8 + i], Clip("Combo_Animation", 1.5f));
        }

        // 10: the new-player guide's signs
        s[10] = Make("NewPlayerGuide", null);
        NewPlayerGuide guide = Add<NewPlayerGuide>(s[10]);
        GameObject[] signs = new GameObject[6];
        string[] signNames = { "Boost", "Nitrogen", "HP", "TurnLeft", "TurnRight", "Wave" };
        for (int i = 0; i < 6; i++)
        {
            signs[i] = Make("Sign_" + signNames[i], s[10].transform);
            Mesh(signs[i], "Guide_" + signNames[i]);
        }
        guide.Boost = signs[0]; guide.Nitrogen = signs[1]; guide.HP = signs[2];
        guide.TurnLeft = signs[3]; guide.TurnRight = signs[4]; guide.Wave = signs[5];

        // Every screen slot, the guide included, is marked as a prefab.
        foreach (GameObject screen in s) Engine.Prefab(screen);
        return s;
    }

    // ---- assets: made once per engine lifetime (Engine.Reset clears them) ----

    static void BuildAssets()
    {
        int barrierLayer = LayerMask.NameToLayer("Barrier");

        // Zombies: the script, an Animation with its four clips, a trigger box.
        string[] zombies = { "Zombie_Boy", "Zombie_Robot", "Zombie_Mask", "Zombie_Medium" };
        Type[] zombieTypes = { typeof(BoyZombie), typeof(RobotZombie), typeof(MaskZombie), typeof(MediumZombie) };
        for (int i = 0; i < 4; i++)
        {
            GameObject z = Make(zombies[i], null);
            // Each type in zombieTypes must derive from ZomebieBase, or this cast throws.
            ZomebieBase zb = (ZomebieBase)z.AddComponent(zombieTypes[i]);
            zb.AniWait = Clip("Wait", 30f);
            zb.AniWalk = Clip("Walk", 30f);
            zb.AniDead = Clip("Dead", 1f);
            zb.AniShot = Clip("Shot", 1f);
            // Wait is passed first, so it is the default clip.
            Anim(z, zb.AniWait, zb.AniWalk, zb.AniDead, zb.AniShot);
            // The trigger box is 0.8 wide and deep and 2 tall, centred at height 1, so it spans
            // the ground to y 2.
            Box(z, V(0, 1, 0), V(0.8f, 2, 0.8f), true);
            Mesh(Make("Body", z.transform, V(0, 1, 0)), zombies[i]);
            Asset("Zombie/" + zombies[i], z);
        }

        GameObject bullet = Make("Bullet", null);
        Add<Bullet>(bullet);
        Box(bullet, Vector3.zero, V(0.3f, 0.3f, 0.3f), true);
        Asset("Bullet", bullet);
        Asset("Effect/Thunder", Particles("Thunder", null, Vector3.zero));
        Asset("Effect/WheelSlip", Particles("WheelSlip", null, Vector3.zero));

        // Barriers are spawned turned 90 degrees about x (local y runs along the road, local -z up).
        Vector3 carSize = V(1.6f, 1.8f, 1.2f), busSize = V(1.6f, 2.6f, 2.8f);
        Asset("Barrier/Barrier_Car", Barrier("Barrier_Car", barrierLayer, carSize, V(0, 0.9f, -0.6f), V(0, -0.9f, -0.6f)));
        Asset("Barrier/Barrier_Car2", Barrier("Barrier_Car2", barrierLayer, carSize, V(0, 0.9f, -0.6f), V(0, -0.9f, -0.6f)));
        Asset("Barrier/Barrier_Bus", Barrier("Barrier_Bus", barrierLayer, busSize, V(0, 2.6f, -1.4f), V(0, 0, -1.4f), V(0, -2.6f, -1.4f)));
        GameObject oil = Barrier("Barrier_Oilcan", barrierLayer, V(1, 1, 1.2f), V(0, 0, -0.6f));
        // Only the oil can gets a Rigidbody of its own, with a mass of 200.
        Add<Rigidbody>(oil).mass = 200;
        oil.GetComponent<Barrier>().BombEffect = Particles("Bomb", oil.transform, Vector3.zero);
        Asset("Barrier/Barrier_Oilcan", oil);
        GameObject craterObj = Barrier("Barrier_Crater", barrierLayer, V(1.6f, 2.4f, 0.6f), V(0, 0, -0.3f));
        Crater crater = Add<Crater>(craterObj);
        crater.BombObj = Particles("Blast", craterObj.transform, Vector3.zero);
        // The fireball starts 20 units up and 15 back in the crater's local space.
        crater.FireBallTransform = Make("FireBall", craterObj.transform, V(0, 20, -15)).transform;
        Mesh(crater.FireBallTransform.gameObject, "FireBall");
        crater.CraterObj = Make("CraterMesh", craterObj.transform);
        Mesh(crater.CraterObj, "Crater");
        Asset("Barrier/Barrier_Crater", craterObj);

        // Car parts: guns and thrusters per car and level, wheel textures.
        for (int c = 0; c < 4; c++)
            for (int l = 1; l <= 3; l++)
            {
                GameObject gunObj = Make("Car" + c + "_Gun_" + l, null);
                Mesh(gunObj, "Gun_" + l);
                Gun gun = Add<Gun>(gunObj);
                gun.GunType = (GunTypes)(l - 1);
                gun.ShotPoint = Make("ShotPoint", gunObj.transform, V(0, -1, 0)).transform;
                gun.Effect = Particles("Effect", gunObj.transform, V(0, -1, 0));
                Asset("Props/Car" + c + "_Gun_" + l, gunObj);

                GameObject thruster = Make("Car" + c + "_Tuijin_" + l, null);
                Mesh(thruster, "Thruster_" + l);
                Nitrogen n = Add<Nitrogen>(thruster);
                GameObject[] flames = new GameObject[3];
                for (int k = 0; k < 3; k++)
                {
                    // The three flames sit at x -0.3, 0 and 0.3.
                    flames[k] = Make("Flame" + (k + 1), thruster.transform, V(0.3f * (k - 1), 0, 0));
                    Add<ParticleSystem>(flames[k]);
                }
                n.NitrogenObj1 = flames[0]; n.NitrogenObj2 = flames[1]; n.NitrogenObj3 = flames[2];
                Asset("Props/Car" + c + "_Tuijin_" + l, thruster);

                // This resource is a Texture, not a GameObject.
                Engine.AddResource("Props/Car" + c + "_luntai" + l, new Texture { name = "Car" + c + "_luntai" + l });
            }

        // The cars are registered after the part prefabs.
        for (int i = 0; i < 4; i++) Asset("Car/Car" + i, Car(i));

        // The HUD's star for a zombie hit (removed by its clip's event) and the 20-hit reward.
        GameObject star = Make("Star", null);
        Add<UISprite>(star);
        Add<StarFly>(star);
        AnimationClip fly = Clip("StarFly", 1f);
        // The event fires at 0.9 seconds of the one-second clip and calls TimeUpDestroy.
        fly.AddEvent(new AnimationEvent { time = 0.9f, functionName = "TimeUpDestroy" });
        Anim(star, fly);
        Asset("GUI/Star", star);
        GameObject reward = Make("ReachZombieHit", null);
        Label("Label_Reward", reward.transform, "HP +2");
        Anim(reward, Clip("Stars Animation", 1.5f));
        Asset("GUI/ReachZombieHit", reward);

        GameObject[] tiles =
        {
            Tile("Road_Forward_88", RoadDirection.Forward, false),
            Tile("Road_Left_88", RoadDirection.Left, false),
            Tile("Road_Right_88", RoadDirection.Right, false),
            Tile("Road_LeftAndRight_88", RoadDirection.LeftAndRight, false),
        };
        // Each tile is registered under Road/ plus its own name, matching the paths BuildGame
        // loads.
        foreach (GameObject t in tiles) Asset("Road/" + t.name, t);
    }

    static GameObject Barrier(string name, int layer, Vector3 pieceSize, params Vector3[] pieces)
    {
        GameObject root = Make(name, null);
        // The root and every piece share the barrier layer. Pieces get solid boxes, not triggers,
        // and are listed in AttachRighbodyObjects in order.
        root.layer = layer;
        Barrier b = Add<Barrier>(root);
        b.DamageValue = 1;
        b.HitBarrierAudioClips = new AudioClip[] { Sound("Hit_" + name, 0.5f) };
        b.AttachRighbodyObjects = new GameObject[pieces.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            GameObject piece = Make("Piece" + i, root.transform, pieces[i]);
            piece.layer = layer;
            Box(piece, Vector3.zero, pieceSize, false);
            Mesh(piece, name);
            b.AttachRighbodyObjects[i] = piece;
        }
        // The fire sits at local z -1, one unit up once the barrier is turned.
        b.FireEffect = Particles("Fire", root.transform, V(0, 0, -1));
        return root;
    }

    /// <summary>A player car: body, four wheels, part mounts and effects; it starts inside the start tile's RoadEnter.</summary>
    static GameObject Car(int i)
    {
        // The car starts at z -40, inside the start tile's RoadEnter, which runs from -44 to -26.
        GameObject car = Make("Car" + i, null, V(0, 0, -40));
        Add<Rigidbody>(car).mass = 1000;
        Box(car, V(0, 0.6f, 0), V(1.8f, 1.2f, 4), false);
        CarManager cm = Add<CarManager>(car);
        // Car 0 gets torque 1500 and top speed 100. Car 3 gets 2100 and 130.
        cm.MaxTorque = 1500 + 200 * i;
        cm.TopSpeed = 100 + 10 * i;
        cm.BrakeTorque = 2100;
        string[] names = { "FL", "FR", "RL", "RR" };
        WheelCollider[] wc = new WheelCollider[4];
        Transform[] wt = new Transform[4];
        for (int k = 0; k < 4; k++)
        {
            Vector3 p = V(k % 2 == 0 ? -0.8f : 0.8f, 0.4f, k < 2 ? 1.3f : -1.3f);
            wc[k] = Add<WheelCollider>(Make("Wheel" + names[k], car.transform, p));
            wc[k].radius = 0.4f;
            wc[k].suspensionDistance = 0.2f;
            wt[k] = Make("Wheel" + names[k] + "_Mesh", car.transform, p).transform;
            Mesh(wt[k].gameObject, "Tyre");
        }
        cm.WheelFL = wc[0]; cm.WheelFR = wc[1]; cm.WheelRL = wc[2]; cm.WheelRR = wc[3];
        cm.WheelFLTrans = wt[0]; cm.WheelFRTrans = wt[1]; cm.WheelRLTrans = wt[2]; cm.WheelRRTrans = wt[3];
        cm.Defand_Parent = Make("Defand_Parent", car.transform, V(0, 1.2f, 0)).transform;
        cm.Gun_Parent = Make("Gun_Parent", car.transform, V(0, 1.3f, 0.5f)).transform;
        cm.Tuijin_Parent = Make("Tuijin_Parent", car.transform, V(0, 0.6f, -2)).transform;
        cm.SmokeEffect = Particles("SmokeEffect", car.transform, V(0, 1, 1.6f));
        cm.FireEffect = Particles("FireEffect", car.transform, V(0, 1, 1.6f));
        cm.CarMaterialObj = Make("Body", car.transform, V(0, 0.6f, 0));
        Mesh(cm.CarMaterialObj, "Car" + i + "_Skin");
        cm.DeadTexture = new Texture { name = "Car_Burnt" };
        cm.EnginAudioClip = Sound("Engine_" + i, 2);
        // Both zombie point lists are empty.
        cm.LeftZombieCarPoints = new Transform[0];
        cm.RightZombieCarPoints = new Transform[0];
        return car;
    }

    /// <summary>
    /// A road tile of 88 units, origin at its centre, road along local +z, lanes within x +-2.2.
    /// Forward tiles lay the next tile from their centre; turn tiles have a junction at the centre
    /// and a wall across the far edge for a car that does not turn.
    /// </summary>
    static GameObject Tile(string name, RoadDirection dir, bool start)
    {
        int roadLayer = LayerMask.NameToLayer("Road"), hallLayer = LayerMask.NameToLayer("RoadHall");
        GameObject tile = Make(name, null);
        RoadSetting rs = Add<RoadSetting>(tile);
        rs.thisRoadDirection = dir;
        rs.RoadSize = 88;
        Road road = Add<Road>(tile);
        road.LimitRoadWidth = 4.4f;
        Mesh(Make("Ground", tile.transform), "Asphalt");
        // The first start point is at the tile's entry edge, z -44, and the second 10 units in.
        road.StartRoadPoints = new Transform[] { Make("StartPoint0", tile.transform, V(0, 0, -44)).transform,
                                                 Make("StartPoint1", tile.transform, V(0, 0, -34)).transform };
        // The start tile's entry also covers the car's start position (z = -40).
        Trigger<RoadEnter>("RoadEnter", tile.transform, V(0, 1.5f, start ? -35 : -38), V(20, 5, start ? 18 : 12), roadLayer).RoadMain = road;

        List<Vector3> zombies = new List<Vector3>(), barriers = new List<Vector3>(), buses = new List<Vector3>();
        if (dir == RoadDirection.Forward)
        {
            // A forward tile allows no turn. Its loader trigger sits at the centre.
            road.CanTurnDirection = AllowTurnDirection.None;
            road.TurnRoadPoints = new Transform[0];
            Trigger<RoadLoaerTrigger>("RoadLoader", tile.transform, V(0, 1.5f, 0), V(20, 5, 6), roadLayer).RoadDirection = RoadDirection.Forward;
            if (!start)
            {
                float[] xs = { 0, -0.6f, 0.6f };
                // Eight zombies run from z -24 to 32 in steps of 8, with x cycling 0, -0.6, 0.6.
                // Zombie 4, for example, is at x -0.6, z 8.
                for (int i = 0; i < 8; i++) zombies.Add(V(xs[i % 3], 0, -24 + 8 * i));
                // Barriers alternate sides at Side (2.3) and -Side. Buses use the same lanes.
                barriers.AddRange(new Vector3[] { V(Side, 0, -12), V(-Side, 0, 6), V(Side, 0, 20), V(-Side, 0, 34) });
                buses.AddRange(new Vector3[] { V(-Side, 0, -24), V(Side, 0, 2) });
            }
        }
        else
        {
            road.CanTurnDirection = dir == RoadDirection.Left ? AllowTurnDirection.Left
                : dir == RoadDirection.Right ? AllowTurnDirection.Right : AllowTurnDirection.Both;
            // ReadyTurn spans z -28 to -10 across 20 units. TurnCorner covers x -6 to 6 and z -4
            // to 4 at the junction.
            Trigger<ReadyTurn>("ReadyTurn", tile.transform, V(0, 1.5f, -19), V(20, 5, 18), roadLayer);
            Trigger<TurnCorner>("TurnCorner", tile.transform, V(0, 1.5f, 0), V(12, 5, 8), roadLayer);
            // Left gets heading 270, and Right and LeftAndRight get 90. The exit point is at x 10
            // for Right and x -10 otherwise. Both turn points take the heading.
            float heading = dir == RoadDirection.Left ? 270 : 90;
            float exit = dir == RoadDirection.Right ? 10 : -10;
            road.TurnRoadPoints = new Transform[] { Make("TurnPoint0", tile.transform).transform,
                                                    Make("TurnPoint1", tile.transform, V(exit, 0, 0)).transform };
            foreach (Transform p in road.TurnRoadPoints) p.localRotation = Quaternion.Euler(0, heading, 0);
            // DeadHall spans z 40 to 44 and 40 units across, on the RoadHall layer.
            Trigger<DeadHall>("DeadHall", tile.transform, V(0, 1.5f, 42), V(40, 5, 4), hallLayer);
            if (dir == RoadDirection.LeftAndRight)
            {
                // The two-way tile gets a loader 40 units out on each side, each with isDelectRoad
                // set.
                RoadLoaerTrigger l = Trigger<RoadLoaerTrigger>("RoadLoader_Left", tile.transform, V(-40, 1.5f, 0), V(8, 5, 12), roadLayer);
                l.RoadDirection = RoadDirection.Left;
                l.isDelectRoad = true;
                RoadLoaerTrigger r = Trigger<RoadLoaerTrigger>("RoadLoader_Right", tile.transform, V(40, 1.5f, 0), V(8, 5, 12), roadLayer);
                r.RoadDirection = RoadDirection.Right;
                r.isDelectRoad = true;
            }
            else
            {
                // A one-way turn tile gets a single loader at z -25.
                Trigger<RoadLoaerTrigger>("RoadLoader", tile.transform, V(0, 1.5f, -25), V(20, 5, 6), roadLayer).RoadDirection = dir;
            }
            // Four zombies stand at z -30, -24, -18 and -12, alternating x 0 and 0.6.
            for (int i = 0; i < 4; i++) zombies.Add(V(i % 2 == 0 ? 0 : 0.6f, 0, -30 + 6 * i));
        }

        // Zombie points are turned 180 degrees, so their local forward faces -z, toward the tile's
        // entry.
        road.ZombiePoints = Points("ZombiePoints", tile.transform, zombies, 180);
        road.BarrierPoints = Points("BarrierPoints", tile.transform, barriers, 0);
        road.BusPoints = Points("BusPoints", tile.transform, buses, 0);
        road.MinZombiePb = 50;
        road.MaxZombiePb = 100;
        road.CarBarrierPb = 25;
        road.CraterPb = 25;
        road.OilPb = 25;
        road.BusBarrierPb = 50;
        return tile;
    }

    /// <summary>
    /// An empty list still makes the group but returns an empty array, as for the start tile or a
    /// turn tile's barriers. Every point takes the same yaw.
    /// </summary>
    static GameObject[] Points(string name, Transform tile, List<Vector3> positions, float yaw)
    {
        GameObject group = Make(name, tile);
        Add<DrawGizmos>(group);
        GameObject[] points = new GameObject[positions.Count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Make(name + i, group.transform, positions[i]);
            points[i].transform.localRotation = Quaternion.Euler(0, yaw, 0);
        }
        return points;
    }
}
