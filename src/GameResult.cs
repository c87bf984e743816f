using UnityEngine;
/// <summary>
/// 游戏结果界面处理类
/// </summary>
public class GameResult : MonoBehaviour 
{
    /// <summary>
    /// 本局游戏成绩
    /// </summary>
    public UILabel Label_Score;
    /// <summary>
    /// Filled by ShowGameResult; the values are text and are not read back.
    /// </summary>
    public UILabel Label_BestRecord;//最佳纪录
    public UILabel Label_Distance;//距离
    public UILabel Label_ZombieHit;//撞到的僵尸数量
    public UILabel Label_Total;//总计
    void Start()
    { }
}
