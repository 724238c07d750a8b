/*
 * Turns an obstacle on or off each time the space bar is pressed.
 */
using UnityEngine;

public class script_shootingRange_blockbar : MonoBehaviour
{
    [SerializeField]
    private GameObject obstacleObject;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            obstacleObject.SetActive(!obstacleObject.activeInHierarchy);
        }
    }
}
