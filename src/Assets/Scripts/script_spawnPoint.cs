/*
 * Spawns one copy of the inspector-assigned enemy prefab at this object's position, raised to a
 * fixed height of 0.25, assigns it the given enemy type, and logs where it landed.
 */
using UnityEngine;

public class script_spawnPoint : MonoBehaviour {
    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    public GameObject enemyObject;

    public void spawnEnemy(EnemyType enemyType) {
        Vector3 position = this.transform.position;
        position.y = 0.25f;

        GameObject tempObject = Instantiate(enemyObject, position, transform.rotation);
        tempObject.GetComponent<script_enemy>().enemyType = enemyType;

        UnityEngine.Debug.Log(tempObject.transform.position);
    }
}
