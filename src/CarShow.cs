using UnityEngine;

public class CarShow : MonoBehaviour
{
    /// <summary>
    /// The car props.
    /// </summary>
    public CarPropParent[] CarProps;

    /// <summary>
    /// Colliders used to turn the displayed car.
    /// </summary>
    public BoxCollider[] CarRotateColliders;
    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {
    }
}
