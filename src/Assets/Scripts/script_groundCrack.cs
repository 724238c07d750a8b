/*
 * Places a ground decal where it spawns. Start drops it just above y = 0, lays it flat with a
 * random spin about the vertical, and gives it a random uniform size between minScale and
 * maxScale. If selfDestruct is set, it removes itself after timeBeforeDestroy seconds.
 */
using UnityEngine;

public class script_groundCrack : MonoBehaviour
{
    public float minScale;
    public float maxScale;

    public bool selfDestruct;
    public float timeBeforeDestroy;

    // Start is called before the first frame update
    void Start()
    {

        //Y Position
        Vector3 ground = transform.position;
        ground.y = .001f;
        transform.position = ground;

        //Z Rotation
        Quaternion rot = Quaternion.Euler(90f, Random.Range(0f, 360f), 0f);
        transform.rotation = rot;

        //Scale
        float scale = Random.Range(minScale, maxScale);
        Vector3 scaleVector = new Vector3(scale, scale, 1f);
        transform.localScale = scaleVector;

        if (selfDestruct)
        {
            Invoke("destroySelf", timeBeforeDestroy);
        }
    }

    void destroySelf()
    {
        Destroy(gameObject);
    }

   
}
