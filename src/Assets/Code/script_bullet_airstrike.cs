/*
 * Scatters rocketCount rockets in a square of plus or minus positionRange around this spot, each
 * starting after a random delay below rocketWaitTimeRange. Each rocket's own Awake has already
 * lifted it to its start height. The marker removes itself after timeAlive, independent of the
 * rockets.
 */
using UnityEngine;

public class script_bullet_airstrike : MonoBehaviour
{
	public GameObject rocketObject;
	public int rocketCount;
	public float positionRange;
	public float rocketWaitTimeRange;
    public float timeAlive;

    void Start() {
        for(int i = 0; i < rocketCount; i++) {
            Vector3 hitPosition = transform.position;
            Vector3 newRocketPosition = new Vector3(Random.Range(-positionRange, positionRange), 0, Random.Range(-positionRange, positionRange));
            hitPosition += newRocketPosition;

            GameObject rocket = Instantiate(rocketObject, hitPosition, transform.rotation);
            script_bullet_rocket script = rocket.GetComponent<script_bullet_rocket>();
            script.waitToGoTime = Random.Range(0, rocketWaitTimeRange);
        }

        Invoke("destroySelf", timeAlive);
    }

    void destroySelf() {
        Destroy(gameObject);
    }
}
