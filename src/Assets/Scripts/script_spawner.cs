/*
 * Keyboard-driven spawner: pressing 0 creates a pair of enemies at this object's position, one of
 * each assigned type, and pressing 9 creates ten pairs in the same frame.
 */
using UnityEngine;

public class script_spawner : MonoBehaviour {
    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    public GameObject enemy;
    public EnemyType type;
    public EnemyType type2;

    void SpawnEnemy() {
        Vector3 position = this.transform.position;
        // The height is forced to 0.25 whatever the spawner's own y is, so both enemies share the
        // same spawn point.
        position.y = 0.25f;
        GameObject tempObject = Instantiate(enemy, position, transform.rotation);
        tempObject.GetComponent<script_enemy>().enemyType = type;

        GameObject tempObject2 = Instantiate(enemy, position, transform.rotation);
        tempObject2.GetComponent<script_enemy>().enemyType = type2;

        UnityEngine.Debug.Log(tempObject2.transform.position);
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Alpha0)) {
            SpawnEnemy();
        }

        if (Input.GetKeyDown(KeyCode.Alpha9)) {
            // Ten calls produce twenty enemies, since each SpawnEnemy call instantiates two.
            for (int i = 0; i < 10; i++) {
                SpawnEnemy();
            }
        }
    }
}
