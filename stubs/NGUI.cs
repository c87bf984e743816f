// Replaces Tasharen's NGUI widgets: a small replacement written from the game's calls (labels, sprites, sliders, checkboxes, anchors, button messages).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UITexture : MonoBehaviour
{
    public Material material;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue = 1f;
}

public class UICheckbox : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName;
    [SerializeField] bool mChecked;

    // A change sends functionName with the new state to eventReceiver.
    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked == value) return;
            mChecked = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, value);
        }
    }

    void OnClick()
    {
        isChecked = !isChecked;
    }
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // Sends functionName to target, or to this object when target is not set.
    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName);
    }
}
