using UnityEngine;

public class StarFly : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Destroys the whole star object, not just this component.
    /// </summary>
    private void TimeUpDestroy()
    {
        Destroy(gameObject);
    }
}
