/*
 * Fills one road piece with zombies, barriers and buses at its point objects and removes them
 * again when the piece is recycled. CreateObjects spawns zombies first, then car, crater and oil
 * barriers, then buses, and each kind draws random free points from its own point array. The
 * used-point lists keep two objects of one kind off the same point. Every spawned object is
 * parented to its point and tracked in m_DestroyObjectList, and all except craters are also added
 * to GameManager's shared AllBarrierList. DestroyObjects undoes both and clears the used-point
 * lists, so calling DestroyObjects and then CreateObjects gives a fresh layout.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 类描述 (Description)：
/// Road
/// 文件名称 (FileName)：
/// Road.cs 
/// </summary>
public class Road : MonoBehaviour
{
    /// <summary>
    /// 当前 (Current)
    /// </summary>
    [HideInInspector]
    public bool IsEnter;

    /// <summary>
    /// The start road points.
    /// </summary>
    public Transform[] StartRoadPoints;

    /// <summary>
    /// 最窄路宽 (Minimum Road width),用于出现拐弯时两个路直接距离,出现弯道时使用,....
    /// </summary>
    public float LimitRoadWidth;

    /// <summary>
    /// The turn road points.
    /// </summary>
    public Transform[] TurnRoadPoints;

    /// <summary>
    /// 可以通行的方向（只有边上1个方向和3方向的设置更改)
    /// (Can pass in the direction of(only this directions have that property)
    /// </summary>
    public AllowTurnDirection CanTurnDirection = AllowTurnDirection.None;

    /// <summary>
    /// The zombie points.
    /// </summary>
    public GameObject[] ZombiePoints;

    /// <summary>
    /// The barrier points.
    /// </summary>
    public GameObject[] BarrierPoints;

    /// <summary>
    /// The bus points.
    /// </summary>
    public GameObject[] BusPoints;

    /// <summary>
    /// 公交车障碍被几率(Bus Barrier probability of being)
    /// </summary>
    public float BusBarrierPb = 70;

    /// <summary>
    /// 汽车障碍被几率(Car Barrier probability of being)
    /// </summary>
    public float CarBarrierPb = 30;

    /// <summary>
    /// 坑障碍被几率(Crater Barrier probability of being)
    /// </summary>
    public float CraterPb = 30;

    /// <summary>
    /// 油障碍被几率(Oil Barrier probability of being)
    /// </summary>
    public float OilPb = 30;

    /// <summary>
    /// 最小障碍被几率(MinZombie Pb)
    /// </summary>
    public float MinZombiePb = 50;

    /// <summary>
    /// 最大障碍被几率(MaxZombie Pb)
    /// </summary>
    public float MaxZombiePb = 100;

    /// <summary>
    /// 机器僵尸出现几率(RobotZombie Pb)
    /// </summary>
    public float RobotZombiePb = 25;

    /// <summary>
    /// 戴眼罩僵尸出现几率(MaskZombiePb)
    /// </summary>
    public float MaskZombiePb = 25;

    /// <summary>
    /// 男孩僵尸出现几率(BoyZombiePb)
    /// </summary>
    public float BoyZombiePb = 25;

    /// <summary>
    /// 中等大小僵尸出现的几率(MediumZombiePb)
    /// </summary>
    public float MediumZombiePb = 25;

    /// <summary>
    /// Points already occupied in the current fill; GetAvailablePoints subtracts these so later
    /// spawns of the same kind pick other points.
    /// </summary>
    private List<GameObject> m_CreatedZombiePointList = new List<GameObject>();
    private List<GameObject> m_CreatedBusPointList = new List<GameObject>();
    private List<GameObject> m_CreatedBarrierPointList = new List<GameObject>();

    /// <summary>
    /// Every instance this road spawned, kept so DestroyObjects can remove it from AllBarrierList
    /// and destroy it.
    /// </summary>
    private List<GameObject> m_DestroyObjectList = new List<GameObject>();
    /// <summary>
    /// Total zombie budget for one fill, set in CreateObjects before any CreateZombie call and
    /// split by each type's percentage there.
    /// </summary>
    private int m_ZombieCount;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Destroies the objects.(销毁添加的所有物品)
    /// </summary>
    public void DestroyObjects()
    {
        // Unity's bool conversion of a GameObject is false once it has been destroyed, so objects
        // already destroyed elsewhere are skipped rather than touched.
        for(int i = 0; i < m_DestroyObjectList.Count; i++)
        {
            if(m_DestroyObjectList[i])
            {
                // The instance is removed from the shared list before it is destroyed so
                // AllBarrierList does not keep dead references; craters were never added, so the
                // Contains check skips them.
                if(GameManager.Instance.AllBarrierList.Contains(m_DestroyObjectList[i]))
                {
                    GameManager.Instance.AllBarrierList.Remove(m_DestroyObjectList[i]);
                }
                Destroy(m_DestroyObjectList[i]);
            }
        }
        // Clearing the used-point lists frees every point for the next CreateObjects call.
        m_DestroyObjectList.Clear();
        m_CreatedZombiePointList.Clear();
        m_CreatedBusPointList.Clear();
        m_CreatedBarrierPointList.Clear();
    }

    /// <summary>
    /// Creates the objects.
    /// </summary>
    public void CreateObjects()
    {
        if(ZombiePoints.Length > 0)
        {
            // Picks a random total between MinZombiePb and MaxZombiePb percent of the points; with
            // 8 points and the defaults 50 and 100, a float from 4 to 8 is truncated to an int.
            m_ZombieCount = (int)Random.Range(ZombiePoints.Length * MinZombiePb / 100.0f, ZombiePoints.Length * MaxZombiePb / 100.0f);
            List<GameObject> zombieObjects = new List<GameObject>();
            // Each type takes its percentage of m_ZombieCount from points not yet used by earlier
            // types, so when points run out the later types get fewer zombies than their share.
            if(RobotZombiePb>0)
            {
                zombieObjects = CreateZombie(GameManager.Instance.Pre_RobotZombie, RobotZombiePb);
                m_DestroyObjectList.AddRange(zombieObjects);
            }
            if(MaskZombiePb>0)
            {
                zombieObjects = CreateZombie(GameManager.Instance.Pre_MaskZombie, MaskZombiePb);
                m_DestroyObjectList.AddRange(zombieObjects);
            }
            if(BoyZombiePb>0)
            {
                zombieObjects = CreateZombie(GameManager.Instance.Pre_BoyZombie, BoyZombiePb);
                m_DestroyObjectList.AddRange(zombieObjects);
            }
            if(MediumZombiePb>0)
            {
                zombieObjects = CreateZombie(GameManager.Instance.Pre_MediumZombie, MediumZombiePb);
                m_DestroyObjectList.AddRange(zombieObjects);
            }
        }
        // Each barrier kind is tried in turn, drawing from whatever BarrierPoints the previous
        // kinds left free.
        if(BarrierPoints.Length > 0)
        {
            CreateBarrier(GameManager.Instance.Pre_Barrier_Car, CarBarrierPb, BarrierTypes.Car);
            CreateBarrier(GameManager.Instance.Pre_Barrier_Crater, CraterPb, BarrierTypes.Crater);
            CreateBarrier(GameManager.Instance.Pre_Barrier_Oil, OilPb, BarrierTypes.Oil);
        }


        // Buses are placed only when bus points exist and the bus percentage is positive.
        if(BusPoints.Length > 0 && BusBarrierPb > 0)
        {
            CreateBusBarrier(GameManager.Instance.Pre_Barrier_Bus, BusBarrierPb);
        }
    }

    /// <summary>
    /// Creates the bus barrier.
    /// </summary>
    /// <param name="busItem">Bus item.</param>
    /// <param name="busPb">Bus pb.</param>
    private void CreateBusBarrier(GameObject busItem, float busPb)
    {
        // The bus count is a truncated percentage of the bus points; 70 percent of 3 points gives
        // 2.1, so 2 buses.
        int busCount = (int)(busPb * BusPoints.Length / 100);
        for(int i = 0; i < busCount; i++)
        {
            // The free points are recomputed on every pass because the previous pass marked its
            // point used, so each bus gets a different point.
            List<GameObject> busPoints = GetAvailablePoints(BusPoints, m_CreatedBusPointList);
            int randomTemp = Random.Range(0, busPoints.Count);

            GameObject busInstance = Instantiate(busItem) as GameObject;
            // Each bus has a one-in-two chance of showing fire, since the int Random.Range
            // excludes its upper bound.
            if(Random.Range(0,2) == 0)
            {
                busInstance.GetComponent<Barrier>().ShowFire();
            }
            busInstance.transform.parent = busPoints[randomTemp].transform;
            busInstance.transform.localPosition = Vector3.zero;
            // The bus sits exactly on its point with a 90 degree X rotation relative to that
            // point.
            busInstance.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            m_DestroyObjectList.Add(busInstance);
            GameManager.Instance.AllBarrierList.Add(busInstance);
            // Recording the point here is what makes the next GetAvailablePoints call skip it.
            if(!m_CreatedBusPointList.Contains(busPoints[randomTemp]))
            {
                m_CreatedBusPointList.Add(busPoints[randomTemp]);
            }
        }
    }

    /// <summary>
    /// Creates the barrier.
    /// </summary>
    /// <param name="barrierPb">Barrier pb.</param>
    private void CreateBarrier(GameObject barrierItem, float barrierPb, BarrierTypes barrierType)
    {
        // The count is truncated, so small arrays can yield none: 30 percent of 5 points is 1, but
        // 30 percent of 3 points is 0.9, which becomes 0 and returns early.
        int barrierCount = (int)(barrierPb * BarrierPoints.Length / 100);
        if(barrierCount <= 0)
        {
            return;
        }
        List<GameObject> availablePoints = GetAvailablePoints(BarrierPoints, m_CreatedBarrierPointList);
        // Picks up to barrierCount distinct random points from the free ones; fewer come back when
        // not enough are free.
        List<GameObject> barrierPoints = GetObjectList(barrierCount, availablePoints);
        for(int i = 0; i < barrierPoints.Count; i++)
        {
            GameObject barrierInstance = null;
            if(barrierType == BarrierTypes.Car)
            {
                // For the Car type, the passed prefab is ignored and one of the two car prefabs is
                // chosen with equal chance.
                int randomCarTemp = Random.Range(0, 2);
                if(randomCarTemp == 0)
                {
                    barrierInstance = GameManager.Instance.Pre_Barrier_Car;
                }
                else
                {
                    barrierInstance = GameManager.Instance.Pre_Barrier_Car2;
                }
            }
            else
            {
                barrierInstance = barrierItem;
            }
            GameObject barrier = Instantiate(barrierInstance) as GameObject;
            Barrier barrierObj = barrier.GetComponent<Barrier>();
            barrierObj.BarrierType = barrierType;
            if(Random.Range(0,2) == 0)
            {
                barrierObj.ShowFire();
            }
            barrier.transform.parent = barrierPoints[i].transform;
            // The first barrier placed on the array's first point, across the whole game, gets the
            // guide flag; the global flag makes this happen only once.
            if(!GlobalVariables.HasCreateFirstBarrier && barrierPoints[i].Equals(BarrierPoints[0]))
            {
                barrierObj.IsNeedNewerGuide = true;
                GlobalVariables.HasCreateFirstBarrier = true;
            }
            barrier.transform.localPosition = Vector3.zero;
            barrier.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            m_DestroyObjectList.Add(barrier);
            // Craters stay out of AllBarrierList, so they are only destroyed with the road and are
            // never seen through the shared list.
            if(barrierType != BarrierTypes.Crater)
            {
                GameManager.Instance.AllBarrierList.Add(barrier);
            }
            if(!m_CreatedBarrierPointList.Contains(barrierPoints[i])) 
            {
                m_CreatedBarrierPointList.Add(barrierPoints[i]);
            }
        }
    }

    /// <summary>
    /// Creates the zombie.
    /// </summary>
    /// <returns>The zombie.</returns>
    /// <param name="zombiePb">Zombie pb.</param>
    private List<GameObject> CreateZombie(GameObject zombieItem, float zombiePb)
    {
        // Float math then truncation; with a budget of 6 and a 25 percent share, 1.5 becomes 1
        // zombie.
        int zombieCount = (int)(zombiePb * m_ZombieCount / 100);
        List<GameObject> zombieList = new List<GameObject>();
        List<GameObject> availablePoints = GetAvailablePoints(ZombiePoints, m_CreatedZombiePointList);
        // Points are taken without repeats, and once they are recorded below, the next zombie type
        // cannot reuse them.
        List<GameObject> createPoints = GetObjectList(zombieCount, availablePoints);
        for(int i = 0; i < createPoints.Count; i++)
        {
            GameObject zombie = Instantiate(zombieItem) as GameObject;
            zombie.transform.parent = createPoints[i].transform;
            zombie.transform.localPosition = Vector3.zero;
            zombie.transform.localRotation = Quaternion.Euler(Vector3.zero);
            zombieList.Add(zombie);
            GameManager.Instance.AllBarrierList.Add(zombie);
            if(!m_CreatedZombiePointList.Contains(createPoints[i])) 
            {
                m_CreatedZombiePointList.Add(createPoints[i]);
            }
        }
        // The created zombies are returned so CreateObjects can add them to m_DestroyObjectList.
        return zombieList;
    }

    /// <summary>
    /// Gets the object list.
    /// </summary>
    /// <returns>The object list.</returns>
    /// <param name="createCount">Create count.</param>
    /// <param name="allPointList">Points.</param>
    private List<GameObject> GetObjectList(int createCount, List<GameObject> allPointList)
    {
        List<GameObject> objectList = new List<GameObject>();
        // Working on a copy leaves the caller's list intact while picked entries are removed to
        // prevent repeats.
        List<GameObject> modelPointList = new List<GameObject>(allPointList);
        int modelPointListLength = modelPointList.Count;
        int randomTemp = 0;
        // The loop stops at the smaller of the requested count and the number of points, so it
        // returns all points when too many are requested and none for zero or a negative count.
        for(int i = 0; i < createCount && i < modelPointListLength; i++)
        {
            randomTemp = Random.Range(0, modelPointList.Count);
            objectList.Add(modelPointList[randomTemp]);
            modelPointList.Remove(modelPointList[randomTemp]);
        }
        return objectList;
    }

    /// <summary>
    /// Gets the available points.
    /// 获取可用的位置点
    /// </summary>
    /// <returns>The available points.</returns>
    private List<GameObject> GetAvailablePoints(GameObject[] allPoints, List<GameObject> propPoints)
    {
        // Starts from every point in the array and removes each used one, leaving the points still
        // free for this kind.
        List<GameObject> availablePoints = new List<GameObject>(allPoints);
        for(int i = 0; i < propPoints.Count;i++)
        {
            // Each used point is matched by Equals and its first occurrence in the copy is
            // removed.
            GameObject tempProp = availablePoints.Find(item => item.Equals(propPoints[i]));
            availablePoints.Remove(tempProp);
        }
        return availablePoints;
    }
}
