/*
 * Holds references to three UILabel fields; its Start method is empty.
 */
using UnityEngine;

public class PassLevel : MonoBehaviour
{
    public UILabel Label_Distance;
    public UILabel Label_ZombieHit;
    public UILabel Label_Total;

    // Use this for initialization
    private void Start()
    {
    }
}
