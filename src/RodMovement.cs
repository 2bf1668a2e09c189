using UnityEngine;

public class RodMovement : MonoBehaviour
{
    //How fast the jig sinks
    public float MetersPerSecond = 1f;
}
