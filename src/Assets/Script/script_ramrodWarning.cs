/*
 * Marks where a ramrod will fall. The marker sits just above the ground and counts timer down. At
 * zero it spawns one ramrod over its own position and starts its closing animation, once only.
 */
using UnityEngine;

public class script_ramrodWarning : MonoBehaviour
{
    public GameObject ramrodObject;

    bool spawnedRamrod;
    public float timer;

    /// <summary>
    /// Places the marker at y 0.006, slightly above the ground plane.
    /// </summary>
    private void Awake()
    {
        Vector3 pos = transform.position;
        pos.y = 0.006f;
        transform.position = pos;
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            if (!spawnedRamrod)
            {
                SpawnRamrod();
                GetComponent<Animator>().SetBool("closeAnimation", true);
                spawnedRamrod = true;
            }
        }
    }

    void SpawnRamrod()
    {
        // The new ramrod's Start runs after this call returns, so the startingPosition set here is
        // the one it uses.
        GameObject spawnedObj = Instantiate(ramrodObject);
        spawnedObj.GetComponent<script_ramrod>().startingPosition = transform.position;
    }

    void SelfDestruct()
    {
        Destroy(gameObject);
    }
}
