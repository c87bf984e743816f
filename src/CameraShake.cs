using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CameraShake : MonoBehaviour
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    private Vector3 shakeOffset;
    private float shake_decay;
    private float shake_intensity;

    private void Update()
    {
        if (shake_intensity > 0)
        {
            // Last frame's offset is taken off first, so offsets do not add up and the camera
            // may still be moved meanwhile; the rotation shakes about the pose that Shake found.
            originPosition = transform.position - shakeOffset;
            shakeOffset = Random.insideUnitSphere*shake_intensity;
            transform.position = originPosition + shakeOffset;
            transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity)*.1f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity)*.1f,
                originRotation.z + Random.Range(-shake_intensity, shake_intensity)*.1f,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity)*.1f);
            shake_intensity -= shake_decay;
        }
    }

    public void Shake()
    {
        // Decaying 0.002 per frame from 0.1, a shake lasts about 50 frames.
        originRotation = transform.rotation;
        shake_intensity = 0.1f;
        shake_decay = 0.002f;
    }
}
