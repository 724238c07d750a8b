/*
 * Resets local rotation to zero every frame, holding this object at its parent's orientation.
 */
using UnityEngine;

public class script_lockRotation : MonoBehaviour
{
    public GameObject spriteRenderer;
    private void Update()
    {
        gameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
    }
}
