/*
 * Leaves a trail of ramrods. It appears within one unit of a random player and heads toward a
 * random point in the arena at 10 to 20 units per second. Every 0.05 to 0.1 seconds it drops a
 * ramrod, and it picks a new target once, halfway through its 0.25 to 0.5 second life. It removes
 * itself on leaving x -19.5 to 9.5 and z -9.5 to 9.5, when its life ends, or within 0.1 of its
 * target.
 */
using UnityEngine;

public class script_ramrodSpawner : MonoBehaviour
{
    private Globals global;
    /// <summary>
    /// Element 0 latches the halfway retarget so it happens only once.
    /// </summary>
    private bool[] directionSwitch = new bool[4];
    public GameObject ramrodObject;
    float speed;

    float timeMax;
    float time;
    float timeAliveSoFar;
    float timeAlive;

    bool switchesDirection = false;
    Vector3 targetPosition;
    private void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    void Start()
    {
        speed = Random.Range(10f, 20f);
        timeAlive = Random.Range(0.25f, 0.5f);
        timeMax = Random.Range(0.05f, 0.1f);
        if(timeAlive > 2f && (Random.Range(0, 100) > 50))
        {
            switchesDirection = true;
        }
        // Needs at least one player. The player is picked from index 0 to playerCount - 1.
        Vector3 spawnPos = global.player[Random.Range(0, global.playerCount)].transform.position;
        spawnPos.x += Random.Range(-1f, 1f);
        spawnPos.z += Random.Range(-1f, 1f);
        transform.position = spawnPos;
        targetPosition = new Vector3(Random.Range(-19.5f, 9.5f), 0, Random.Range(-9.5f, 9.5f));
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < -19.5 || transform.position.x > 9.5 || transform.position.z > 9.5 || transform.position.z < -9.5)
        {
            Destroy(gameObject);
        }

        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
        // time starts at 0, so the first ramrod drops on the first Update.
        time -= Time.deltaTime;
        timeAliveSoFar += Time.deltaTime;

        if (!directionSwitch[0] && timeAliveSoFar > timeAlive/2f)
        {
            directionSwitch[0] = true;
            targetPosition = new Vector3(Random.Range(-19.5f, 9.5f), 0, Random.Range(-9.5f, 9.5f));
        }

        


        if (time <= 0)
        {
            // Each ramrod is spawned rotated -90 degrees about x.
            Quaternion spawnRot = Quaternion.Euler(new Vector3(-90, 0, 0));
            Instantiate(ramrodObject, gameObject.transform.position, spawnRot);
            time = timeMax;
        }
        if (timeAliveSoFar >= timeAlive || Vector3.Distance(transform.position, targetPosition) < 0.1f)
        {
            Destroy(gameObject);
        }
    }
}
