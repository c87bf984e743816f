/*
 * Keeps exactly one tracked full-screen GUI panel alive at a time. Each Show method passes a fixed
 * index into GUIObjects to SetGUIEnable. That call destroys every tracked panel, instantiates the
 * chosen prefab under GUIParent and records the prefab's name in CurrentGUIName. When Escape or
 * the Menu key is pressed, Update reads that name and routes to another screen or to a GameManager
 * action, so the case strings must match the prefab names. Most screens also ask AdsManager for a
 * bottom banner. CreateGUIPrefab makes overlay panels that are not tracked, so they outlive screen
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 界面控制管理类
/// </summary>
public class GameGUIControler : MonoBehaviour
{
    public GameObject[] GUIObjects;//遊戲中包含的所有GUI界面
    public Transform GUIParent;//界面节点
    public PlayingGUIManager PlayingGUI;//游戏中界面控制类
    /// <summary>
    /// Holds the prefab's name, not the clone's default name; Update switches on it, so a screen
    /// whose name has no case there ignores the back key.
    /// </summary>
    private string CurrentGUIName;//当前界面名称
    public Camera UICamera;
    GameManager m_GameManager;
    [SerializeField]
    AdsManager m_AdsManager; //广告显示管理类
    /// <summary>
    /// Only panels created by SetGUIEnable are added here, and DestroyAllGUIs empties it on every
    /// screen change.
    /// </summary>
    List<GameObject> m_InstanceGUIList = new List<GameObject>();//当前界面控制类集合
    #region 内部方法
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
    }
    /// <summary>
    /// 界面初始化
    /// </summary>
    void Start()
    {
        // Found on the main camera's object; Update's back-key routing depends on this reference
        // being set.
        m_GameManager = Camera.mainCamera.GetComponent<GameManager>();
        ShowStart();
        m_AdsManager.ShowGameStartADs();
    }
    /// <summary>
    /// 监听返回按键事件
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Menu))
        {
            // Start goes to the exit panel, and Exit quits the game, so pressing back twice on the
            // start screen leaves the game.
            switch (CurrentGUIName)
            {
                case "Start_Group":
                    ShowExit();
                    break;
                case "Shop_Group":
                    ShowStart();
                    break;
                case "Playing_Group":
                    m_GameManager.GamePause();
                    break;
                // Pause and Complete both go to the garage, which through GameManager.ShowGarage
                // restores timeScale and resets the run.
                case "Pause_Group":
                    m_GameManager.ShowGarage();
                    break;
                case "Complete_Group":
                    m_GameManager.ShowGarage();
                    break;
                case "Exit_Group":
                    m_GameManager.GameExit();
                    break;
            }
        }
    }
    #endregion
    #region 界面管理
    /// <summary>
    /// 显示图标界面
    /// </summary>
    void ShowStart()
    {
        SetGUIEnable(0);
        Camera.mainCamera.animation.Play();//开始动画
        m_AdsManager.ShowBottomADs();
    }
    void ShowMap()
    {
        SetGUIEnable(1);
    }
    /// <summary>
    /// 显示车库界面
    /// </summary>
    public void ShowShop()
    {
        SetGUIEnable(2);
        Camera.mainCamera.animation.Stop();
        m_AdsManager.ShowBottomADs();
    }
    /// <summary>
    /// 显示游戏中界面
    /// </summary>
    public void ShowPlaying()
    {
        GameObject go = SetGUIEnable(3);
        // PlayingGUI is replaced every time the playing panel is rebuilt, for example after
        // GameResume, so other code must read it afresh rather than caching it.
        PlayingGUI = go.GetComponent<PlayingGUIManager>();
        m_AdsManager.ShowBottomADs();
    }
    /// <summary>
    /// 游戏战停
    /// </summary>
    public void ShowPause()
    {
        SetGUIEnable(4);
        m_AdsManager.ShowBottomADs();
    }
    /// <summary>
    /// 显示游戏结果界面
    /// </summary>
    void ShowResult()
    {
        SetGUIEnable(5);
        m_AdsManager.ShowBottomADs();
    }
    /// <summary>
    /// 显示退出界面
    /// </summary>
    void ShowExit()
    {
        SetGUIEnable(6);
        m_AdsManager.ShowProbabilityFullScreenAdCs("gameexit");
    }
    /// <summary>
    /// 显示通关界面
    /// </summary>
    void ShowPassLevel(){
        SetGUIEnable(7);
    }
    #endregion
    /// <summary>
    /// 实例化界面
    /// </summary>
    public GameObject SetGUIEnable(int id)
    {
        // Old panels are destroyed before the new one is created, so CurrentGUIName and the list
        // always describe the newest panel.
        DestroyAllGUIs();
        GameObject temp = Instantiate(GUIObjects[id]) as GameObject;
        // The clone is renamed to the prefab name, dropping Unity's clone suffix, and the same
        // string drives the back-key switch.
        temp.name = CurrentGUIName = GUIObjects[id].name;
        temp.transform.parent = GUIParent;
        // Zero local position and unit scale place the panel at the parent's origin, whatever
        // transform the prefab was saved with.
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;
        m_InstanceGUIList.Add(temp);
        return temp;
    }
    /// <summary>
    /// 销毁所有界面
    /// </summary>
    public void DestroyAllGUIs()
    {
        foreach (var item in m_InstanceGUIList)
        {
            Destroy(item);
        }
        m_InstanceGUIList = new List<GameObject>();
    }
    /// <summary>
    /// 创建背景动画帮助界面
    /// </summary>
    public GameObject CreateGUIPrefab(int id)
    {
        // The result is not added to m_InstanceGUIList, so DestroyAllGUIs never removes it, and
        // each call leaves another object under GUIParent.
        GameObject temp = Instantiate(GUIObjects[id]) as GameObject;
        temp.name = GUIObjects[id].name;
        temp.transform.parent = GUIParent;
        // A local z of 50 sets this overlay apart in depth from the tracked panels, which sit at z
        // 0.
        temp.transform.localPosition = new Vector3(0f, 0f, 50f);
        temp.transform.localScale = Vector3.one;
        return temp;
    }
}
