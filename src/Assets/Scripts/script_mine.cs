using UnityEngine;

public class script_mine : MonoBehaviour
{
    public float damage;
    [SerializeField] GameObject explosionObject;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Explode();
        }
    }

    public void Explode()
    {
        GameObject ex = Instantiate(explosionObject, transform.position, transform.rotation);
        ex.GetComponent<script_explosion>().damage = damage;
        Destroy(gameObject);
    }
}
