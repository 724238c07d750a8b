/*
 * On creation, asks the scene's script_spawnAI for a random number of each enemy type, unless more
 * than maxEnemyCount objects are already tagged Enemy. Start then destroys the item, so it acts
 * only once.
 */
using UnityEngine;

public class script_bossItem_enemySpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject[] enemyTypes;
    [SerializeField]
    private int[] minCount;
    [SerializeField]
    private int[] maxCount;
    [SerializeField]
    private int maxEnemyCount;
    
    private void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("Enemy").Length > maxEnemyCount)
        {
            return;
        }
        for (int i = 0; i < enemyTypes.Length; i++)
        {
            // The integer Random.Range leaves out its upper bound, so the +1 makes maxCount
            // inclusive: min 2 and max 4 give 2, 3 or 4.
            int enemySpawnCount = Random.Range(minCount[i], maxCount[i] + 1);
            FindObjectOfType<script_spawnAI>().externalSpawnEnemy(enemyTypes[i], enemySpawnCount);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject);
    }
}
