/*
 * Shows the drop-off marker only while a bomb exists, checking global.bombExists every 0.1 seconds
 * after a 1 second delay. UpdateMaterial, called by a nearby exploding bomb, swaps in broken wall
 * materials, hides the marker for good, stops the polling and removes the blocking collision box.
 */
using UnityEngine;

public class script_bombDropoff : MonoBehaviour
{
    private Globals global;
    public GameObject dropOffMesh;
    public MeshRenderer[] wallToChange;
    public Material[] wallBrokenMaterial;
    public GameObject collisionBoxToDestroy;
    public bool exploded = false;

    private void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("UpdateMesh", 1.0f, 0.1f);
    }

    public void UpdateMaterial()
    {
        for (int i = 0; i < wallToChange.Length; i++)
        {
            // wallBrokenMaterial is read at the same index, so it must be at least as long as
            // wallToChange.
            wallToChange[i].material = wallBrokenMaterial[i];
            // These steps run inside the loop, so with an empty wallToChange the marker, the
            // polling and the collision box all stay.
            dropOffMesh.SetActive(false);
            CancelInvoke("UpdateMesh");
            Destroy(collisionBoxToDestroy);

        }
    }

    void UpdateMesh()
    {
        dropOffMesh.SetActive(global.bombExists);
    }

 
}
