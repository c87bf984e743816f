/*
 * On Start, points every listed UIAnchor at the Camera found three parents up from this object.
 */
using UnityEngine;

public class SetAnchorUICamera : MonoBehaviour
{
    public UIAnchor[] Anchors;

    private void Start()
    {
        Camera camera = transform.parent.parent.parent.GetComponent<Camera>();
        foreach (UIAnchor anchor in Anchors)
        {
            anchor.uiCamera = camera;
        }
    }
}
