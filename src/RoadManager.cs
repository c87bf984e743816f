/*
 * Builds an endless road from a pool of road instances. Start indexes the Roads prefabs by name
 * and reads an ordered list of road names from the XML/RoadSettings resource, then InitRoads parks
 * every pooled road at height 2000, places the start piece at the origin and attaches the first
 * road. Each SetRoad call, including those from RoadLoaerTrigger, takes the next name from a queue
 * that refills from the saved list, reuses an idle pooled instance with that name or creates one,
 * places it against the newest road, spawns its objects and retires the oldest road when more than
 * three are active. A fork road adds two branches tracked in LeftAndRightRoadList, and a later
 * call with deleteRoad retires the branch not taken.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 类描述 (Description)：
/// RoadManager
/// 文件名称 (FileName)：
/// RoadManager.cs 
/// </summary>
public class RoadManager : MonoBehaviour
{
    /// <summary>
    /// The roads.
    /// </summary>
    public RoadSetting[] Roads;

    /// <summary>
    /// The roads dic.
    /// </summary>
    public Dictionary<string, RoadSetting> RoadsDic;

    /// <summary>
    /// The road object list.
    /// </summary>
    private List<GameObject> RoadObjectList;

    /// <summary>
    /// The road instance list.
    /// </summary>
    private List<string> RoadInstanceList;

    /// <summary>
    /// The road instance list save.
    /// </summary>
    private List<string> RoadInstanceListSave;

    /// <summary>
    /// Instantiateds the road list.
    /// </summary>
    private List<RoadSetting> RoadsInstancedList = new List<RoadSetting>();

    /// <summary>
    /// The left and right road list.
    /// </summary>
    private List<RoadSetting> LeftAndRightRoadList = new List<RoadSetting>();

    /// <summary>
    /// 游戏管理器
    /// </summary>
    private GameManager m_GameManager;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // GameManager is expected on the main camera.
        m_GameManager = Camera.main.GetComponent<GameManager>();
        //对Map道路安置道Dictionary中
        RoadsDic = new Dictionary<string, RoadSetting>();
        foreach(RoadSetting setting in Roads)
        {
            // Dictionary.Add throws if two entries in Roads share a name, so road prefab names
            // must be unique.
            RoadsDic.Add(setting.name, setting);
        }

        // The saved name order is kept apart from RoadInstanceList so the working queue can be
        // refilled from it each time it empties.
        RoadInstanceListSave = GetRoadData("RoadSettings");

        //预初始化道路数组
        PreInstanceRoads();
        //初始道路
        InitRoads();
    }

    /// <summary>
    /// Inits the roads.初始化道路列表
    /// </summary>
    public void InitRoads()
    {
        // Resetting the queue and the fork list lets InitRoads restart the track from the
        // beginning of the name sequence.
        RoadInstanceList = new List<string>();
        LeftAndRightRoadList = new List<RoadSetting>();
        for(int i = 0, length = RoadsInstancedList.Count; i < length; i++)
        {
            // Pooled roads are parked far above the play area and emptied of spawned objects
            // instead of being destroyed, so SetNextRoad can reuse them.
            RoadsInstancedList[i].transform.position = new Vector3(0, 2000, 0);
            RoadsInstancedList[i].transform.GetComponent<Road>().DestroyObjects();
            RoadsInstancedList[i].TagDirection = RoadDirection.None;
            RoadsInstancedList[i].IsUsing = false;
        }

        RoadObjectList = new List<GameObject>();
        //设置起点的路
        GameObject StartPoint = GameObject.Find("CarLand_Start_01_85");
        StartPoint.transform.position = Vector3.zero;
        StartPoint.GetComponent<RoadSetting>().IsUsing = true;
        RoadsInstancedList.Add(StartPoint.GetComponent<RoadSetting>());
        if(!RoadObjectList.Contains(StartPoint))
        {
            RoadObjectList.Add(StartPoint);
        }
        // Attaches the first road after the start piece; deleteRoad is false because no fork is
        // pending.
        SetRoad(RoadDirection.Forward, false);
    }

    /// <summary>
    /// Sets the road.推进路的创建
    /// </summary>
    /// <param name="direction">Direction.</param>
    /// <param name="deleteRoad">If set to <c>true</c> delete road.</param>
    public void SetRoad(RoadDirection direction, bool deleteRoad)
    {
        // A fork leaves two branches in LeftAndRightRoadList, the left one added first at index 0
        // and the right at index 1; when fewer than two exist, only an error is logged and the
        // road still advances.
        if(deleteRoad)
        {
            if(LeftAndRightRoadList.Count < 2)
            {
                Debug.LogError("road is null");
            }
            else
            {
                Debug.LogWarning("delete road " + LeftAndRightRoadList.Count);
                RoadSetting roadSetting = null;
                switch(direction)
                {
                // The player took the left branch, so the right branch at index 1 is retired;
                // taking the right branch retires the left one at index 0.
                case RoadDirection.Left:
                    roadSetting = LeftAndRightRoadList[1];
                    break;
                case RoadDirection.Right:
                    roadSetting = LeftAndRightRoadList[0];
                    break;
                default:
                    break;
                }
                roadSetting.transform.position = new Vector3(0, 2000, 0);
                roadSetting.transform.GetComponent<Road>().DestroyObjects();
                roadSetting.GetComponent<RoadSetting>().IsUsing = false;
                // Removing the untaken branch leaves the taken one as the last entry of
                // RoadObjectList, which the code below extends.
                RoadObjectList.Remove(roadSetting.gameObject);
                LeftAndRightRoadList[0].TagDirection = RoadDirection.None;
                LeftAndRightRoadList[1].TagDirection = RoadDirection.None;
                LeftAndRightRoadList = new List<RoadSetting>();
            }
        }

        int roadObjectListLength = RoadObjectList.Count;
        // The next road is always attached to the newest active road, and that road's own
        // direction decides where the next one goes.
        Transform lastMap = RoadObjectList[roadObjectListLength - 1].transform;
        RoadDirection currentDirection = lastMap.GetComponent<RoadSetting>().thisRoadDirection;

        switch(currentDirection)
        {
            case RoadDirection.Forward:
                SetNextRoad(lastMap, RoadDirection.Forward, false, false);
                break;
            case RoadDirection.Left:
                SetNextRoad(lastMap, RoadDirection.Left, false, false);
                break;
            case RoadDirection.Right:
                SetNextRoad(lastMap, RoadDirection.Right, false, false);
                break;
            case RoadDirection.LeftAndRight:
                // For a fork, the left branch passes leftandright true so it skips trimming; the
                // right branch trims once, and both are tagged and recorded as fork branches.
                SetNextRoad(lastMap, RoadDirection.Left, true, true);
                SetNextRoad(lastMap, RoadDirection.Right, false, true);
                break;
        }
    }

    /// <summary>
    /// Sets the next road.
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="direction">Direction.</param>
    private void SetNextRoad(Transform parent, RoadDirection direction, bool leftandright, bool add)
    {
        // When the queue is empty, it refills from the saved list, so the road sequence loops.
        if(RoadInstanceList.Count <= 0)
        {
            RoadInstanceList = new List<string>();
            RoadInstanceList.AddRange(RoadInstanceListSave);
        }
        string roadName = RoadInstanceList[0];
        GameObject tempRoadObject = null;
        // Reuses an idle pooled instance whose name matches; CreateRoad sets names to the plain
        // prefab name so this match works.
        RoadSetting roadSetting = RoadsInstancedList.Find(item => item.name.Equals(roadName) && !item.IsUsing);
        if(roadSetting)
        {
            tempRoadObject = roadSetting.gameObject;
        }
        else
        {
            roadSetting = CreateRoad(roadName);
            tempRoadObject = roadSetting.gameObject;
            RoadsInstancedList.Add(roadSetting);
        }
        tempRoadObject.GetComponent<RoadSetting>().IsUsing = true;
        RoadInstanceList.RemoveAt(0);
        // The new road is parented to the previous one only so the local position and rotation
        // below are measured from it; unparenting afterwards keeps the world pose.
        tempRoadObject.transform.parent = parent;
        Quaternion roadQuaternion = new Quaternion();
        Vector3 roadPos = Vector3.zero;

        RoadSetting parentSetting = parent.GetComponent<RoadSetting>();
        int currentSize = tempRoadObject.GetComponent<RoadSetting>().RoadSize;
        // The spacing is the larger of the two sizes; a parent of 88 and a new road of 100 gives
        // 100, so Forward places the new road at local z 100 and Left at x -100 rotated 270
        // degrees.
        int roadSpacing = parentSetting.RoadSize > currentSize ? parentSetting.RoadSize : currentSize;

        switch(direction)
        {
            case RoadDirection.Forward:
                roadPos = new Vector3(0, 0, roadSpacing);
                roadQuaternion.eulerAngles = Vector3.zero;
                break;
            case RoadDirection.Left:
                roadPos = new Vector3(-roadSpacing, 0, 0);
                roadQuaternion.eulerAngles = new Vector3(0, 270, 0);
                break;
            case RoadDirection.Right:
                roadPos = new Vector3(roadSpacing, 0, 0);
                roadQuaternion.eulerAngles = new Vector3(0, 90, 0);
                break;
        }

        if(add)
        {
            RoadSetting mapSetting = tempRoadObject.GetComponent<RoadSetting>();
            mapSetting.TagDirection = direction;
            LeftAndRightRoadList.Add(mapSetting);
        }
        tempRoadObject.transform.localPosition = roadPos;
        tempRoadObject.transform.localRotation = roadQuaternion;
        tempRoadObject.transform.parent = null;
        RoadObjectList.Add(tempRoadObject);
        // Objects are spawned only after the road reaches its final world pose, so they attach at
        // the right places.
        tempRoadObject.transform.GetComponent<Road>().CreateObjects();
        int roadObjectListLength = RoadObjectList.Count;
        // Keeps at most three active roads outside forks: with A, B and C active, adding D retires
        // A. Retiring parks, empties and frees the oldest road for reuse.
        if(roadObjectListLength > 3 && !leftandright)
        {

            RoadObjectList[0].transform.position = new Vector3(0, 2000, 0);
            RoadObjectList[0].transform.GetComponent<Road>().DestroyObjects();
            RoadObjectList[0].GetComponent<RoadSetting>().IsUsing = false;
            RoadObjectList[0].GetComponent<RoadSetting>().TagDirection = RoadDirection.None;
            RoadObjectList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Pres the instance roads.预实例化道路(Pre-instantiate road)
    /// </summary>
    private void PreInstanceRoads()
    {
    }

    /// <summary>
    /// Creates the road.创建路(create road)
    /// </summary>
    /// <returns>The road.</returns>
    /// <param name="name">Name.</param>
    private RoadSetting CreateRoad(string name)
    {
        // An indexer lookup, so a name from the XML that is missing from Roads throws
        // KeyNotFoundException.
        GameObject tempRoad = Instantiate(RoadsDic[name].gameObject) as GameObject;
        // Instantiate adds a clone suffix to the name; restoring the prefab name lets the pool
        // lookup in SetNextRoad find this instance later.
        tempRoad.name = name;
        tempRoad.transform.position = new Vector3(0, 2000, 0);
        //设置默认的方向(set default direction)
        RoadSetting roadSetting = tempRoad.GetComponent<RoadSetting>();
        roadSetting.TagDirection = RoadDirection.None;
        roadSetting.IsUsing = false;

        return roadSetting;
    }

    /// <summary>
    /// Gets the road data.得到路数据(get road data)
    /// </summary>
    /// <returns>The road data.</returns>
    /// <param name="xml">Xml.</param>
    private List<string> GetRoadData(string xml)
    {
        List<string> strList = new List<string>();
        // Loads the text asset from a Resources folder under XML; the file must exist or textAsset
        // is null.
        TextAsset textAsset = (TextAsset)Resources.Load("XML/" + xml, typeof(TextAsset));

        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(textAsset.text);
        XmlNode node = xmlDocument.DocumentElement;

        // Every child of the root is cast to XmlElement and must carry a name attribute; their
        // document order becomes the road sequence.
        foreach(XmlNode item in node)
        {
            XmlElement mapElement = (XmlElement)item;
            strList.Add(mapElement.Attributes["name"].Value);
        }
        return strList;
    }
}
