using UnityEngine;

public class script_explosionDamageEnemy : MonoBehaviour
{
    public float damage;
    public int idOfPlayerWhoShotMe;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    float frameCount = .2f;

    // Update is called once per frame
    void Update()
    {
        if(frameCount > 0f)
        {
            frameCount -= Time.deltaTime;
            return;
        }

        Destroy(gameObject);
    }
}
