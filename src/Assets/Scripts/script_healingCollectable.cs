/*
 * Pickup that heals the touching player, capped at full health, then removes itself.
 */
using UnityEngine;

public class script_healingCollectable : MonoBehaviour
{
    public float amountHealed;
    
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player Rigidbody"))
        {
            int playerID = other.gameObject.GetComponentInParent<script_playerController>().playerID;
            Globals globalScript = GameObject.Find("Globals").GetComponent<Globals>();
            globalScript.player_health[playerID] += amountHealed;
            // Example: 80 health plus 50 healed with a default of 100 gives 130, clamped back to
            // 100.
            if(globalScript.player_health[playerID] > globalScript.default_player_health)
                globalScript.player_health[playerID] = globalScript.default_player_health;

            Destroy(gameObject);
        }
    }
}
