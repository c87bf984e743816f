using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CameraShake : MonoBehaviour
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity;

    private void Update()
    {
        if (shake_intensity > 0)
        {
            // Offsets are applied to the current pose each frame, so they add up during a shake.
            transform.position = transform.position + Random.insideUnitSphere*shake_intensity;
            transform.rotation = new Quaternion(
                transform.rotation.x + Random.Range(-shake_intensity, shake_intensity)*.1f,
                transform.rotation.y + Random.Range(-shake_intensity, shake_intensity)*.1f,
                transform.rotation.z + Random.Range(-shake_intensity, shake_intensity)*.1f,
                transform.rotation.w + Random.Range(-shake_intensity, shake_intensity)*.1f);
            shake_intensity -= shake_decay;
        }
    }

    public void Shake()
    {
        // Decaying 0.002 per frame from 0.1, a shake lasts about 50 frames.
        shake_intensity = 0.1f;
        shake_decay = 0.002f;
    }
}
