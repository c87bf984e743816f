using UnityEngine;

/// <summary>
/// Keeps the game camera behind and above the player's car. CarManager feeds it the road's heading
/// (rotateYValue) and centre line (positionValue), and sets isTurn while a turn animation moves the
/// camera instead.
/// </summary>
public class CemaraFollow : MonoBehaviour
{
    public Transform target;
    // While true the turn animation owns the camera and this script leaves it alone.
    public bool isTurn;
    // True when the road runs along z, so the camera's x is held at positionValue; false holds z.
    public bool isPositionX;
    public float positionValue;
    public float rotateYValue;
    // Distance behind and height above the car; GameManager.GameInit places the camera at 3.035.
    public float distance = 6f;
    public float height = 3.035f;
    // Easing rates: each frame closes deltaTime x rate of the gap to the wanted pose.
    public float positionDamping = 8f;
    public float rotationDamping = 5f;

    void LateUpdate()
    {
        if (target == null || isTurn)
        {
            return;
        }
        Quaternion wantedRotation = Quaternion.Euler(0f, rotateYValue, 0f);
        Vector3 wantedPosition = target.position - wantedRotation * Vector3.forward * distance + Vector3.up * height;
        if (isPositionX)
        {
            wantedPosition.x = positionValue;
        }
        else
        {
            wantedPosition.z = positionValue;
        }

        // Easing toward the wanted pose lets a shake, a new heading or centre line fade out.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * positionDamping);

        Vector3 angles = transform.eulerAngles;
        float t = Time.deltaTime * rotationDamping;
        transform.rotation = Quaternion.Euler(
            Mathf.LerpAngle(angles.x, 0f, t),
            Mathf.LerpAngle(angles.y, rotateYValue, t),
            Mathf.LerpAngle(angles.z, 0f, t));
    }
}
