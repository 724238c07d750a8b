using UnityEngine;

public class script_deathObject : MonoBehaviour
{
    //Set by script_enemy right after the remains are spawned
    public float force;
    public Vector3 explosionPosition;
    public float explosionRadius;
    public bool exploded;

    Vector3 velocity;
    float groundY;

    void Start()
    {
        groundY = transform.position.y;

        //Push the remains away from the shot, weaker the further they are from it
        Vector3 away = transform.position - explosionPosition;
        float falloff = explosionRadius > 0f ? Mathf.Clamp01(1f - away.magnitude / explosionRadius) : 0f;
        away.y = 0f;
        velocity = away.normalized * force * falloff * 0.02f;

        //Explosions also throw them up in the air
        if (exploded)
        {
            velocity.y = force * falloff * 0.02f;
        }
    }

    void Update()
    {
        velocity.y -= 9.81f * Time.deltaTime;
        transform.position += velocity * Time.deltaTime;

        //On the ground the remains slide to a stop
        if (transform.position.y <= groundY)
        {
            Vector3 landed = transform.position;
            landed.y = groundY;
            transform.position = landed;
            velocity.y = 0f;
            velocity -= velocity * 3f * Time.deltaTime;
        }
    }
}
