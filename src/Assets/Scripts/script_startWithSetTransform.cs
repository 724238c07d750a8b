/*
 * On Awake, overwrites only those position and rotation components whose force flag is set with
 * the matching inspector value, and keeps every other component as it was.
 */
using UnityEngine;

public class script_startWithSetTransform : MonoBehaviour
{
    public bool force_pX = false;
    public bool force_pY = false;
    public bool force_pZ = false;

    public float pX = 0;
    public float pY = 0;
    public float pZ = 0;

    public bool force_rX = false;
    public bool force_rY = false;
    public bool force_rZ = false;

    public float rX = 0;
    public float rY = 0;
    public float rZ = 0;

    private void Awake() {
        Vector3 currentPosition = this.transform.position;
        if (force_pX == true) {
            currentPosition.x = pX;
        }
        if (force_pY == true) {
            currentPosition.y = pY;
        }
        if (force_pZ == true) {
            currentPosition.z = pZ;
        }

        // Rotation is edited as Euler angles in degrees. For example, force_rY with rY at 90 sets
        // the y angle to 90 while x and z keep their current angles.
        Vector3 currentRotation = transform.rotation.eulerAngles;
        if (force_rX == true) {
            currentRotation.x = rX;
        }
        if (force_rY == true) {
            currentRotation.y = rY;
        }
        if (force_rZ == true) {
            currentRotation.z = rZ;
        }

        // Both are written back only after every flag is checked, so position and rotation change
        // in a single step.
        transform.position = currentPosition;
        transform.rotation = Quaternion.Euler(currentRotation);
    }
}
