/*
 * Writes this GameObject's instance ID to the Unity console on Start.
 */
using UnityEngine;


public class script_throwawayCode : MonoBehaviour
{
    void Start()
    {
        Debug.Log(gameObject.GetInstanceID());
    }
}
