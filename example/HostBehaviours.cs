// Scene components the host adds for what Unity itself would do: NGUI's UI camera turning a tap into
// messages, and the keyframes of the turn clips (the stand-in's clips move nothing).
using System;
using UnityEngine;

/// <summary>
/// Stands in for NGUI's UICamera on the GUI camera: a tap the host queued is delivered during this
/// frame's Update, as NGUI does, so what it destroys goes at the end of the frame.
/// </summary>
public class TapInput : MonoBehaviour
{
    void Update()
    {
        Host.DeliverTap();
    }
}

/// <summary>
/// Stands in for the turn clips' keyframes: while the left or right clip plays on this object's
/// Animation, its first child swings through a quarter circle (radius Radius) that turns it 90
/// degrees that way, about a pivot Behind units ahead (the car, for the camera's rig). The end pose
/// is held until the carried object is detached, then the child returns to rest.
/// </summary>
public class TurnCurve : MonoBehaviour
{
    public string LeftClip;
    public string RightClip;
    public float Radius = 6f;
    public float Behind;
    private string m_Playing;

    void LateUpdate()
    {
        Transform child = transform.GetChild(0);
        Animation anim = animation;
        string now = anim.IsPlaying(LeftClip) ? LeftClip : anim.IsPlaying(RightClip) ? RightClip : null;
        if (now != null)
        {
            Pose(child, now == RightClip ? 1f : -1f, anim[now].normalizedTime);
            m_Playing = now;
        }
        else if (m_Playing != null)
        {
            Pose(child, m_Playing == RightClip ? 1f : -1f, 1f);
            m_Playing = null;
        }
        else if (child.childCount == 0)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
        }
    }

    void Pose(Transform child, float side, float t)
    {
        double angle = Math.Min(1f, Math.Max(0f, t)) * Math.PI / 2 * side;
        Vector3 pivot = new Vector3(side * Radius, 0f, Behind);
        // The child turns about the pivot: position = pivot - R(angle) * pivot.
        float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
        Vector3 turned = new Vector3(pivot.x * c + pivot.z * s, 0f, -pivot.x * s + pivot.z * c);
        child.localPosition = pivot - turned;
        child.localRotation = Quaternion.Euler(0f, (float)(angle * 180 / Math.PI), 0f);
    }
}
