/*
 * Cycles through the scene cameras when Backslash is pressed, wrapping to the first after the last
 * and enabling only the chosen one.
 */
using UnityEngine;


public class script_switchBetweenCameras : MonoBehaviour
{
    [SerializeField] Camera[] cameras;
    /// <summary>
    /// Starts at 0, so the first press switches to camera 1.
    /// </summary>
    int selectedCamera;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            selectedCamera++;

            if(selectedCamera >= cameras.Length)
            {
                selectedCamera = 0;
            }


            for(int i = 0; i < cameras.Length; i++)
            {
                if(i != selectedCamera)
                {
                    cameras[i].enabled = false;
                }
                
                else
                {
                    cameras[i].enabled = true;
                }
            }
        }
    }
}
