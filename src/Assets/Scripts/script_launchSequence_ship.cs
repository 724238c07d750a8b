/*
 * Runs the ship's crash landing. Awake moves this object to the player spawn and clears the
 * players-showing flag in Globals. After a 1.5 s delay, Update drops the falling ship model at 30
 * units per second until its y reaches 0. HitGround then spawns the explosion, sets the flag
 * again, and places a grounded ship at y = 0. It stores that ship as reference_store, calls
 * SetStoreReferenceForAllPlayers, and removes this object ten seconds later.
 */
using UnityEngine;

public class script_launchSequence_ship : MonoBehaviour
{
    float delayTime = 1.5f;
    float fallSpeed = 30f;

    [SerializeField] GameObject fallingShipObject;
    [SerializeField] GameObject shipObject;
    [SerializeField] GameObject explosionObject;
    Globals global;

    bool explosionCreated = false;

    private void Awake()
    {
        gameObject.transform.position = GameObject.Find("Player Spawn").transform.position;
        global = GameObject.Find("Globals").GetComponent<Globals>();
        global.launchSequence_playersShowing = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Once the ship has landed, this flag stops the falling logic, so HitGround runs only
        // once.
        if (!explosionCreated)
        {
            RunningUpdate();
        }
    }

    void RunningUpdate()
    {
        delayTime -= Time.deltaTime;
        if (delayTime > 0f)
            return;

        if (fallingShipObject.transform.position.y > 0f)
        {
            Vector3 pos = fallingShipObject.transform.position;
            pos.y -= fallSpeed * Time.deltaTime;

            fallingShipObject.transform.position = pos;
        }
        else
        {
            HitGround();
        }
    }

    void HitGround()
    {
        explosionCreated = true;
        Instantiate(explosionObject, transform.position, transform.rotation);

        global.launchSequence_playersShowing = true;
        Invoke("DestroySelf", 10f);
        fallingShipObject.SetActive(false);

        Vector3 createShip = transform.position;
        createShip.y = 0f;

        global.reference_store = Instantiate(shipObject, createShip, Quaternion.Euler(Vector3.zero));
        global.SetStoreReferenceForAllPlayers();

    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
