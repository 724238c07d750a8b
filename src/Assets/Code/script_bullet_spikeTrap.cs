/*
 * Floor trap that runs a two-state machine by invoking the method named in state every frame.
 * While waiting it counts down its recharge, and an enemy standing on it after recharge opens the
 * spikes. Open spikes damage each enemy once and stay up for half a second. The trap then
 * recharges for two seconds or, after its fourth opening, destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class script_bullet_spikeTrap : MonoBehaviour
{
	private int maxUses = 4;
	private float rechargeTimeMax = 2f;
	private float rechargeTime;
	private float timeOpenMax = 0.5f;
	private float timeOpen;
	private string state = "state_waitingToUse";
	private int uses;
	private bool triggered;
	private bool readyToDestroy;

	[SerializeField] private GameObject spikeObject;
	[SerializeField] private float damage;

	List<int> enemiesHitID = new List<int>();

    void Awake() {
    	// Lays the trap flat, just above the floor.
    	Vector3 pos = transform.position;
    	pos.y = 0.002f;
    	transform.position = pos;
    	Vector3 rot = transform.rotation.eulerAngles;
    	rot.x = 90;
    	transform.rotation = Quaternion.Euler(rot);
    }

    void Start()
    {
    	timeOpen = timeOpenMax;
    	spikeObject.SetActive(false);
    }

    void Update()
    {
       	Invoke(state, 0);
    }

    void state_waitingToUse() {
    	if(rechargeTime > 0) {
    		rechargeTime -= Time.deltaTime;
    		triggered = false;
    	}
    	else {
    		if(triggered) {
    			timeOpen = timeOpenMax;
    			state = "state_open";
    			spikeObject.SetActive(true);
    			uses++;
    			if(uses >= maxUses) {
    				readyToDestroy = true;
    			}
    		}
    	}
    }

    void state_open() {
    	if(timeOpen > 0) {
    		timeOpen -= Time.deltaTime;
    	}
    	else {
    		if(readyToDestroy) {
    			Destroy(gameObject);
    		}
    		else {
				rechargeTime = rechargeTimeMax;
	    		state = "state_waitingToUse";
	    		spikeObject.SetActive(false);
	    		// Clearing the list lets the same enemies be hit again on the next opening.
	    		enemiesHitID.Clear();
    		}
    	}
    }

    void OnTriggerStay(Collider other) {
    	if(other.CompareTag("Enemy") && state == "state_waitingToUse" && rechargeTime <= 0) {
    		triggered = true;
    	}
    	if(other.CompareTag("Enemy") && state == "state_open") {
    		int id = other.GetInstanceID();
    		for(int i = 0; i < enemiesHitID.Count; i++) {
    			if(enemiesHitID[i] == id) {
    				return;
    			}
    		}

    		enemiesHitID.Add(id);
    		other.GetComponent<script_enemy>().hitByBullet(damage);
    	}
    }
}
