using UnityEngine;

public class script_electricBoltConnector : MonoBehaviour
{
    //Set by script_bullet when the shock jumps to the next enemy
    [HideInInspector] public float timeAlive;
    [HideInInspector] public float timeAliveMax;

    Renderer boltRenderer;

    void Awake()
    {
        boltRenderer = GetComponentInChildren<Renderer>();
    }

    //The bolt is stretched along its x axis (its scale is the distance), so point that axis at the destination
    public void SetRotation(Vector3 destination)
    {
        Vector3 direction = destination - transform.position;
        direction.y = 0f;
        transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(0f, -90f, 0f);
    }

    void Update()
    {
        timeAlive -= Time.deltaTime * 2;

        Color fadedColor = boltRenderer.material.color;
        fadedColor.a = timeAlive / timeAliveMax;
        boltRenderer.material.color = fadedColor;

        if (timeAlive <= 0)
        {
            Destroy(gameObject);
        }
    }
}
