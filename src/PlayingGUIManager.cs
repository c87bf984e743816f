/*
 * Mirrors the player's CarManager on the race HUD. Awake caches the CarManager, and each Update
 * rewrites needle rotations, sliders and labels from its HP, nitrogen, bullet and distance values.
 * Start wires the Boost button to toggle boost, and the StartAnimation coroutine plays the intro
 * before acceleration begins. Every 20 zombie hits, counted in the shared
 * GameManager.ZombieHitCount, trigger a 2 HP reward.
 */
using System.Collections;
using UnityEngine;

public class PlayingGUIManager : MonoBehaviour
{
    public NGUIButtonAction Boost;
    public UILabel BulletLabel;
    public UILabel DistanceLabel;
    public Transform Nitrogen;
    public Transform Oil;
    private CarManager m_CarManager;
    private float MaxOilValue;
    private Quaternion OilRos;
    private Quaternion NitrogenRos;

    public float[] BloodSliderValue;

    public UISlider BloodSlider;

    public float[] BloodArrowValue;

    public float[] NitrogenSliderValue;

    public UISlider NitrogenSlider;

    private Quaternion BloodArrowQuaternion;

    public GameObject SpeedingAni;

    public GameObject DamageAni;

    public GameObject Star;

    public UISlider ZombieHitSlider;

    public GameObject ReachZombieHitAni;

    public GameObject StartAniObj;
    //PAUSE button collider, disable it to avoid damge when play start animation
    public BoxCollider PauseButton;

    // Use this for initialization
    private void Awake()
    {
        // GameManager.Instance.Player must already exist here; most later methods use this cached
        // CarManager.
        m_CarManager = GameManager.Instance.Player.GetComponent<CarManager>();
        MaxOilValue = m_CarManager.MaxHP;
        // Skipped when the maximum is zero, so the ratio below is never divided by zero.
        if (m_CarManager.MaxNitrogenValue != 0)
        {
            // Maps the 0..1 nitrogen ratio onto 0.5..0.9; a half-full tank gives 0.5 + 0.5*0.4 =
            // 0.7.
            NitrogenSlider.sliderValue = 0.5f + m_CarManager.CurrentNitrogenValue/m_CarManager.MaxNitrogenValue*0.4f;
        }
        // m_CurrentHP is an index, so BloodSliderValue and BloodArrowValue need an entry for every
        // HP value the car can reach.
        BloodSlider.sliderValue = BloodSliderValue[m_CarManager.m_CurrentHP];
        BloodArrowQuaternion.eulerAngles = new Vector3(0f, 0f, BloodArrowValue[m_CarManager.m_CurrentHP]);
        Oil.localRotation = BloodArrowQuaternion;

        ShowSpeedEffect(false);

        StartAniObj.SetActive(false);

        DamageAni.GetComponent<UISprite>().enabled = false;
    }

    // Use this for initialization
    private void Start()
    {
        Boost.OnActived = delegate
        {
            // Boost toggles only while the car is accelerating and alive, so taps during the intro
            // do nothing.
            if (GameManager.Instance.Player.GetComponent<CarManager>().IsAccelerate && m_CarManager.IsAlive())
            {
                m_CarManager.IsBoost = !m_CarManager.IsBoost;
                if (m_CarManager.MaxNitrogenValue > 0)
                {
                    GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_Boost, false, 0);
                    GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_Nitrogen, true, 6);
                }
            }
        };
    }

    // Update is called once per frame
    private void Update()
    {
        // While MaxHP still equals its Awake value, the ratio is 1 and the angle is 21 - 173 =
        // -152 degrees.
        OilRos.eulerAngles = new Vector3(0f, 0f, 21 - 173*(m_CarManager.MaxHP/MaxOilValue));
        if (m_CarManager.MaxNitrogenValue != 0)
        {
            // The needle sweeps from 5 degrees when empty to 5 - 165 = -160 degrees when full.
            NitrogenRos.eulerAngles = new Vector3(0f, 0f,
                5 - 165*(m_CarManager.CurrentNitrogenValue/m_CarManager.MaxNitrogenValue));

            NitrogenSlider.sliderValue = 0.5f + m_CarManager.CurrentNitrogenValue/m_CarManager.MaxNitrogenValue*0.4f;

            if (m_CarManager.CurrentNitrogenValue >= m_CarManager.MaxNitrogenValue)
            {
                if (!NitrogenSlider.animation.isPlaying)
                {
                    NitrogenSlider.animation.Play();
                }
            }
            else if (NitrogenSlider.animation.isPlaying)
            {
                NitrogenSlider.animation.Stop();
                // Samples frame 0 of N2OAnimation at full weight so the slider snaps back to its
                // resting pose, then disables the state so it stops driving the slider.
                Animation nitrogenAnimation = NitrogenSlider.animation;
                nitrogenAnimation["N2OAnimation"].enabled = true;
                nitrogenAnimation["N2OAnimation"].weight = 1f;
                nitrogenAnimation["N2OAnimation"].normalizedTime = 0f;
                nitrogenAnimation.Sample();
                nitrogenAnimation["N2OAnimation"].enabled = false;
            }
        }
        Oil.localRotation = OilRos;
        Nitrogen.localRotation = NitrogenRos;
        BulletLabel.text = m_CarManager.BulletCount.ToString();
        DistanceLabel.text = Mathf.FloorToInt(m_CarManager.TotalDistance) + "M";
        BloodSlider.sliderValue = BloodSliderValue[m_CarManager.m_CurrentHP];

        BloodArrowQuaternion.eulerAngles = new Vector3(0f, 0f, BloodArrowValue[m_CarManager.m_CurrentHP]);

        Oil.localRotation = BloodArrowQuaternion;
    }

    public IEnumerator StartAnimation()
    {
        PauseButton.enabled = false;
        StartAniObj.SetActive(true);

        StartAniObj.animation.Play();
        yield return new WaitForSeconds(StartAniObj.animation.clip.length);

        StartAniObj.SetActive(false);

        // The car starts accelerating only once the intro ends, which also unlocks the Boost
        // handler.
        GameManager.Instance.Player.GetComponent<CarManager>().IsAccelerate = true;

        if (m_CarManager.MaxNitrogenValue > 0)
        {
            GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_Boost, true, 0);
        }
        PauseButton.enabled = true;
    }

    public void ShowDamageEffect()
    {
        DamageAni.animation.Play();
    }

    public void ShowSpeedEffect(bool isShow)
    {
        SpeedingAni.SetActive(isShow);
    }

    public void ShowHitZombieEffect()
    {
        var star = Instantiate(Star) as GameObject;
        star.transform.parent = transform;
        star.transform.localScale = new Vector3(28, 28, 1);
        star.animation.Play();

        GameManager.ZombieHitCount++;

        // On the 20th hit the counter resets before the slider update, so the bar shows 0 rather
        // than full.
        if (GameManager.ZombieHitCount >= 20)
        {
            GameManager.ZombieHitCount = 0;
            StartCoroutine(ReachZombieHitEffect());
        }

        // The slider fill is hits over 20; for example, 5 hits give 0.25.
        ZombieHitSlider.sliderValue = GameManager.ZombieHitCount/20.0f;
    }

    private IEnumerator ReachZombieHitEffect()
    {
        var ani = Instantiate(ReachZombieHitAni) as GameObject;
        ani.transform.parent = transform;
        ani.transform.localScale = Vector3.one;
        ani.transform.localPosition = Vector3.zero;
        ani.animation.Play();

        // The 2 HP is granted only after the Stars Animation clip has played, and then the
        // instance is destroyed.
        yield return new WaitForSeconds(ani.animation["Stars Animation"].length);

        m_CarManager.AddHP(2);

        Destroy(ani);
    }

    private void OnEnable()
    {
        // The counter is static, so the slider is rebuilt from it whenever this HUD is enabled.
        ZombieHitSlider.sliderValue = GameManager.ZombieHitCount/20.0f;
    }
}
