/*
 * In the editor, draws a sphere of the given radius at every descendant transform, skipping the
 * object's own transform.
 */
using System;
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
    public float radius = 0.3f;

    private void OnDrawGizmos()
    {
        Transform[] points = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform pos in points)
        {
            if (!pos.gameObject.Equals(gameObject))
            {
                Gizmos.DrawSphere(pos.position, radius);
            }
        }
    }
}
