using UnityEngine;

/// <summary>
/// Turns a sideways swipe on the screen into a FingerLeft or FingerRight call. CarManager sets
/// both handlers when the car is created.
/// </summary>
public class FingerEvent : MonoBehaviour
{
    public delegate void FingerHandle();

    public FingerHandle FingerLeft;
    public FingerHandle FingerRight;
    // Shortest sideways move, in pixels, that counts as a swipe.
    public float MinSwipeDistance = 50f;

    private bool m_IsPressed = false;
    private Vector3 m_PressPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_IsPressed = true;
            m_PressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && m_IsPressed)
        {
            m_IsPressed = false;
            float dx = Input.mousePosition.x - m_PressPosition.x;
            float dy = Input.mousePosition.y - m_PressPosition.y;
            // Only a move that is mostly sideways and long enough is a swipe.
            if (Mathf.Abs(dx) > Mathf.Abs(dy) && Mathf.Abs(dx) >= MinSwipeDistance)
            {
                if (dx < 0)
                {
                    if (FingerLeft != null)
                    {
                        FingerLeft();
                    }
                }
                else if (FingerRight != null)
                {
                    FingerRight();
                }
            }
        }
    }
}
