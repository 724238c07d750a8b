using UnityEngine;

public class script_explosionDamageEnemy : MonoBehaviour
{
    public float damage;
    public int idOfPlayerWhoShotMe;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The box lives about 0.2 seconds of frame time, then destroys itself.
    /// </summary>
    float timeBeforeDestroy = .2f;

    // Update is called once per frame
    void Update()
    {
        if(timeBeforeDestroy > 0f)
        {
            timeBeforeDestroy -= Time.deltaTime;
            return;
        }

        Destroy(gameObject);
    }
}
