/*
 * Drives the player's car along road sections. Each physics step reads swipe and tilt input,
 * applies torque, brake, friction and nitrogen force to the wheel colliders, keeps the car in a
 * lane band around the current road point, and hands the car and camera to animated turns at
 * junctions. Triggers on the road call RoadEnter, EnterReadyTurn, EnterTurnCollider and
 * ExitTurnCollider, which set the road point and turn flags that PlayerInput and ApplyTurnAround
 * read. A turn switches off control and physics until RecoverControle runs when the animation
 * ends. Damage, healing and zombie hits update HP, effects, gold and counters, and GameFail
 * freezes the car and starts the result screen.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// HP, nitrogen, gold, hit counts and distance belong to each car instance, and Start refills HP
/// and nitrogen to their maxima.
/// </summary>
public class CarManager : MonoBehaviour
{
    /// <summary>
    /// Only the rear pair of these colliders gets motor and brake torque in Controle, and
    /// CurrentSpeed is read from the rear-left wheel's rpm alone.
    /// </summary>
    public WheelCollider WheelFL;
    public WheelCollider WheelFR;
    public WheelCollider WheelRL;
    public WheelCollider WheelRR;
    WheelHit m_WheelFLGroundHit;
    WheelHit m_WheelFRGroundHit;
    WheelHit m_WheelRLGroundHit;
    WheelHit m_WheelRRGroundHit;
    /// <summary>
    /// Visible wheel meshes that WheelPosition places and spins each frame to follow the matching
    /// colliders.
    /// </summary>
    public Transform WheelFLTrans;
    public Transform WheelFRTrans;
    public Transform WheelRLTrans;
    public Transform WheelRRTrans;
    /// <summary>
    /// Optional second set of wheel meshes. WheelPosition copies rotations to a front or rear pair
    /// only when both of that pair are assigned, and SetWheelTireTexture retextures them only when
    /// all four are.
    /// </summary>
    public Transform WheelFL1Trans;
    public Transform WheelFR1Trans;
    public Transform WheelRL1Trans;
    public Transform WheelRR1Trans;
    // 当前道路信息
    private Road m_Road;
    /// <summary>
    /// Reference point of the current road section. Distance is measured from it, and the lane band
    /// and heading clamp are centred on it. RoadEnter and each turn replace it.
    /// </summary>
    private Transform m_RoadPointTransform;
    // 最大马力
    public float MaxTorque = 150f;
    // 最大速度
    public float TopSpeed = 100f;
    // 当前状态是否控制
    private bool m_IsControle = true;

    // 当车速
    public float CurrentSpeed;
    // 当前车是否接触地面
    private bool m_IsGrounded = true;

    // 摩擦力
    private float m_MySidewayFriction;
    /// <summary>
    /// Baseline stiffnesses that SetFrictionValues reads from the rear-right collider and that
    /// Controle restores at low speed.
    /// </summary>
    private float m_MyForwardFriction;
    private float m_SlipSidewayFriction;
    private float m_SlipForwardFriction;

    // 当前车转弯状态
    private PlayerTurnState m_CurrentTrunState = PlayerTurnState.None;
    // 是否进入准备转弯区域
    [HideInInspector]
    public bool IsEnterReadyTurn = false;
    // 是否进入转弯区域
    [HideInInspector]
    public bool IsEnterTurn = false;
    // 转弯前的速度
    private float m_TurnBeforeVelocity = 0f;

    // 玩家当前滑动方向
    FingerGestures.SwipeDirection m_CurrentSwipeDirection = FingerGestures.SwipeDirection.None;
    // 当前手机重力方向
    private float m_HorizontalValue = 0f;

    // 游戏管理器
    private GameManager m_GameManager = null;
    // 僵尸左侧位置
    public Transform[] LeftZombieCarPoints;
    // 僵尸右侧位置
    public Transform[] RightZombieCarPoints;

    // 是否按了加速按钮
    private bool m_IsAccelerate = false;
    // 是否氮气加速
    private bool m_IsBoost = false;
    // 当前生命值
    [HideInInspector]
    public int m_CurrentHP = 0;
    // 当前最大生命值
    [HideInInspector]
    public int MaxHP = 2;
    // 最大氮气数量
    [HideInInspector]
    public float MaxNitrogenValue = 0f;
    // 最大氮气加速力
    [HideInInspector]
    public float NitrogenPower = 7000f;
    // 当前氮气
    [HideInInspector]
    public float CurrentNitrogenValue = 0f;
    // 最后一次添加氮气时间
    private float m_LastAddNitrogenTime = -50f;
    // 每秒添加的氮气量
    private float m_AddNitrogenPerSecond = 0f;
    // 每次添加氮气的时间
    private float m_AddNitrogenTimeOut = 0f;
    // 子弹数量
    [HideInInspector]
    public int BulletCount = 0;
    // 防御组件父布局对象
    public Transform Defand_Parent;
    // 武器组件父布局对象
    public Transform Gun_Parent;
    // 推进器组件父布局对象
    public Transform Tuijin_Parent;
    // 碰撞障碍物减弱的生命值数量
    [HideInInspector]
    public float BarrierReduceForceRate = 0f;
    // 车重力
    public float UpHillForce = 100000f;
    // 烟雾对象
    public GameObject SmokeEffect;
    // 火焰对象
    public GameObject FireEffect;
    // 汽车刹车力矩
    public float BrakeTorque = 210f;
    // 引擎音乐
    public AudioClip EnginAudioClip;

    // 当前氮气管理器
    [HideInInspector]
    public Nitrogen NitrogenManager = null;
    // 当前行驶距离
    private float CurrentDistance = 0f;
    // 当前节点距离
    private float m_SegmentDistance = 0f;
    // 总行驶距离
    [HideInInspector]
    public float TotalDistance = 0f;
    // 撞击僵尸数量
    private int m_HitZombieCount = 0;
    // 撞击障碍物次数
    private int m_HitBarrierCount = 0;
    // 当前金币数
    private int m_CurrentGold = 0;
    // 是否存活
    private bool m_IsAlive = true;
    // 运动方向
    private Vector3 m_MoveDirection = Vector3.zero;
    // 最后暂停时间
    private float m_LastPauseTime = -50f;
    // 最后继续游戏时间
    private float m_LastContinueTime = -50f;
    // 当前飞行高度
    private float m_FlyHigh = 0f;
    // 汽车摸型
    public GameObject CarMaterialObj;
    // 死亡纹理
    public Texture DeadTexture;
    // 初始纹理
    private Texture m_OriginTexture;
    // 失败时摄像机的位置
    private Vector3 m_FailPosition = Vector3.zero;
    // 失败时汽车的位置
    private Vector3 m_CarFailPosition = Vector3.zero;
    // 是否撞到大厅标志
    private bool m_IsHitHall = false;
    // Y轴旋转
    private float m_YRotation = 0f;
    // 是否已经显示游戏结果
    private bool m_IsShowResult = false;

    /// <summary>
    /// Caches the car's starting texture, lowers and shifts the centre of mass, and registers swipe
    /// callbacks that only record the direction. PlayerInput consumes that direction on the next
    /// physics step. GameManager is fetched from the main camera, so it has to sit there.
    /// </summary>
    private void Awake()
    {
        // 初始化汽车顶层原始纹理
        m_OriginTexture = CarMaterialObj.renderer.material.mainTexture;

        // 调节汽车中心点
        rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, 0.2f, 0.28f);

        // 获取游戏管理器
        m_GameManager = Camera.mainCamera.GetComponent<GameManager>();

        // 左滑事件
        m_GameManager.MobileInput.FingerLeft = () =>
        {
            m_CurrentSwipeDirection = FingerGestures.SwipeDirection.Left;
        };

        // 右滑事件
        m_GameManager.MobileInput.FingerRight = () =>
        {
            m_CurrentSwipeDirection = FingerGestures.SwipeDirection.Right;
        };
        
        //将Smoke特效初始状态为关闭
        SmokeEffect.active = false;
        //将FireEffect特效初始状态为关闭
        FireEffect.active = false;
    }

    /// <summary>
    /// SetFrictionValues runs here, before any FixedUpdate changes stiffness, so the captured
    /// baselines are the colliders' configured values.
    /// </summary>
    void Start()
    {
        // 初始化氮气值
        CurrentNitrogenValue = MaxNitrogenValue;
        // 设置当前生命值
        m_CurrentHP = MaxHP;
        SetFrictionValues();
        // 播发引擎声音
        m_GameManager.GameAudioManager.PlayEngineSound(EnginAudioClip);
        // 重置摄像机
        Camera.main.GetComponent<CemaraFollow>().isTurn = false;
        // Clears any turn state left on the follow camera and levels its rotation for the start.
        Camera.main.transform.rotation = Quaternion.Euler(Vector3.zero);

        StartCoroutine(m_GameManager.GameGUIManager.PlayingGUI.StartAnimation());
    }

    /// <summary>
    /// Input is read first, so a swipe recorded this step can start a turn in ApplyTurnAround after
    /// Controle has run.
    /// </summary>
    void FixedUpdate()
    {
        // Engine pitch rises with speed through Lerp, which clamps t to 0..1. A speed of 100 gives
        // 0.6 + 1.4 × 0.5 = 1.3, and 200 or more stays at 2.
        if (m_IsControle == true)
        {
            // 设置玩家操作
            PlayerInput();
            // 运动控制
            Controle();
            // 转弯控制
            ApplyTurnAround();
            // 设置引擎声音比例
            m_GameManager.GameAudioManager.EngineSource.pitch = Mathf.Lerp(0.6f, 2f, CurrentSpeed / 200);
        }
    }

    void Update()
    {
        // Wheel meshes and distance update only while the car is controlled, so both pause during
        // turn animations and after failure.
        if(m_IsControle == true)
        {
            // 调整汽车车轮位置
            WheelPosition();
            // 计算行驶距离
            if ((m_RoadPointTransform != null)) {

                // The car's position is projected onto the road point's height so that only
                // horizontal distance counts. A car at (3, 5, 10) and a point at (0, 0, 6) give a
                // flat offset of (3, 0, 4), so the segment distance is 5, which is added to the
                // total from finished segments.
                Vector3 flatPosition = new Vector3(transform.position.x, m_RoadPointTransform.position.y, transform.position.z);

                m_SegmentDistance = (flatPosition - m_RoadPointTransform.position).magnitude;

                TotalDistance = m_SegmentDistance + CurrentDistance;
            }
        }

        // 游戏失败控制
        if (m_IsAlive == false)
        {
            // After failure the car glides toward the point 8 units ahead captured in GameFail,
            // except after a hall hit, where it stays put. The camera eases toward its own
            // captured point. Because Lerp uses deltaTime as the factor, each frame closes a fixed
            // share of the remaining gap, so both slow down as they arrive.
            if (m_IsHitHall == false)
            {
                transform.position = Vector3.Lerp(transform.position, m_CarFailPosition, Time.deltaTime * 2f);
            }
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, m_FailPosition, Time.deltaTime);
        }

        // Refills nitrogen while the window opened by a turn is open. The start values of -50 and
        // 0 keep IsInTime false until the first turn. Once the value reaches or passes the
        // maximum, the next frame inside the window sets it to exactly the maximum.
        if(IsInTime(m_LastAddNitrogenTime, m_AddNitrogenTimeOut) == true)
        {
            if (CurrentNitrogenValue < MaxNitrogenValue)
            {
                CurrentNitrogenValue += Time.deltaTime * m_AddNitrogenPerSecond;
            }
            else
            {
                CurrentNitrogenValue = MaxNitrogenValue;
            }
        }
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    /// <param name="isHitHall">是否为撞到大厅标志</param>
    public void GameFail(bool isHitHall)
    {
        // Clearing m_IsControle stops the FixedUpdate work and the controlled part of Update.
        // m_IsHitHall decides whether Update moves the car.
        m_IsAlive = false;
        m_IsControle = false;
        m_IsHitHall = isHitHall;

        // 设置玩家生命值为0
        m_CurrentHP = 0;
        // 改变汽车纹理
        CarMaterialObj.renderer.material.mainTexture = DeadTexture;

        // 游戏界面上显示被撞击效果
        GameManager.Instance.GameGUIManager.PlayingGUI.ShowDamageEffect();

        // 设置物理过程失效
        rigidbody.isKinematic = true;

        // 停止引擎声音
        m_GameManager.GameAudioManager.StopEngineSound();

        // 关闭所有引导对象
        GameManager.Instance.NewPlayerGuideManager.HideAllGuideObject();

        // 摄像机停止跟随
        Camera.main.GetComponent<CemaraFollow>().target = null;

        // 关闭氮气效果
        if (NitrogenManager != null && IsBoost) {
            NitrogenManager.StopNitrogen();
        }

        // Both target points are taken once, from where the camera and car face at the moment of
        // failure. A hall hit keeps the camera closer, 3 units ahead instead of 20, and passes 2
        // instead of 3.5 as the last result argument.
        if (isHitHall)
        {
            m_FailPosition = Camera.main.transform.TransformPoint(Vector3.forward * 3);
            StartCoroutine(m_GameManager.ShowGameResult((int)TotalDistance, m_CurrentGold, 0, 2f));
        }
        else
        {
            m_FailPosition = Camera.main.transform.TransformPoint(Vector3.forward * 20);
            m_CarFailPosition = transform.TransformPoint(Vector3.forward * 8);
            StartCoroutine(m_GameManager.ShowGameResult((int)TotalDistance, m_CurrentGold, 0f, 3.5f));
        }
    }

    /// <summary>
    /// 玩家操作
    /// </summary>
    void PlayerInput()
    {
        // A swipe is consumed on the first physics step after it arrives, even outside a ready
        // zone, so swipes made too early are dropped rather than held. A turn state is set only
        // when the car is in a ready zone and the road allows that side; Both allows either side.
        if (m_CurrentSwipeDirection == FingerGestures.SwipeDirection.Left) {

            m_CurrentSwipeDirection = FingerGestures.SwipeDirection.None;

            if (IsEnterReadyTurn && m_Road != null) {

                if (m_Road.CanTurnDirection == AllowTurnDirection.Left
                    || m_Road.CanTurnDirection == AllowTurnDirection.Both) {
                    m_CurrentTrunState = PlayerTurnState.Left;
                }
            }
        } else if (m_CurrentSwipeDirection == FingerGestures.SwipeDirection.Right) {

            m_CurrentSwipeDirection = FingerGestures.SwipeDirection.None;

            if (IsEnterReadyTurn && m_Road != null) {

                if (m_Road.CanTurnDirection == AllowTurnDirection.Right
                    || m_Road.CanTurnDirection == AllowTurnDirection.Both) {
                    m_CurrentTrunState = PlayerTurnState.Right;
                }
            }
        }

        // Tilt comes from the negated accelerometer y. Controle scales it into a heading offset,
        // and a value near zero locks the heading.
        m_HorizontalValue = -Input.acceleration.y;
    }

    /// <summary>
    /// 运动控制
    /// </summary>
    void Controle()
    {
        // Speed comes from the rear-left wheel only: 6 × radius × rpm × 60 / 1000, then rounded. A
        // radius of 0.4 at 500 rpm gives 6 × 0.4 × 500 × 60 / 1000 = 72. A wheel spinning
        // backwards gives a negative value.
        CurrentSpeed = 6 * WheelRL.radius * WheelRL.rpm * 60 / 1000;
        CurrentSpeed = Mathf.Round(CurrentSpeed);

        // 加速时限定汽车最高速度,否则刹车
        if ((IsAccelerate) || (IsBoost))
        {
            // Accelerating or boosting releases the rear brakes. Drive torque is cut once
            // CurrentSpeed reaches TopSpeed, but no brake is applied, so the car coasts back under
            // the limit.
            WheelRR.brakeTorque = 0;
            WheelRL.brakeTorque = 0;

            if(CurrentSpeed < TopSpeed)
            {
                WheelRR.motorTorque = MaxTorque;
                WheelRL.motorTorque = MaxTorque;
            }
            else
            {
                WheelRR.motorTorque = 0;
                WheelRL.motorTorque = 0;
            }
        }
        else
        {
            // With neither input held, drive is cut and both rear wheels brake with BrakeTorque.
            WheelRR.motorTorque = 0;
            WheelRL.motorTorque = 0;

            WheelRR.brakeTorque = BrakeTorque;
            WheelRL.brakeTorque = BrakeTorque;
        }

        // 当车速超过30时,设定汽车的轮胎摩擦力改变
        if (CurrentSpeed > 30) {
            // Above 30, all four wheels get forward stiffness 0.2 and sideways stiffness 0.9. At
            // 30 or below, the baselines from SetFrictionValues return. The check runs every
            // physics step, so crossing 30 in either direction switches at once.
            SetRearSlip(m_SlipForwardFriction, 0.9f);
            SetFrontSlip(m_SlipForwardFriction, 0.9f);
        } else {
            SetRearSlip(m_MyForwardFriction, m_MySidewayFriction);
            SetFrontSlip(m_MyForwardFriction, m_MySidewayFriction);
        }

        // 检查汽车4个车轮是否全部离开地面
        if (!WheelRL.isGrounded && !WheelRR.isGrounded && !WheelFL.isGrounded && !WheelFR.isGrounded) {
            // Rotation is frozen only on the change to all four wheels off the ground, and
            // unfrozen on the first step any wheel touches again, so the rigidbody cannot tumble
            // in the air.
            if (m_IsGrounded) {
                m_IsGrounded = false;
                rigidbody.freezeRotation = true;
            }
        } else if ((m_RoadPointTransform != null)) {

            m_FlyHigh = transform.position.y - m_RoadPointTransform.position.y;

            if (!m_IsGrounded) {
                m_IsGrounded = true;
                rigidbody.freezeRotation = false;
            }
        }

        if(IsBoost)
        {
            if (CurrentNitrogenValue > 0)
            {
                // 沿着前进方向增加冲力
                CurrentNitrogenValue -= Time.deltaTime;
                // Boost drains nitrogen by the physics step time, so a value of 3 lasts about 3
                // seconds of boosting, and it pushes with NitrogenPower along the car's forward
                // axis each step. Reaching zero turns boost off through the IsBoost setter, which
                // also notifies NitrogenManager.
                rigidbody.AddForce(transform.TransformDirection(Vector3.forward) * NitrogenPower);
            }
            else
            {
                IsBoost = false;
            }
        }

        // 设置汽车的姿态
        if (m_RoadPointTransform)
        {
            // On the ground above 1 unit/s, the heading eases toward the road's yaw plus tilt
            // times a steering range that shrinks with speed. At 30, Lerp(35, 25, 0.5) = 30, so a
            // full tilt of 1 aims 30 degrees off the road. LerpAngle takes the short way across
            // 0/360.
            if (m_IsGrounded)
            {
                if(rigidbody.velocity.magnitude > 1f)
                {
                    float angle = Mathf.Lerp(35, 25, CurrentSpeed / 60f);
                    float targetYAngle = m_RoadPointTransform.rotation.eulerAngles.y + m_HorizontalValue * angle;
                    float yAngle = rigidbody.rotation.eulerAngles.y;
                    yAngle = Mathf.LerpAngle(yAngle, targetYAngle, 8 * Time.deltaTime);

                    rigidbody.rotation = Quaternion.Euler(new Vector3(rigidbody.rotation.eulerAngles.x, yAngle, 0f));
                }
            }

            // The road point's left axis shows which world axis runs across the road. If it has an
            // x component, x is clamped; otherwise z is. Only that one axis is limited to 2.2
            // units either side of the road point, and the camera is told which axis and centre to
            // follow.
            Vector3 sideDirection = m_RoadPointTransform.TransformDirection(Vector3.left);

            float tempYPosition = transform.position.y;

            // 最高飞行高度
            if (tempYPosition > 3.5f) {
                // The height is capped at 3.5 in world units, not relative to the road.
                tempYPosition = 3.5f;
            }

            float tempMaxPosition;
            float tempMinPosition;

            // 相机跟随方向 位移控制
            if (Mathf.Abs(sideDirection.x) > 0.01) {
                
                Camera.main.GetComponent<CemaraFollow>().isPositionX = true;
                Camera.main.GetComponent<CemaraFollow>().positionValue = m_RoadPointTransform.position.x;

                tempMaxPosition = m_RoadPointTransform.position.x + sideDirection.x * 2.2f;
                tempMinPosition = m_RoadPointTransform.position.x - sideDirection.x * 2.2f;

                float value = transform.position.x;

                // The two bounds swap with the sign of the side axis. For road yaw 0 the left axis
                // is (-1, 0, 0), so max = x − 2.2 and min = x + 2.2, and the else branch clamps to
                // [x − 2.2, x + 2.2].
                if (tempMaxPosition > tempMinPosition)
                {
                    value = Mathf.Clamp(value, tempMinPosition, tempMaxPosition);
                }
                else
                {
                    value = Mathf.Clamp(value, tempMaxPosition, tempMinPosition);  
                }

                transform.position = new Vector3(value, tempYPosition, transform.position.z);
            } else {

                tempMaxPosition = m_RoadPointTransform.position.z + sideDirection.z * 2.2f;
                tempMinPosition = m_RoadPointTransform.position.z - sideDirection.z * 2.2f;

                Camera.main.GetComponent<CemaraFollow>().isPositionX = false;
                Camera.main.GetComponent<CemaraFollow>().positionValue = m_RoadPointTransform.position.z;

                float value = transform.position.z;

                if (tempMaxPosition > tempMinPosition) {
                    value = Mathf.Clamp(value, tempMinPosition, tempMaxPosition);
                }
                else
                {
                    value = Mathf.Clamp(value, tempMaxPosition, tempMinPosition);
                }                

                transform.position = new Vector3(transform.position.x, tempYPosition, value);
            }

            // The heading is limited to 40 degrees either side of the road's yaw. When the two
            // angles differ by more than 90, the car angle is shifted a full turn onto the road's
            // side of 0/360. Road 0 and car 350 give −10, inside [−40, 40]; road 350 and car 5
            // give 365, inside [310, 390].
            float currentAngle = rigidbody.rotation.eulerAngles.y;

            float roadAngle = m_RoadPointTransform.rotation.eulerAngles.y;

            if (roadAngle < 0) {
                roadAngle += 360f;
            }

            float leftAngle = roadAngle - 40;
            float rightAngle = roadAngle + 40;

            // 相机跟随方向 方位控制
            if (Mathf.Abs(currentAngle - roadAngle) > 90) {

                if (currentAngle >= roadAngle) {
                    currentAngle -= 360;
                } else {
                    currentAngle += 360;
                }
            }

            currentAngle = Mathf.Clamp(currentAngle, leftAngle, rightAngle);

            // In the air pitch is reset to 0 as well. On the ground pitch is kept. Roll is zeroed
            // in both cases.
            if (m_IsGrounded) {
                rigidbody.rotation = Quaternion.Euler(new Vector3(rigidbody.rotation.eulerAngles.x, currentAngle, 0f));
            }
            else
            {
                rigidbody.rotation = Quaternion.Euler(new Vector3(0f, currentAngle, 0f));
            }

            Camera.main.GetComponent<CemaraFollow>().rotateYValue = m_RoadPointTransform.eulerAngles.y;
        }                

        // 没有倾斜输入时保持汽车方向不变
        if (Mathf.Abs(m_HorizontalValue) < 0.001f) {
            rigidbody.rotation = Quaternion.Euler(new Vector3(rigidbody.rotation.eulerAngles.x, m_YRotation, 0f));
        } else {
            m_YRotation = rigidbody.rotation.eulerAngles.y;
        }
    }

    /// <summary>
    /// 恢复汽车控制
    /// </summary>
    void RecoverControle()
    {
        // Invoke calls this when the turn animation ends. It restores physics and control and
        // stores the current yaw, so the no-tilt lock in Controle holds the new heading. The
        // camera goes back to normal following at its present yaw.
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
        m_IsControle = true;
        m_YRotation = rigidbody.rotation.eulerAngles.y;
        Camera.main.GetComponent<CemaraFollow>().isTurn = false;
        Camera.main.GetComponent<CemaraFollow>().rotateYValue = Camera.main.transform.rotation.eulerAngles.y;

        // 分离汽车与动画
        m_GameManager.TurnParentObj.transform.GetChild(0).DetachChildren();
        // Detaching the children of each animation parent's first child releases the car and the
        // camera that ApplyTurnAround parented there. The velocity set next is 80% of the pre-turn
        // speed along the new forward; 20 gives 16.
        m_GameManager.CemaraTurnParentObj.transform.GetChild(0).DetachChildren();

        // 增加一定速度
        rigidbody.velocity = transform.forward * m_TurnBeforeVelocity * 0.8f;
    }

    /// <summary>
    /// 汽车转弯
    /// </summary>
    void ApplyTurnAround()
    {
        // A turn starts only when the car is inside the turn trigger and a swipe has already set a
        // direction. Both zone flags are cleared so one swipe cannot trigger twice, and control
        // stays off until RecoverControle.
        if((IsEnterTurn) && (m_CurrentTrunState != PlayerTurnState.None))
        {
            m_IsControle = false;
            IsEnterTurn = false;
            IsEnterReadyTurn = false;

            Vector3 tempDirVector = Vector3.zero;

            // With at least two turn points, the finished segment is added to CurrentDistance and
            // point 0 becomes the new road point. The new travel direction runs from point 0 to
            // point 1, except for a right turn at a two-way junction, which runs from point 1 to
            // point 0.
            if ((m_Road != null) && (m_Road.TurnRoadPoints.Length >= 2)) {

                // 纠正A和B点的方向 以免出来路面的歪曲
                if (!m_Road.TurnRoadPoints[0].rotation.eulerAngles.y.Equals(m_Road.TurnRoadPoints[1].rotation.eulerAngles.y)) {
                    // Point 0 takes point 1's rotation when their yaws are not exactly equal, so
                    // both points share one heading.
                    m_Road.TurnRoadPoints[0].rotation = m_Road.TurnRoadPoints[1].rotation;
                }

                // 计算已经完成的行驶距离
                CurrentDistance += m_SegmentDistance;

                // 读取下一节点信息
                m_RoadPointTransform = m_Road.TurnRoadPoints[0];

                if (m_Road.CanTurnDirection == AllowTurnDirection.Both) {

                    if (m_CurrentTrunState == PlayerTurnState.Right) {

                        tempDirVector = m_Road.TurnRoadPoints[0].position - m_Road.TurnRoadPoints[1].position;

                    } else {

                        tempDirVector = m_Road.TurnRoadPoints[1].position - m_Road.TurnRoadPoints[0].position;

                        // With a two-way junction, a left turn runs from point 0 to point 1 and
                        // the road point is turned by 180 degrees. Clamping, steering and the
                        // camera then use the reversed heading.
                        m_RoadPointTransform.rotation = Quaternion.Euler(new Vector3(
                            m_RoadPointTransform.rotation.eulerAngles.x,
                            m_RoadPointTransform.rotation.eulerAngles.y + 180,
                            m_RoadPointTransform.rotation.eulerAngles.z));

                    }
                } else {
                    tempDirVector = m_Road.TurnRoadPoints[1].position - m_Road.TurnRoadPoints[0].position;
                }
            }

            // 播发旋转声音
            m_GameManager.GameAudioManager.PlayTurnSound();

            AnimationClip turnAni = null;
            AnimationClip cemaraAni = null;

            // The left clips are used only for a Left state; any other state uses the right clips.
            if (m_CurrentTrunState == PlayerTurnState.Left){

                turnAni = m_GameManager.Ani_TurnLeft;
                cemaraAni = m_GameManager.Ani_CemaraTurnLeft;
                
            }else{
                
                turnAni = m_GameManager.Ani_TurnRight;
                cemaraAni = m_GameManager.Ani_CemaraTurnRight;
            }

            m_CurrentTrunState = PlayerTurnState.None;

            // 禁用物理启用并纠正汽车位置
            rigidbody.isKinematic = true;
            // The car is aligned with m_MoveDirection before that field is replaced below, so the
            // animation starts with the car facing the old road's direction. The car is also set
            // to 0.12 above the new road point.
            transform.rotation = Quaternion.LookRotation(m_MoveDirection);
            transform.position = new Vector3(transform.position.x, m_RoadPointTransform.position.y + 0.12F, transform.position.z);

            // 转弯动画父对象移动至汽车位置
            m_GameManager.TurnParentObj.transform.position = transform.position;
            // The animation rig is placed on the car, and the car then becomes a child of the
            // rig's first child at a local offset of 0.1 up, so the animated turn starts from the
            // car's pose.
            m_GameManager.TurnParentObj.transform.rotation = transform.rotation;

            // 附加汽车到动画对象下
            transform.parent = m_GameManager.TurnParentObj.transform.GetChild(0);
            transform.localPosition = new Vector3(0, 0.1f, 0);
            transform.localRotation = Quaternion.Euler(Vector3.zero);

            // 控制动画播放速度
            float motionSpeed = CurrentSpeed / 90f;

            // Animation speed is CurrentSpeed / 90, capped at 1, and the handback of control is
            // scheduled after clip length / speed. A 1.5 s clip at speed 45 plays at 0.5 and
            // returns control after 3 s.
            if (motionSpeed > 1) {
                motionSpeed = 1;
            }

            // 播发汽车动画
            m_GameManager.TurnParentObj.animation.Play(turnAni.name);
            m_GameManager.TurnParentObj.animation[turnAni.name].speed = motionSpeed;
            // The speed magnitude is saved here for RecoverControle to restore.
            m_TurnBeforeVelocity = rigidbody.velocity.magnitude;

            m_MoveDirection = tempDirVector.normalized;

            float animTime = m_GameManager.TurnParentObj.animation[turnAni.name].length / motionSpeed;

            // 按动画结束时间恢复控制
            Invoke("RecoverControle", animTime);

            // 摄像机启用转弯摄像机
            Camera.main.GetComponent<CemaraFollow>().isTurn = true;

            // 摄像机转弯父节点移动至摄像机位置
            m_GameManager.CemaraTurnParentObj.transform.position = Camera.main.gameObject.transform.position;
            // The camera is moved into its own rig the same way and plays the matching clip at the
            // same speed as the car.
            m_GameManager.CemaraTurnParentObj.transform.rotation = Camera.main.gameObject.transform.rotation;

            // 附加摄像机到转弯摄像机动画父对象下
            Camera.main.gameObject.transform.parent = m_GameManager.CemaraTurnParentObj.transform.GetChild(0);
            Camera.main.gameObject.transform.localPosition = Vector3.zero;
            Camera.main.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // 播发摄像机转弯动画
            m_GameManager.CemaraTurnParentObj.animation.Play(cemaraAni.name);
            m_GameManager.CemaraTurnParentObj.animation[cemaraAni.name].speed = motionSpeed;

            // 转弯动画结束后 增加一定比例的氮气值
            if (MaxNitrogenValue > 0) {
                
                // Refills 10% of the maximum nitrogen, spread evenly over the turn. A maximum of
                // 10 and a 2 s turn add 1 at 0.5 per second, applied in Update while IsInTime
                // holds.
                float addNitrogen = MaxNitrogenValue * 0.1f;

                m_AddNitrogenPerSecond = addNitrogen / animTime;
                m_AddNitrogenTimeOut = animTime;

                m_LastAddNitrogenTime = Time.time;
            }
        }
    }

    /// <summary>
    /// 调整汽车车轮的位置
    /// 当车通过凹凸不平的道路时,如果车轮不显示,看起来不真实
    /// </summary>
    void WheelPosition()
    {
        RaycastHit hit;
        Vector3 wheelPos;

        // Each wheel casts a ray down its collider's up axis over radius plus suspension distance.
        // On a hit, the mesh centre sits one radius above the hit point; otherwise it hangs at
        // full suspension drop below the collider.
        if (Physics.Raycast(WheelFL.transform.position, -WheelFL.transform.up, out hit, WheelFL.radius + WheelFL.suspensionDistance)) {
            wheelPos = hit.point + (WheelFL.transform.up * WheelFL.radius);
        } else {
            wheelPos = WheelFL.transform.position - (WheelFL.transform.up * WheelFL.suspensionDistance);
        }

        WheelFLTrans.position = wheelPos;

        if (Physics.Raycast(WheelFR.transform.position, -WheelFR.transform.up, out hit, WheelFR.radius + WheelFR.suspensionDistance)) {
            wheelPos = hit.point + (WheelFR.transform.up * WheelFR.radius);
        } else {
            wheelPos = WheelFR.transform.position - (WheelFR.transform.up * WheelFR.suspensionDistance);
        }

        WheelFRTrans.position = wheelPos;

        if (Physics.Raycast(WheelRL.transform.position, -WheelRL.transform.up, out hit, WheelRL.radius + WheelRL.suspensionDistance)) {
            wheelPos = hit.point + (WheelRL.transform.up * WheelRL.radius);
        } else {
            wheelPos = WheelRL.transform.position - (WheelRL.transform.up * WheelRL.suspensionDistance);
        }

        WheelRLTrans.position = wheelPos;

        if (Physics.Raycast(WheelRR.transform.position, -WheelRR.transform.up, out hit, WheelRR.radius + WheelRR.suspensionDistance)) {
            wheelPos = hit.point + (WheelRR.transform.up * WheelRR.radius);
        } else {
            wheelPos = WheelRR.transform.position - (WheelRR.transform.up * WheelRR.suspensionDistance);
        }

        WheelRRTrans.position = wheelPos;

        // Spin per frame is rpm / 60 × 360 × deltaTime degrees, so 120 rpm over a 0.02 s frame
        // turns the wheel 14.4 degrees.
        WheelFLTrans.Rotate(WheelFL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        WheelFRTrans.Rotate(WheelFR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        WheelRLTrans.Rotate(WheelRL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        WheelRRTrans.Rotate(WheelRR.rpm / 60 * 360 * Time.deltaTime, 0, 0);

        // The front wheel meshes take the collider's steering angle, minus their local z angle, as
        // local yaw, and keep their spin on x.
        WheelFLTrans.localEulerAngles = new Vector3(WheelFLTrans.localEulerAngles.x,
                    WheelFL.steerAngle - WheelFLTrans.localEulerAngles.z, WheelFLTrans.localEulerAngles.z);
        WheelFRTrans.localEulerAngles = new Vector3(WheelFRTrans.localEulerAngles.x,
                    WheelFR.steerAngle - WheelFRTrans.localEulerAngles.z, WheelFRTrans.localEulerAngles.z);

        // The extra meshes copy the world rotation of their main mesh.
        if ((WheelFL1Trans != null) && (WheelFR1Trans != null)) {
            WheelFL1Trans.rotation = WheelFLTrans.rotation;
            WheelFR1Trans.rotation = WheelFRTrans.rotation;
        }

        if ((WheelRL1Trans != null) && (WheelRR1Trans != null)) {
            WheelRL1Trans.rotation = WheelRLTrans.rotation;
            WheelRR1Trans.rotation = WheelRRTrans.rotation;
        }
    }

    /// <summary>
    /// 轮胎摩擦力
    /// </summary>
    /// <param name="currentForwardFriction">当前前后摩擦力</param>
    /// <param name="currentSidewayFriction">当前左右摩擦力</param>
    void SetRearSlip(float currentForwardFriction, float currentSidewayFriction)
    {
        // WheelFrictionCurve is a struct, so each curve is copied, edited and assigned back;
        // editing the copy alone would not change the collider.
        WheelFrictionCurve tempWheelRRForwardFriction = WheelRR.forwardFriction;
        WheelFrictionCurve tempWheelRLForwardFriction = WheelRL.forwardFriction;
        WheelFrictionCurve tempWheelRRSidewaysFriction = WheelRR.sidewaysFriction;
        WheelFrictionCurve tempWheelRLSidewaysFriction = WheelRL.sidewaysFriction;

        tempWheelRRForwardFriction.stiffness = currentForwardFriction;
        tempWheelRLForwardFriction.stiffness = currentForwardFriction;

        tempWheelRRSidewaysFriction.stiffness = currentSidewayFriction;
        tempWheelRLSidewaysFriction.stiffness = currentSidewayFriction;

        WheelRR.forwardFriction = tempWheelRRForwardFriction;
        WheelRL.forwardFriction = tempWheelRLForwardFriction;
        WheelRR.sidewaysFriction = tempWheelRRSidewaysFriction;
        WheelRL.sidewaysFriction = tempWheelRLSidewaysFriction;
    }

    /// <summary>
    /// 轮胎摩擦力
    /// </summary>
    /// <param name="currentForwardFriction">当前前后摩擦力</param>
    /// <param name="currentSidewayFriction">当前左右摩擦力</param>
    void SetFrontSlip(float currentForwardFriction, float currentSidewayFriction)
    {
        // Same steps as SetRearSlip, for the front pair.
        WheelFrictionCurve tempWheelFRForwardFriction = WheelFR.forwardFriction;
        WheelFrictionCurve tempWheelFLForwardFriction = WheelFL.forwardFriction;
        WheelFrictionCurve tempWheelFRSidewaysFriction = WheelFR.sidewaysFriction;
        WheelFrictionCurve tempWheelFLSidewaysFriction = WheelFL.sidewaysFriction;

        tempWheelFRForwardFriction.stiffness = currentForwardFriction;
        tempWheelFLForwardFriction.stiffness = currentForwardFriction;

        tempWheelFRSidewaysFriction.stiffness = currentSidewayFriction;
        tempWheelFLSidewaysFriction.stiffness = currentSidewayFriction;

        WheelFR.forwardFriction = tempWheelFRForwardFriction;
        WheelFL.forwardFriction = tempWheelFLForwardFriction;
        WheelFR.sidewaysFriction = tempWheelFRSidewaysFriction;
        WheelFL.sidewaysFriction = tempWheelFLSidewaysFriction;
    }

    /// <summary>
    /// 设置当前摩擦力
    /// </summary>
    void SetFrictionValues()
    {
        // The rear-right wheel's stiffness alone is taken as the baseline for all four wheels. The
        // slip values are fixed at 0.2.
        m_MyForwardFriction = WheelRR.forwardFriction.stiffness;
        m_MySidewayFriction = WheelRR.sidewaysFriction.stiffness;
        m_SlipForwardFriction = 0.2f;
        m_SlipSidewayFriction = 0.2f;
    }

    /// <summary>
    /// 设置车轮纹理
    /// </summary>
    /// <param name="texture">Texture.</param>
    public void SetWheelTireTexture(Texture texture)
    {
        // The main four meshes are always retextured.
        WheelFLTrans.renderer.material.mainTexture = texture;
        WheelFRTrans.renderer.material.mainTexture = texture;
        WheelRLTrans.renderer.material.mainTexture = texture;
        WheelRRTrans.renderer.material.mainTexture = texture;

        if ((WheelFL1Trans != null) && (WheelFR1Trans != null) &&
            (WheelRL1Trans != null) && (WheelRR1Trans != null)) {
            WheelFL1Trans.renderer.material.mainTexture = texture;
            WheelFR1Trans.renderer.material.mainTexture = texture;
            WheelRL1Trans.renderer.material.mainTexture = texture;
            WheelRR1Trans.renderer.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// 设置进入转弯区域标示
    /// </summary>
    public void EnterTurnCollider()
    {
        // Only sets the flag. ApplyTurnAround acts on it in the next physics step if a turn
        // direction is pending.
        IsEnterTurn = true;
    }

    /// <summary>
    /// 进入准备转弯区域
    /// </summary>
    public void EnterReadyTurn()
    {
        // Entering a ready zone clears any earlier direction, so only swipes made inside this zone
        // count.
        IsEnterReadyTurn = true;
        m_CurrentTrunState = PlayerTurnState.None;
    }

    /// <summary>
    /// 设置为推出转弯区域状态
    /// </summary>
    public void ExitTurnCollider()
    {
        // Leaving the trigger before a swipe arrives cancels the chance to turn there.
        IsEnterTurn = false;
    }

    /// <summary>
    /// 初始化道路相关信息
    /// </summary>
    public void RoadEnter(Road road)
    {
        // The road is stored even when it has fewer than two start points. In that case the road
        // point, direction and distance stay unchanged.
        m_Road = road;

        if (m_Road.StartRoadPoints.Length >= 2) {

            // The travel direction runs from start point 0 to start point 1. The finished segment
            // is added to CurrentDistance before point 0 becomes the road point, so TotalDistance
            // keeps growing.
            Vector3 tempDirVector = m_Road.StartRoadPoints[1].position - m_Road.StartRoadPoints[0].position;

            m_MoveDirection = tempDirVector.normalized;

            // 计算完成的路径
            CurrentDistance += m_SegmentDistance;

            m_RoadPointTransform = m_Road.StartRoadPoints[0];
        }
    }

    /// <summary>
    /// 撞击障碍物
    /// </summary>
    /// <param name="damageValue"></param>
    public void HitBarrier(int damageValue)
    {
        // Every hit counts toward the achievement, shown at 10, 20, 30 and so on, even while
        // boosting. Boosting blocks only the damage and what follows from it.
        m_HitBarrierCount++;

        if (m_HitBarrierCount % 10 == 0) {
            m_GameManager.ShowBarrierHitAhievement(m_HitBarrierCount);
        }

        if (IsBoost == false)
        {
            // Outside boost the HP guide is shown on every hit, including zero damage; zero damage
            // skips only the damage flash.
            m_CurrentHP -= damageValue;

            if (damageValue != 0) {
                GameManager.Instance.GameGUIManager.PlayingGUI.ShowDamageEffect();
            }            

            m_GameManager.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_HP, true, 6f);

            // At 0 HP or below the car fails as a normal crash. Otherwise smoke starts at half HP
            // or less. Fire starts at exactly 1 HP when MaxHP is 4 or less, or at 2 HP or less
            // when MaxHP is higher. With MaxHP 2, one point of damage leaves 1 HP, which is 0.5 of
            // the maximum, so smoke and fire both start.
            if (m_CurrentHP <= 0)
            {
                GameFail(false);
            }
            else
            {
                // 小于-半血量显示烟雾效果
                if ((((float)m_CurrentHP / MaxHP) <= 0.5f) && (SmokeEffect.active == false)) {
                    SmokeEffect.active = true;
                }

                // 当血量小于一定数量时,显示火焰效果
                if (MaxHP <= 4)
                {
                    if ((m_CurrentHP == 1) && (FireEffect.active == false))
                    { FireEffect.active = true; }
                }
                else if (m_CurrentHP <= 2)
                {
                    if (FireEffect.active == false)
                    { FireEffect.active = true; }
                }
            }
        }
    }

    /// <summary>
    /// 获得当前游戏时间
    /// </summary>
    /// <returns></returns>
    float GetTime()
    {
        // Game time is real time minus the last pause span from GetPauseTime.
        return (Time.time - GetPauseTime());
    }

    /// <summary>
    /// 获得暂停时间
    /// </summary>
    /// <returns></returns>
    float GetPauseTime()
    {
        float resultTime = 0f;

        // If the last resume is at or after the last pause, the pause is over and its span is
        // resume minus pause. Otherwise the game is still paused and the span runs to now. The
        // start values are both −50, which gives 0.
        if (m_LastContinueTime >= m_LastPauseTime) {
            resultTime = m_LastContinueTime;
        } else {
            resultTime = Time.time;
        }

        return resultTime - m_LastPauseTime;
    }

    /// <summary>
    /// 是否在时间内
    /// </summary>
    /// <returns></returns>
    /// <param name="lastTime">Last time.</param>
    /// <param name="timeOut">Time out.</param>
    bool IsInTime(float lastTime, float timeOut)
    {
        // True while the window end, lastTime + timeOut, has not yet passed game time; the
        // boundary itself counts as inside.
        if ((lastTime + timeOut) >= GetTime()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取道路信息
    /// </summary>
    /// <returns>The road.</returns>
    public Road GetRoad()
    {
        return m_Road;
    }

    /// <summary>
    /// 撞击僵尸
    /// </summary>
    public void HitZombie(int zombieGoldPoint)
    {
        // Gold and the hit count rise on every hit; the achievement fires on every tenth hit.
        m_CurrentGold += zombieGoldPoint;
        m_HitZombieCount++;

        // 撞击僵尸显示图标
        GameManager.Instance.GameGUIManager.PlayingGUI.ShowHitZombieEffect();

        if (m_HitZombieCount % 10 == 0)
        {
            m_GameManager.ShowZombieHitAhievement(m_HitZombieCount);
        }
    }

    /// <summary>
    /// 甩掉僵尸
    /// </summary>
    public IEnumerator ShakeOffZombie(float time)
    {
        yield return new WaitForSeconds(time);

        // 查找车上的僵尸
        List<Transform> zombiesPointList = new List<Transform>();
        zombiesPointList.AddRange(LeftZombieCarPoints);
        zombiesPointList.AddRange(RightZombieCarPoints);

        for (int i = 0; i < zombiesPointList.Count; i++) {

            if ((zombiesPointList[i] != null)
            && zombiesPointList[i].childCount > 0) {

                Transform trans = zombiesPointList[i].GetChild(0);

                if (trans != null) {

                    BoyZombie zombie = trans.gameObject.GetComponent<BoyZombie>();
                }
            }
        }
    }

    /// <summary>
    /// 增加生命值
    /// </summary>
    /// <param name="hp"></param>
    public void AddHP(int hp)
    {
        // Healing is ignored after failure and capped at MaxHP. Smoke stops only above half HP.
        // Fire stops above 1 HP when MaxHP is 4 or less, and above 2 HP otherwise. With MaxHP 6,
        // healing 2 HP by 1 gives 3, exactly half, so the smoke stays but the fire stops.
        if (m_IsAlive == false) {
            return;
        }

        if(m_CurrentHP + hp >= MaxHP)
        {
            m_CurrentHP = MaxHP;
        }
        else
        {
            m_CurrentHP += hp;
        }

        // 大于一半血量关闭烟雾效果
        if (((float)m_CurrentHP / MaxHP) > 0.5f) {
            SmokeEffect.active = false;
        }
        
        // 当血量回升到一定数量时,关闭火焰效果
        if (MaxHP <= 4)
        {
            if ((m_CurrentHP > 1) 
                && (FireEffect.active))  
            { FireEffect.active = false; }  
        }
        else if (m_CurrentHP > 2) 
        {
            if (FireEffect.active) 
                { FireEffect.active = false; }  
        }
    }

    /// <summary>
    /// 是否连续加速
    /// </summary>
    public bool IsBoost
    {
        set
        {
            // Turning boost on is refused when there is no nitrogen. Turning it off is ignored
            // when it is already off, so ReduceNitrogen runs only when boost actually ends. An
            // accepted true calls StartUpNitrogen even if boost was already on.
            if (value == true)
            {
                if (CurrentNitrogenValue <= 0)
                { return; }
            }
            else
            {
                if (m_IsBoost == false)
                { return; }
            }

            m_IsBoost = value;

            if(NitrogenManager!=null)
            {
                if (m_IsBoost == true)
                {
                    NitrogenManager.StartUpNitrogen();
                }
                else
                {
                    NitrogenManager.ReduceNitrogen();
                }
            }
        }
        get
        {
            return m_IsBoost;
        }
    }

    /// <summary>
    /// 当前赛车是否在加速中
    /// </summary>
    public bool IsAccelerate
    {
        set
        {
            m_IsAccelerate = value;
        }
        get
        {
            return m_IsAccelerate;
        }
    }

    /// <summary>
    /// 获得运动方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCarMoveDirection()
    {
        // Direction of travel on the current road, set by RoadEnter and replaced at each turn.
        return m_MoveDirection;
    }

    /// <summary>
    /// 是否还活着
    /// </summary>
    /// <returns></returns>
    public bool IsAlive()
    {
        return m_IsAlive;
    }
}
