using UnityEngine;

public class script_launchCamera : MonoBehaviour
{

    [SerializeField] float cameraShake;
    [SerializeField] Transform parentPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Every frame the object jumps to the parent position plus a fresh random offset of up to
        // cameraShake per axis. Zero means no shake.
        Vector3 offset = new Vector3(0, 0, 0);
        offset.x = Random.Range(-cameraShake, cameraShake);
        offset.y = Random.Range(-cameraShake, cameraShake);
        offset.z = Random.Range(-cameraShake, cameraShake);

        Vector3 offsetFromTransform = parentPosition.position + offset;

        gameObject.transform.position = offsetFromTransform;
    }
}
