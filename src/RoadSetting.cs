using UnityEngine;

/// <summary>
/// 类描述 (Description)：
/// RoadSetting
/// 文件名称 (FileName)：
/// RoadSetting.cs 
/// </summary>
public class RoadSetting : MonoBehaviour
{
    /// <summary>
    /// This road direction.
    /// </summary>
    public RoadDirection thisRoadDirection;
    /// <summary>
    /// 使用中(Is use)
    /// </summary>
    public bool IsUsing;
    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <value>The size.</value>
    public int RoadSize = 88;
    /// <summary>
    /// The tag direction.
    /// </summary>
    public RoadDirection TagDirection = RoadDirection.None;
}
