/*
 * Coordinates a run of the game and is reachable through the static Instance, which Awake assigns.
 * Awake loads the zombie, barrier, bullet and effect prefabs from Resources and turns off physics
 * between the Barrier layer and the road layers. A run goes through GameInit, which resets the hit
 * counter, roads and camera, and then GameStart, which spawns the selected car, aims the camera
 * and shows the HUD and guide. GamePause and GameResume toggle Time.timeScale, and ShowGameResult
 * scores the run, banks the coins and picks an ad. Coins, the best record, the car choice, prop
 * levels and a result counter are stored through PlayerPrefsX as one-element int arrays, while
 * prop stats come from per-car XML files in Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
/// <summary>
/// 游戏管理类
/// </summary>
public class GameManager : MonoBehaviour
{    
    public GameGUIControler GameGUIManager;//游戏界面管理类
    public GameAudioControler GameAudioManager;//游戏声音管理类
    [SerializeField]
    RoadManager m_RoadManager;//游戏地图管理类（私有）
    public GameObject TurnParentObj;//跳跃节点对象
    public GameObject CemaraTurnParentObj;//摄像机跳跃节点                
    public AnimationClip Ani_CemaraTurnLeft;//摄像机向左转向动画
    public AnimationClip Ani_CemaraTurnRight;//摄像机向右转向动画
    public AnimationClip Ani_TurnLeft;//车向左转向动画
    public AnimationClip Ani_TurnRight;//车向右转向动画
    public FingerEvent MobileInput;//Android设备控制类 
    /*预设对象*/
    [HideInInspector]
    public GameObject Pre_RobotZombie;//机器僵尸预设对象
    [HideInInspector]
    public GameObject Pre_MaskZombie;//面具僵尸预设对象
    [HideInInspector]
    public GameObject Pre_BoyZombie;//男孩僵尸预设对象
    [HideInInspector]
    public GameObject Pre_MediumZombie;//中型僵尸预设对象
    [HideInInspector]
    public GameObject Pre_Bullet;//子弹预设对象
    [HideInInspector]
    public GameObject Pre_SlipPrefab;//漂移特效预设对象
    [HideInInspector]
    public GameObject Pre_Barrier_Bus;//障碍公交车预设对象
    [HideInInspector]
    public GameObject Pre_Barrier_Car;//障碍汽车预设对象
    [HideInInspector]
    public GameObject Pre_Barrier_Car2;//障碍汽车预设对象
    [HideInInspector]
    public GameObject Pre_Barrier_Crater;//陨石预设对象
    [HideInInspector]
    public GameObject Pre_Barrier_Oil;//油桶预设对象
    [HideInInspector]
    public GameObject Pre_Lightning;//闪电预设对象
    public GameObject[] AllPlayers;//玩家车预设对象（使用此对象创建玩家车实例）
    [HideInInspector]
    public GameObject Player;//玩家实例对象
    /*预设对象*/
    [SerializeField]
    Transform GUIParent;//界面节点，用于实例化GUI节点
    public GameObject CarShow;//在游戏界面显示的玩家车
    public string[] PropKey;//道具键
    public string[] CarBuyKey;//汽车销售情况键，保存
    public string PlayerCoinKey;
    public List<Prop> GamePropConfig;//车库道具集合
    [HideInInspector]
    public List<GameObject> AllBarrierList = new List<GameObject>();//所有障碍物的集合
    /// <summary>
    /// Static, so every instance shares it; GameInit sets it back to 0 at the start of each run.
    /// </summary>
    public static int ZombieHitCount = 0;//撞到僵尸的数量
    [HideInInspector]
    public NewPlayerGuide NewPlayerGuideManager;//新手引导界面管理类
    /// <summary>
    /// 游戏管理类实例（单例）
    /// </summary>
    static GameManager m_GameManager;
    /// <summary>
    /// Returns the GameManager whose Awake ran most recently, and null before any has run.
    /// </summary>
    public static GameManager Instance
    {
        get { return m_GameManager; }
    }
    [SerializeField]
    AdsManager m_AdsManager;//广告处理类（私有）
    #region 内部方法
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Assigned first in Awake, so Instance is available to other scene objects by the time
        // their Start runs.
        m_GameManager = this;
        Pre_BoyZombie = Resources.Load("Zombie/Zombie_Boy") as GameObject;
        Pre_RobotZombie = Resources.Load("Zombie/Zombie_Robot") as GameObject;
        Pre_MaskZombie = Resources.Load("Zombie/Zombie_Mask") as GameObject;
        Pre_MediumZombie = Resources.Load("Zombie/Zombie_Medium") as GameObject;
        Pre_Bullet = Resources.Load("Bullet") as GameObject;
        Pre_SlipPrefab = Resources.Load("Effect/WheelSlip") as GameObject;
        Pre_Lightning= Resources.Load("Effect/Thunder") as GameObject;
        Pre_Barrier_Bus = Resources.Load("Barrier/Barrier_Bus") as GameObject;
        Pre_Barrier_Car = Resources.Load("Barrier/Barrier_Car") as GameObject;
        Pre_Barrier_Car2 = Resources.Load("Barrier/Barrier_Car2") as GameObject;
        Pre_Barrier_Crater = Resources.Load("Barrier/Barrier_Crater") as GameObject;
        Pre_Barrier_Oil = Resources.Load("Barrier/Barrier_Oilcan") as GameObject;
        
        // Barriers pass through objects on the RoadHall and Road layers. The setting is global, so
        // it stays in force until something changes it.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Barrier"), LayerMask.NameToLayer("RoadHall"), true);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Barrier"), LayerMask.NameToLayer("Road"), true);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        // Coins are seeded before the menu music starts; on first launch this copies the XML
        // default into PlayerPrefs.
        InitPlayerDefaultCoin();
        GameAudioManager.GUIBGMusicPlay();
    }
    #endregion
    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void GameInit()
    {      
        ZombieHitCount = 0;
        // The previous car is destroyed first, so the next GameStart always spawns a fresh car
        // with the current upgrades applied.
        if (Player != null)
        {
            Destroy(Player);
            Player = null;
        }
        m_RoadManager.InitRoads();//初始化地图
        GlobalVariables.HasCreateFirstBarrier = false;
        // The camera goes back to height 3.035 with zero rotation; GameStart then hands it to
        // CemaraFollow.
        Camera.mainCamera.transform.position = new Vector3(0f, 3.035f, 0f);
        Quaternion rot = new Quaternion();
        rot.eulerAngles = Vector3.zero;
        Camera.mainCamera.transform.rotation = rot;
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        Player = InstantiatePlayer();
        CemaraFollow cemara = Camera.main.GetComponent<CemaraFollow>();
        // The follow offsets are zeroed before the target is set, so the camera starts from the
        // same settings on every run.
        cemara.isPositionX = true;
        cemara.positionValue = 0;
        cemara.rotateYValue = 0;
        cemara.target = Player.transform;
        GameGUIManager.ShowPlaying();
        GameAudioManager.GameBGMusicPlay();
        //开启新手指南
        if (!NewPlayerGuideManager)
        {
            InstanceNewPlayerGuide();
        }
        NewPlayerGuideManager.gameObject.SetActiveRecursively(true);
    }
    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void GamePause()
    {
        // A timeScale of 0 freezes physics and scaled time, and coroutines waiting on
        // WaitForSeconds also stall until GameResume or a garage or restart call sets it back to
        // 1.
        Time.timeScale = 0;
        GameGUIManager.ShowPause();
        // Only the engine source is paused here; one-shot effects that are already playing on
        // other sources keep going.
        GameAudioManager.EngineSource.Pause();
        m_AdsManager.ShowProbabilityFullScreenAdCs("gamepause");
        if (NewPlayerGuideManager)
        {
            NewPlayerGuideManager.gameObject.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// 游戏继续
    /// </summary>
    public void GameResume()
    {
        Time.timeScale = 1;
        GameGUIManager.ShowPlaying();
        // The engine is restarted only while sound is on, matching the isSoundOn checks in
        // GameAudioControler.
        if (GameAudioManager.isSoundOn)
        {
            GameAudioManager.EngineSource.Play();
            GameAudioManager.EngineSource.enabled = true;
        }
        if (NewPlayerGuideManager)
        {
            NewPlayerGuideManager.gameObject.SetActiveRecursively(true);
        }
    }
    /// <summary>
    /// 游戏结束源结果，显示结果界面
    /// </summary>
    /// <param name="dis">距离</param>
    /// <param name="hit">击倒僵尸的个数</param>
    /// <param name="completePercent">完成百分比</param>
    /// <param name="delayTime">延时事件</param>
    public IEnumerator ShowGameResult(int dis, int hit,float completePercent,float delayTime)
    {
        // Meant to run as a coroutine. delayTime is counted in scaled seconds, so the result
        // screen does not appear while timeScale stays at 0.
        yield return new WaitForSeconds(delayTime);
        GameObject gui = GameGUIManager.SetGUIEnable(5);
        GameResult gr = gui.GetComponent<GameResult>();
        // Distance earns 0.4 coin per unit, rounded down. A distance of 253 gives 101, and with 12
        // hits the total is 113.
        int tempDis = Mathf.FloorToInt(dis * 0.4f);
        gr.Label_Distance.text = tempDis.ToString();
        gr.Label_ZombieHit.text = hit.ToString();
        int total = tempDis + hit;
        gr.Label_Total.text = total.ToString();
        // The score and best-record labels show the raw distance with an M suffix, not the
        // 0.4-scaled value.
        gr.Label_Score.text = dis.ToString() + "M";
        int record = GetPlayerBestRecord();
        // A tie keeps the old record; only a strictly longer distance is saved.
        if (dis > record)
        {
            gr.Label_BestRecord.text = dis.ToString() + "M";
            SetPlayerBestRecord(dis);
        }
        else
        {
            gr.Label_BestRecord.text = record.ToString() + "M";
        }
        GameAudioManager.GUIBGMusicPlay();
        //统计金币
        SetPlayerTotalCoin(GetPlayerTotalCoin() + total);
        GameAudioManager.EngineSource.Pause();
        yield return new WaitForSeconds(0.5f);
        // The counter runs from 1 to 20 and wraps, so the start-game ad shows once every 20
        // results.
        SetGameResultCount();
        if (GetGameResultCount() >= 20)
        {
            m_AdsManager.ShowGameStartADs();
        }
        else
        {
            // Every result that is not the twentieth in the cycle asks for the gift ad under the
            // name gamegift instead.
            m_AdsManager.ShowProbabilityFullScreenAdCs("gamegift");
        }        
    }
    /// <summary>
    /// 游戏重玩
    /// </summary>
    public void GameReStart()
    {
        // timeScale is restored before the reset in case the restart follows a pause; then the
        // same GameInit and GameStart sequence as a new run is used.
        Time.timeScale = 1;
        GameInit();
        GameStart();
    }
    /// <summary>
    /// 显示车库界面
    /// </summary>
    public void ShowGarage()
    {
        Time.timeScale = 1;
        // GameInit destroys the player car and rebuilds the roads before the shop panel appears,
        // and the engine source is re-enabled for the next run.
        GameInit();
        GameGUIManager.ShowShop();
        GameAudioManager.EngineSource.enabled=true;
        //结束新手指南
        if (NewPlayerGuideManager)
        {
            // The guide objects are hidden rather than destroyed, so the next GameStart reuses the
            // same guide.
            NewPlayerGuideManager.HideAllGuideObject();
        }
    }
    /// <summary>
    /// 游戏通关
    /// </summary>
    public void ShowPassedLevel(int dis,int hit,int total)
    {
        // Panel 7 replaces the current screen through SetGUIEnable, so the back key sees its
        // prefab name.
        GameObject gui=GameGUIManager.SetGUIEnable(7);
        PassLevel pass= gui.GetComponent<PassLevel>();
        pass.Label_Distance.text = dis.ToString();
        pass.Label_ZombieHit.text = hit.ToString();
        pass.Label_Total.text = total.ToString();
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void StartNewLevel()
    { }
    /// <summary>
    /// 显示撞倒僵尸数量帮助界面
    /// </summary>
    public void ShowZombieHitAhievement(int hit)
    {
        // Panels 8 and 9 are made by CreateGUIPrefab, so they stay when the main panel changes,
        // and every call adds a new one.
        GameObject gui = GameGUIManager.CreateGUIPrefab(8);
        HitAchievement ha = gui.GetComponent<HitAchievement>();
        gui.animation.Play();
        ha.HitCountLabel.text ="X"+ hit.ToString();
    }
    /// <summary>
    /// 显示撞倒障碍数量成就界面
    /// </summary>
    public void ShowBarrierHitAhievement(int hit)
    {
        GameObject gui = GameGUIManager.CreateGUIPrefab(9);
        HitAchievement ha = gui.GetComponent<HitAchievement>();
        gui.animation.Play();
        ha.HitCountLabel.text = "X" + hit.ToString();
    }
    /// <summary>
    /// 游戏退出
    /// </summary>
    public void GameExit()
    {
        // Ads are torn down before the application quits.
        m_AdsManager.DestroyAllADs();
        Application.Quit();
           
    }
    /// <summary>
    /// 游戏评论
    /// </summary>
    public void GameRate()
    {
        // Opens the app's store page through a market link that the device handles.
        Application.OpenURL("market://details?id=com.example.ZombieRacing.en");
    }
    /// <summary>
    /// 显示更多游戏
    /// </summary>
    public void MoreGames()
    {
        Application.OpenURL("http://games.example/android?language=en&tag=crosspromo");
    }
    /// <summary>
    /// 游戏赠送
    /// </summary>
    void Gift()
    {
        m_AdsManager.ShowFullScreenADs("gamestart");
    }
    /// <summary>
    /// 实例化玩家车
    /// </summary>
    public GameObject InstantiatePlayer()
    {
        // With no stored choice, the first entry of AllPlayers is used; otherwise the first
        // element of the stored int array is the index.
        int carIndex = 0;
        if (PlayerPrefs.HasKey(GlobalVariables.CarSelectedID))
        {
            carIndex = PlayerPrefsX.GetIntArray(GlobalVariables.CarSelectedID)[0];
        }
        GameObject player = Instantiate(AllPlayers[carIndex]) as GameObject;//实例化玩家车
        player.name = "PlayerCar";
        CarManager cm = player.GetComponent<CarManager>();//获取车管理脚本
        // Each GetProp call returns null when this car has no stored level for that prop, and the
        // car then keeps its prefab's value.
        PropInit tankProp = GetProp(PropType.油箱);
        if (tankProp != null)
        {
            // For the tank, the config's Time value becomes the maximum HP.
            cm.MaxHP = tankProp.Time;
        }
        
        PropInit engineProp = GetProp(PropType.引擎);
        if (engineProp != null)
        {
            // Engine and wheel boosts compound. With a MaxTorque of 100, an engine value of 20
            // gives 120, and a wheel value of 10 then adds 12, for 132.
            cm.MaxTorque += cm.MaxTorque * engineProp.Time / 100;//根据引擎等级增加动力
        }
        
        PropInit gunProp = GetProp(PropType.枪);
        if (gunProp != null)
        {
            cm.BulletCount=gunProp.Time;
            // The gun and thruster prefabs load from the paths built in GetProp and are mounted
            // with a 270-degree X rotation under the car's mount points.
            GameObject gunObject = Instantiate(Resources.Load(gunProp.PrefabName)) as GameObject;
            gunObject.transform.parent = cm.Gun_Parent;
            gunObject.transform.localPosition = Vector3.zero;
            gunObject.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
            gunObject.transform.localScale = Vector3.one;
        }
        
        PropInit wheelProp = GetProp(PropType.车轮);
        if (wheelProp != null)
        {           
            cm.MaxTorque += cm.MaxTorque * wheelProp.Time / 100;
            // The wheel prop swaps the tyre texture instead of instantiating a model.
            cm.SetWheelTireTexture(Resources.Load(wheelProp.PrefabName) as Texture);
        }
        
        PropInit thrusterProp = GetProp(PropType.推进器);
        if (thrusterProp != null)
        {
            cm.MaxNitrogenValue = thrusterProp.Time;
            GameObject thrusterObject = Instantiate(Resources.Load(thrusterProp.PrefabName)) as GameObject;
            // The car keeps the new thruster's Nitrogen component in NitrogenManager, and Time
            // sets the maximum nitrogen.
            cm.NitrogenManager = thrusterObject.GetComponent<Nitrogen>();
            thrusterObject.transform.parent = cm.Tuijin_Parent;
            thrusterObject.transform.localPosition = Vector3.zero;
            thrusterObject.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
            thrusterObject.transform.localScale = Vector3.one;
        }
        return player;
    }
    /// <summary>
    /// 初始化玩家默认的金额
    /// </summary>
    public void InitPlayerDefaultCoin()
    {
        // A stored value takes priority; the XML default is read only when no coin key exists.
        if (PlayerPrefs.HasKey(PlayerCoinKey))
        {
            GlobalVariables.PlayerCoin=PlayerPrefsX.GetIntArray(PlayerCoinKey)[0];
        }
        else
        {
            TextAsset text = (TextAsset)Resources.Load("XML/DefaultPlayerConfig", typeof(TextAsset));
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(text.text);
                // Every child element writes its defaultCoin, so the last one wins. Any load or
                // parse error is caught and leaves PlayerCoin unchanged.
                foreach (XmlElement node in doc.DocumentElement)
                {
                    int defaultCoin = int.Parse(node.Attributes["defaultCoin"].Value);
                    GlobalVariables.PlayerCoin = defaultCoin;
                    PlayerPrefsX.SetIntArray(PlayerCoinKey, new int[] { defaultCoin });
                }
            }
            catch (System.Exception)
            { }
        }
    }
    /// <summary>
    /// 获取玩家使用的金币总数
    /// </summary>
    public int GetPlayerTotalCoin()
    {
        int totalCoin = 0;
        if (PlayerPrefs.HasKey(PlayerCoinKey))
        {
            totalCoin=PlayerPrefsX.GetIntArray(PlayerCoinKey)[0];
        }
        return totalCoin;
    }
    /// <summary>
    /// 设置玩家的金币数
    /// </summary>
    public void SetPlayerTotalCoin(int coin)
    {
        PlayerPrefsX.SetIntArray(PlayerCoinKey, new int[] { coin });
    }
    /// <summary>
    /// 获取车库道具配置信息
    /// </summary>
    /// <param name="xml">配置文件的路径</param>
    public List<Prop> GetPropsConfig(string xml)
    {
        // Each child element becomes one Prop, appended in document order. GetProp indexes this
        // list by (int)PropType, so the XML order must match the enum.
        List<Prop> props = new List<Prop>();
        TextAsset text = (TextAsset)Resources.Load("XML/" + xml, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        foreach (XmlElement node in doc.DocumentElement)
        {                        
            Prop prop = new Prop();
            prop.Name = node.Attributes["name"].Value;
            prop.Level = int.Parse(node.Attributes["level"].Value);
            // Time, default and price are lists separated by |, and exactly Level entries are
            // read. For example, level 3 with time 10|20|30 gives Time {10, 20, 30}; extra entries
            // are ignored, and too few throw.
            string[] time = node.Attributes["time"].Value.Split('|');
            prop.Time = new int[prop.Level];
            for (int i = 0; i < prop.Level; i++)
            {
                prop.Time[i] = int.Parse(time[i]);
            }
            string[] defaultvalue = node.Attributes["default"].Value.Split('|');
            prop.DefaultValue = new int[prop.Level];
            for (int i = 0; i < prop.Level; i++)
            {
                prop.DefaultValue[i] = int.Parse(defaultvalue[i]);
            }
            string[] price = node.Attributes["price"].Value.Split('|');
            prop.Price = new int[prop.Level];
            for (int i = 0; i < prop.Level; i++)
            {
                prop.Price[i] = int.Parse(price[i]);
            }
            props.Add(prop);            
        }
        return props;
    }
    /// <summary>
    /// 获取玩家汽车销售情况配置信息
    /// </summary>
    /// <param name="xml">配置文件的路径</param>
    public List<int> GetCarPrice(string xml)
    {
        List<int> prices = new List<int>();
        TextAsset text = (TextAsset)Resources.Load("XML/" + xml, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        foreach (XmlElement node in doc.DocumentElement)
        {
            string[] price = node.Attributes["price"].Value.Split('|');
            // Exactly four prices are read from each element, so the list holds four entries per
            // element, in document order.
            for (int i = 0; i < 4; i++)
            {
                prices.Add(int.Parse(price[i]));
            }
        }
        return prices;
    }
    /// <summary>
    ///  获取道具的配置信息
    /// </summary>
    /// <param name="type">道具类型</param>
    public PropInit GetProp(PropType type) {
        int carIndex = 0;
        if (PlayerPrefs.HasKey(GlobalVariables.CarSelectedID))
        {
            carIndex = PlayerPrefsX.GetIntArray(GlobalVariables.CarSelectedID)[0];
        }
        // The car's Props XML is parsed again on every call, so InstantiatePlayer reads it once
        // for each of its five props.
        GamePropConfig = GetPropsConfig("Props" + carIndex);
        PropInit property = new PropInit();
        int level = 0;
        int propIndex = (int)type;
        // The key is the PropKey entry for this type with the car index appended; a missing key
        // means no level is stored, and the method returns null.
        if (PlayerPrefs.HasKey(m_GameManager.PropKey[propIndex] + carIndex))
        {
            level = PlayerPrefsX.GetIntArray(m_GameManager.PropKey[propIndex] + carIndex)[0];
        }
        else
        {
            return null;
        }
        string prefabName=string.Empty;
        switch (type)
        { 
            case PropType.油箱://没有预设对象
                break;
            case PropType.引擎://没有预设对象
                break;
            case PropType.枪:
                // Prefab paths use the stored level unchanged: car 1 with gun level 2 loads
                // Props/Car1_Gun_2, while the stats below use level minus one.
                prefabName = "Props/Car" + carIndex + "_Gun_" + level;
                break;
            case PropType.车轮:
                prefabName = "Props/Car" + carIndex + "_luntai" + level;
                break;
            case PropType.推进器:
                prefabName = "Props/Car" + carIndex + "_Tuijin_" + level;
                break;
        }
        property.PrefabName=prefabName;
        // Stored levels start at 1 and the config arrays at 0; a stored 0 also maps to index 0, so
        // levels 0 and 1 read the same stats.
        if (level > 0)
        {
            level--;
        }
        property.Time = GamePropConfig[propIndex].Time[level];
        property.DefaultValue = GamePropConfig[propIndex].DefaultValue[level];
        return property;
    }
    /// <summary>
    /// 设置游戏结束次数
    /// </summary>
    public void SetGameResultCount()
    {
        int count = 0;
        // A missing key counts from 0, so the first result stores 1.
        if (PlayerPrefs.HasKey(GlobalVariables.GameResultCount))
        {
            count = PlayerPrefsX.GetIntArray(GlobalVariables.GameResultCount)[0];
        }
        count++;
        if (count > 20)
        {
            count = 1;
        }
        PlayerPrefsX.SetIntArray(GlobalVariables.GameResultCount, new int[] { count});
    }
    /// <summary>
    /// 获取游戏结束总次数
    /// </summary>
    public int GetGameResultCount()
    {
        // Returns 0 when no result has been recorded yet.
        int count = 0;
        if (PlayerPrefs.HasKey(GlobalVariables.GameResultCount))
        {
            count = PlayerPrefsX.GetIntArray(GlobalVariables.GameResultCount)[0];
        }
        return count;
    }
    /// <summary>
    /// 获取游戏最高纪录
    /// </summary>
    public int GetPlayerBestRecord()
    {
        // Returns 0 when no record is stored, so any positive distance beats it.
        int bestRecord = 0;
        if (PlayerPrefs.HasKey(GlobalVariables.PlayerBestRecord))
        {
            bestRecord = PlayerPrefsX.GetIntArray(GlobalVariables.PlayerBestRecord)[0];
        }
        return bestRecord;
    }
    /// <summary>
    /// 设置游戏最高纪录
    /// </summary>
    public void SetPlayerBestRecord(int record)
    {
        PlayerPrefsX.SetIntArray(GlobalVariables.PlayerBestRecord, new int[] { record});
    }
    /// <summary>
    /// 实例化新手指南界面
    /// </summary>
    public void InstanceNewPlayerGuide()
    {
        // Index 10 of the GUI controller's prefab list is the guide. It is parented under this
        // class's GUIParent and is not tracked by GameGUIControler, so screen changes leave it in
        // place.
        GameObject temp = Instantiate(GameGUIManager.GUIObjects[10]) as GameObject;
        temp.name = GameGUIManager.GUIObjects[10].name;
        temp.transform.parent = GUIParent;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;
        NewPlayerGuideManager = temp.GetComponent<NewPlayerGuide>();
    }
}
