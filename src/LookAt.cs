using UnityEngine;

/// <summary>
/// Turns this object to face the target every frame while enabled; the soldiers face the bus.
/// </summary>
public class LookAt : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        transform.LookAt(target);
    }
}
