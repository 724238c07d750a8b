/*
 * On Awake, replaces each flagged Euler axis of the object's rotation with a random angle from 0
 * to 360 degrees, leaving unflagged axes at their current values.
 */
using UnityEngine;

public class script_startWithRandomRotation : MonoBehaviour
{
    public bool x = false;
    public bool y = false;
    public bool z = false;

    private float xAngle = 0;
    private float yAngle = 0;
    private float zAngle = 0;

    private void Awake() {
        Quaternion currentRotation = transform.rotation;
        Vector3 currentRotationEuler = currentRotation.eulerAngles;

        if (x == true) {
            xAngle = UnityEngine.Random.Range(0.0f, 360.0f);
            currentRotationEuler.x = xAngle;
        }
        if (y == true) {
            yAngle = UnityEngine.Random.Range(0.0f, 360.0f);
            currentRotationEuler.y = yAngle;
        }
        if (z == true) {
            zAngle = UnityEngine.Random.Range(0.0f, 360.0f);
            currentRotationEuler.z = zAngle;
        }

        // The rotation is rebuilt from Euler angles once, after all three axes are decided, so
        // with x and y flagged both random angles are applied together.
        transform.rotation = Quaternion.Euler(currentRotationEuler);
    }
}
