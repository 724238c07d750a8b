/*
 * Explodes on enemy contact, passing its damage to the spawned explosion.
 */
using UnityEngine;

public class script_mine : MonoBehaviour
{
    public float damage;
    [SerializeField] GameObject explosionObject;
    bool exploded;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy") && !exploded)
        {
            Explode();
        }
    }

    public void Explode()
    {
        // Destroy only takes effect at frame end, so the flag stops further triggers that frame
        // from exploding it twice.
        exploded = true;
        GameObject ex = Instantiate(explosionObject, transform.position, transform.rotation);
        ex.GetComponent<script_explosion>().damage = damage;
        Destroy(gameObject);
    }
}
