using UnityEngine;

public class CarPropParent : MonoBehaviour
{
    /// <summary>
    /// The defend parent.
    /// </summary>
    public Transform DefendParent;

    /// <summary>
    /// The gun parent.
    /// </summary>
    public Transform GunParent;

    public Transform TunjinParent;

    /// <summary>
    /// Wheel renderers of one car, kept with its mount points.
    /// </summary>
    public Renderer[] WheelRenders;

	// Use this for initialization
	void Start ()
    {
	
	}
}
