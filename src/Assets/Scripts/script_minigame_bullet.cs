/*
 * Moves a minigame bullet straight ahead and removes it when its time runs out or it reaches a
 * wall or another player, who takes its damage and knockback. Each frame it casts a ray ahead at
 * height 0.25 and counts a hit only within the distance it will move that frame.
 */
using UnityEngine;

public class script_minigame_bullet : MonoBehaviour
{
    //Set by script_playerController_minigame when shooting
    [HideInInspector] public WeaponType weaponType;
    [HideInInspector] public BulletType bulletType;
    [HideInInspector] public float timeAlive;
    [HideInInspector] public float bulletSpeed;
    [HideInInspector] public float knockbackAmount;
    [HideInInspector] public Vector3 knockbackDirection;
    [HideInInspector] public Vector3 positionOfPlayerWhoShotMe;
    [HideInInspector] public int idOfPlayerWhoShotMe;
    [HideInInspector] public float damage;

    void Update()
    {
        timeAlive -= Time.deltaTime;
        if (timeAlive <= 0)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 myPosition = transform.position;
        myPosition.y = 0.25f;

        RaycastHit hit;
        // With bulletSpeed 30 at 60 frames a second the reach is 0.5 units, so a hit farther away
        // waits for a later frame.
        if (Physics.Raycast(new Ray(myPosition, transform.TransformDirection(Vector3.forward)), out hit) && hit.distance <= bulletSpeed * Time.deltaTime)
        {
            //Hits every player but the one who shot it
            if (hit.collider.tag == "Player Rigidbody")
            {
                script_playerController_minigame playerHit = hit.collider.transform.parent.GetComponent<script_playerController_minigame>();
                // A hit on the shooter's own collider is ignored, and the bullet keeps moving.
                if (playerHit.playerID != idOfPlayerWhoShotMe)
                {
                    playerHit.health -= damage;
                    playerHit.knockback += knockbackAmount;
                    playerHit.knockbackDirection = knockbackDirection;
                    playerHit.hitTime = 0.1f;
                    Destroy(gameObject);
                }
            }
            else if (hit.collider.tag == "Wall")
            {
                Destroy(gameObject);
            }
        }

        // This still runs after Destroy, which takes effect only after the frame's updates.
        transform.Translate(Vector3.forward * Time.deltaTime * bulletSpeed);
    }
}
