/*
 * Lifts itself to startY on spawn, waits out waitToGoTime, then drops straight down at
 * rocketSpeed. At y 0 or below it spawns explosionObject with its damage and destroys the object
 * assigned to self. The spawner sets waitToGoTime after Awake but before the first Update.
 */
using UnityEngine;

public class script_bullet_rocket : MonoBehaviour
{
    public GameObject self;
	public float damage;
	public float startY;
	public float rocketSpeed;
	public GameObject explosionObject;
	public float waitToGoTime;

    void Awake() {
    	Vector3 setPosition = transform.position;
    	setPosition.y = startY;
    	transform.position = setPosition;
    }
    
    void Update()
    {
        if (waitToGoTime <= 0) {

        	if(transform.position.y > 0) {
	        	Vector3 newPosition = new Vector3(0, -rocketSpeed*Time.deltaTime, 0);
	        	transform.position += newPosition;
        	}
        	else {
        		GameObject newExplosion = Instantiate(explosionObject, transform.position, transform.rotation);
	        	script_explosion script = newExplosion.GetComponent<script_explosion>();
	        	script.damage = damage;
	        	Destroy(self);
        	}
        }
        else {
        	waitToGoTime -= Time.deltaTime;
        }
    }
}
