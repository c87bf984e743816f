/*
 * Runs the car shop, where the player picks one of four cars, buys locked cars and upgrades their
 * parts with coins. The cars sit on one carousel that slides along x, car n at x = -3n. The
 * selected car, ownership and part levels live in PlayerPrefs, and prices and coins come through
 * GameManager. Start reads the saved selection, then places the carousel and fills the UI.
 * Switching cars and each purchase re-run CarInfoInit and PropInfoInit so the labels, sliders and
 * shown parts follow the current car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    private GameManager m_GameManager = null;
    private GameObject CarShow;
    float CurrentPos;
    /// <summary>
    /// Carousel x the slide heads for; car 2 gives -6.
    /// </summary>
    float TargetPos;
    GameObject CarSelectParent;
    int CurrentCarID;
    [SerializeField]
    UILabel PlayerCoinLabel;
    public UILabel[] PropPriceLabel;
    public UISlider[] PropLevelSlider;
    BuyCarGUI m_BuyCarGUI;
    List<int> CarPrice;
    public GameObject Button_Start;
    public GameObject Button_EnStart;
    public Transform ShopBG;

    CarShow m_CarShow;
    void Awake()
    {

        // Start and OnEnable rely on these references being set here first.
        m_GameManager = Camera.mainCamera.GetComponent<GameManager>();
        CarShow = m_GameManager.CarShow;
        m_BuyCarGUI = GameObject.Find("Shop_UI").GetComponent<BuyCarGUI>();
    }

    void Start()
    {
        CarSelectParent = m_GameManager.CarShow.transform.FindChild("Car").gameObject;
        m_CarShow = m_GameManager.CarShow.GetComponent<CarShow>();

        if (PlayerPrefs.HasKey(GlobalVariables.CarSelectedID))
        {
            // Only the first element of the stored array holds the car id.
            CurrentCarID = PlayerPrefsX.GetIntArray(GlobalVariables.CarSelectedID)[0];
        }
        CarPrice = m_GameManager.GetCarPrice("CarPrice");
        InitCarStatus();
        CarInfoInit();
        PropInfoInit();
        UpdatePlayerCoinShow(m_GameManager.GetPlayerTotalCoin());
    }
    void InitCarStatus()
    {
        // Skips when the carousel is away from TargetPos. On the first call TargetPos is still 0,
        // so the snap only runs if the carousel starts within 0.1 of x = 0.
        if (Mathf.Abs(TargetPos - CarSelectParent.transform.localPosition.x) > 0.1f)
        {
            return;
        }
        TargetPos = CurrentCarID * (-3);
        // Snaps straight to the car, with no tween.
        CarSelectParent.transform.localPosition = new Vector3(CurrentCarID * (-3), 0, 0);
        InitCarCollider();
    }
    void Slide()
    {
        CurrentPos = CarSelectParent.transform.localPosition.x;
        // Stopping the running value tween keeps a fast second click from leaving two tweens
        // writing the position.
        iTween.Stop(gameObject, "value");
        // Over 0.8 s, iTween passes each eased x to ApplySlide through "onupdate".
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.8f, "from", CurrentPos, "to", TargetPos, "easetype", iTween.EaseType.easeInOutExpo, "onupdate", "ApplySlide"));
    }
    void ApplySlide(float position)
    {
        CarSelectParent.transform.localPosition = new Vector3(position, 0, 0);
    }
    void PreviousCar()
    {

        // Together with NextCar's bound of 3, this limits ids to 0–3, the four cars
        // InitCarCollider loops over.
        if (CurrentCarID >= 1)
        {
            CurrentCarID--;
            // The choice is saved at once, so it is restored on the next Start.
            PlayerPrefsX.SetIntArray(GlobalVariables.CarSelectedID, new int[] { CurrentCarID });
            TargetPos = -3 * CurrentCarID;
            Slide();
            CarInfoInit();
            PropInfoInit();
            InitCarCollider();
        }
    }
    void NextCar()
    {
        if (CurrentCarID < 3)
        {
            CurrentCarID++;
            PlayerPrefsX.SetIntArray(GlobalVariables.CarSelectedID, new int[] { CurrentCarID });
            TargetPos = -3 * CurrentCarID;
            Slide();
            CarInfoInit();
            PropInfoInit();
            InitCarCollider();
        }
    }
    /// <summary>
    /// 只有一个载具可以拉动
    /// </summary>
    void InitCarCollider()
    {
        // Hard-coded to four, so CarRotateColliders needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            m_CarShow.CarRotateColliders[i].enabled = false;
        }
        m_CarShow.CarRotateColliders[CurrentCarID].enabled = true;
    }

    public void CarInfoInit()
    {
        // Car 0 is marked bought on every call, so its "Buy" key always exists.
        PlayerPrefsX.SetBoolArray(m_GameManager.PropKey[0] + 0 + "Buy", new bool[] { true });
        // A car counts as owned when its "Buy" key exists, whatever value it holds.
        if (CurrentCarID == 0 || PlayerPrefs.HasKey(m_GameManager.PropKey[0] + CurrentCarID + "Buy"))
        {
            m_BuyCarGUI.BuyGUI.SetActiveRecursively(false);
            Button_Start.SetActiveRecursively(true);
            Button_EnStart.SetActiveRecursively(false);
        }
        else
        {
            m_BuyCarGUI.BuyGUI.SetActiveRecursively(true);
            m_BuyCarGUI.NotEmoughMoney.SetActiveRecursively(false);
            Button_Start.SetActiveRecursively(false);
            Button_EnStart.SetActiveRecursively(true);
            m_BuyCarGUI.PriceLabel.text = "$" + CarPrice[CurrentCarID];
            // When the player can't afford the car, the not-enough-money notice replaces the Buy
            // button.
            if (m_GameManager.GetPlayerTotalCoin() < CarPrice[CurrentCarID])
            {
                m_BuyCarGUI.NotEmoughMoney.SetActiveRecursively(true);
                m_BuyCarGUI.Button_Buy.SetActiveRecursively(false);
            }
        }

    }
    public void PropInfoInit()
    {
        // Parts 0 and 1 start at level 1 for every car. The other parts stay at 0 until bought.
        if (!PlayerPrefs.HasKey(m_GameManager.PropKey[0] + CurrentCarID))
        {
            PlayerPrefsX.SetIntArray(m_GameManager.PropKey[0] + CurrentCarID, new int[] { 1 });
        }
        if (!PlayerPrefs.HasKey(m_GameManager.PropKey[1] + CurrentCarID))
        {
            PlayerPrefsX.SetIntArray(m_GameManager.PropKey[1] + CurrentCarID, new int[] { 1 });
        }
        // Loads the current car's config into the shared GamePropConfig, which SetPropStatus and
        // BuyNormalPropsAction read.
        m_GameManager.GamePropConfig = m_GameManager.GetPropsConfig("Props" + CurrentCarID);
        for (int i = 0; i < 5; i++)
        {
            int currentLevel = 0;
            int price = 0;
            if (PlayerPrefs.HasKey(m_GameManager.PropKey[i] + CurrentCarID))
            {
                currentLevel = PlayerPrefsX.GetIntArray(m_GameManager.PropKey[i] + CurrentCarID)[0];
                // At the cap the price stays 0, which SetPropStatus shows as "MAX".
                if (currentLevel < m_GameManager.GamePropConfig[i].Level)
                {
                    price = m_GameManager.GamePropConfig[i].Price[currentLevel];
                }
            }
            else
            {
                price = m_GameManager.GamePropConfig[i].Price[0];
            }
            // Slider fill is level / Level; with Level 5 and level 2 that is 0.2 * 2 = 0.4.
            float sliderValue = 1f / m_GameManager.GamePropConfig[i].Level;
            SetPropStatus(i, sliderValue * currentLevel, price, currentLevel);
            LoadProp(i, currentLevel);
        }
    }
    public void SetPropStatus(int propID, float sliderValue, int coin, int level)
    {

        PropLevelSlider[propID].sliderValue = sliderValue;
        // The label switches to "MAX" at the part's configured Level.
        if (coin > 0 && level < m_GameManager.GamePropConfig[propID].Level)
        {
            PropPriceLabel[propID].text = "$" + coin;
        }
        else
        {
            PropPriceLabel[propID].text = "MAX";
        }
    }
    void BuyCarAction()
    {
        int coin = m_GameManager.GetPlayerTotalCoin();
        // With too few coins this does nothing.
        if (coin >= CarPrice[CurrentCarID])
        {
            coin -= CarPrice[CurrentCarID];
            m_GameManager.SetPlayerTotalCoin(coin);
            UpdatePlayerCoinShow(coin);
            PlayerPrefsX.SetBoolArray(m_GameManager.PropKey[0] + CurrentCarID + "Buy", new bool[] { true });
            CarInfoInit();
            PropInfoInit();
        }
    }

    public void BuyNormalPropsAction(int propID)
    {
        // Parts can only be upgraded on an owned car.
        if (!PlayerPrefs.HasKey(m_GameManager.PropKey[0] + CurrentCarID + "Buy"))
        {
            return;
        }
        bool IsLevelUp = false;
        int currentLevel = 0;
        if (PlayerPrefs.HasKey(m_GameManager.PropKey[propID] + CurrentCarID))
        {
            currentLevel = PlayerPrefsX.GetIntArray(m_GameManager.PropKey[propID] + CurrentCarID)[0];//获取道具当前等级
        }

        // The part's configured Level is the cap, as in SetPropStatus.
        if (currentLevel >= m_GameManager.GamePropConfig[propID].Level)//最大等级
        {
            return;
        }
        int coin = 0; //玩家当前金币
        // With no coin key saved, the player counts as having 0 coins.
        if (PlayerPrefs.HasKey(m_GameManager.PlayerCoinKey))
        {
            coin = m_GameManager.GetPlayerTotalCoin();
        }
        int price = 0;
        // The price of the next level is Price[currentLevel]; going from level 1 to 2 costs
        // Price[1].
        price = m_GameManager.GamePropConfig[propID].Price[currentLevel];
        if (coin < price)
        {
            // On failure the notice runs as a coroutine and nothing is saved.
            StartCoroutine(m_BuyCarGUI.IEShowNotEnoughMoney());
            return;
        }
        if (PlayerPrefs.HasKey(m_GameManager.PropKey[propID] + CurrentCarID))//当前道具等级提升，当玩家当前等级小于道具数据存储等级
        {
            currentLevel = PlayerPrefsX.GetIntArray(m_GameManager.PropKey[propID] + CurrentCarID)[0];

            Debug.LogWarning("level" + currentLevel + " ///" + m_GameManager.GamePropConfig[propID].Level);

            if (currentLevel < m_GameManager.GamePropConfig[propID].Level && coin >= price)
            {

                currentLevel++;//道具当前等级提升 
                IsLevelUp = true;

            }
        }
        else
        {
            // A part with no saved level costs Price[0] and jumps to level 1.
            price = m_GameManager.GamePropConfig[propID].Price[currentLevel];
            IsLevelUp = true;
            currentLevel = 1;
        }
        // The level is written before coins are taken; both happen in the same call.
        PlayerPrefsX.SetIntArray(m_GameManager.PropKey[propID] + CurrentCarID, new int[] { currentLevel });
        if (IsLevelUp && coin >= price)
        {
            coin -= price;//玩家消耗游戏币
            m_GameManager.SetPlayerTotalCoin(coin);
            UpdatePlayerCoinShow(coin);
        }

        // Below the cap the label shows the next level's price; with Level 3 after reaching level
        // 2 it shows Price[2] and the slider 2/3.
        if (currentLevel < m_GameManager.GamePropConfig[propID].Level)
        {
            price = m_GameManager.GamePropConfig[propID].Price[currentLevel];
            float sliderValue = 1f / m_GameManager.GamePropConfig[propID].Level;
            SetPropStatus(propID, sliderValue * currentLevel, price, currentLevel);
        }
        else
        {
            // At the cap the label still gets the last price; SetPropStatus then shows "MAX"
            // because the level has reached Level.
            int id = m_GameManager.GamePropConfig[propID].Level - 1;
            price = m_GameManager.GamePropConfig[propID].Price[id];
            SetPropStatus(propID, 1, price, currentLevel);
        }
        LoadProp(propID, currentLevel);
    }

    /// <summary>
    /// Each of these wrappers fixes one part index, 0 to 4, for BuyNormalPropsAction.
    /// </summary>
    void PropBuyAction0()
    {
        BuyNormalPropsAction(0);
    }
    void PropBuyAction1()
    {
        BuyNormalPropsAction(1);
    }
    void PropBuyAction2()
    {
        BuyNormalPropsAction(2);
    }
    void PropBuyAction3()
    {
        BuyNormalPropsAction(3);
    }
    void PropBuyAction4()
    {
        BuyNormalPropsAction(4);
    }
    void LoadProp(int propID, int level)
    {
        // Level 0 leaves whatever model is already attached in place.
        if (level <= 0)
        {
            return;
        }
        PropType type = (PropType)propID;
        switch (type)
        {
            // 油箱 and 引擎 have no visual model in the showroom.
            case PropType.油箱:
                break;
            case PropType.引擎:
                break;
            case PropType.枪:
                // Car 1 with gun level 2 loads "Props/Car1_Gun_2".
                SetPropObject(m_CarShow.CarProps[CurrentCarID].GunParent, CurrentCarID, "Gun", level);
                break;
            case PropType.车轮:
                SetWheelRender(m_CarShow.CarProps[CurrentCarID].WheelRenders, CurrentCarID, level);
                break;
            case PropType.推进器:
                SetPropObject(m_CarShow.CarProps[CurrentCarID].TunjinParent, CurrentCarID, "Tuijin", level);
                break;
        }



    }
    void SetPropObject(Transform parent, int id, string weapon, int level)
    {
        UninstallChildren(parent);
        GameObject prop;
        // The resource name is "Props/Car{id}_{weapon}_{level}", and the cast gives null if the
        // loaded asset is not a GameObject.
        prop = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Props/Car" + id + "_" + weapon + "_" + level)) as GameObject;
        // Any Gun component on the loaded model is destroyed, so the shown copy carries none.
        Gun gun = prop.GetComponent<Gun>();
        if (gun)
        {
            Destroy(gun);
        }
        prop.transform.parent = parent;
        prop.transform.localPosition = Vector3.zero;
        prop.transform.localScale = Vector3.one;
        Quaternion rotation = new Quaternion();
        // Rotated -90 degrees about x relative to the mount point.
        rotation.eulerAngles = new Vector3(-90f, 0, 0);
        prop.transform.localRotation = rotation;
    }
    void SetWheelRender(Renderer[] renders, int id, int level)
    {
        // One texture, such as "Props/Car0_luntai3", goes on every wheel renderer;
        // renderer.material gives each renderer its own material instance.
        Texture tex = UnityEngine.Resources.Load("Props/Car" + id + "_luntai" + level) as Texture;
        foreach (Renderer render in renders)
        {
            render.material.mainTexture = tex;
        }
    }
    protected void UninstallChildren(Transform tempObject)
    {
        if (tempObject == null)
        {
            return;
        }
        try
        {
            // GetComponentsInChildren includes the parent itself, hence the name check below. Any
            // child sharing the parent's name also survives.
            Transform[] tempGameObjects = tempObject.GetComponentsInChildren<Transform>();
            foreach (Transform obj in tempGameObjects)
            {
                if (obj.gameObject.name != tempObject.name)
                {
                    Destroy(obj.gameObject);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    void UpdatePlayerCoinShow(int coin)
    {
        PlayerCoinLabel.text = "$:" + coin;
    }
    void OnEnable()
    {
        // The showroom cars are only visible while the shop is enabled.
        CarShow.SetActiveRecursively(true);
    }
    void OnDisable()
    {
        // Each reference is checked before use, since any of them may be unset or destroyed when
        // the shop is disabled.
        if (CarShow)
        {
            CarShow.SetActiveRecursively(false);
        }
        if (m_BuyCarGUI)
        {
            if (m_BuyCarGUI.BuyGUI)
            {
                m_BuyCarGUI.BuyGUI.SetActiveRecursively(false);
            }
            if (m_BuyCarGUI.Button_Buy)
            {
                m_BuyCarGUI.Button_Buy.SetActiveRecursively(false);
            }
        }
    }

}
