using UnityEngine;

/// <summary>
/// 类描述 (Description)：
/// RoadLoaerTrigger
/// 文件名称 (FileName)：
/// RoadLoaerTrigger.cs 
/// </summary>
public class RoadLoaerTrigger : MonoBehaviour
{

    private RoadManager m_RoadManager;
    public bool isDelectRoad;

    /// <summary>
    /// 道路方向 Road Direction
    /// </summary>
    public RoadDirection RoadDirection;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        m_RoadManager = GameObject.Find("RoadManager").GetComponent<RoadManager>();
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    private void OnTriggerEnter(Collider other)
    {
        CarManager obj = other.gameObject.GetComponent<CarManager>();
        if(obj != null)
        {
            // Appending the time makes the name unique per hit, which shows in the hierarchy which
            // triggers fired.
            gameObject.name += Time.time;
            // Any collider with a CarManager counts, so the trigger fires again each time the car
            // enters it.
            m_RoadManager.SetRoad(RoadDirection, isDelectRoad);
        }

    }
}
