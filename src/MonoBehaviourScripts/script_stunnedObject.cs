/*
 * Spins a stun effect and keeps it hovering over a target: each frame this object and every star
 * turn about the Y axis, then the effect moves to the parent's position raised by parentYOffset.
 */
using UnityEngine;


public class script_stunnedObject : MonoBehaviour
{
    public GameObject parent;
    public float parentYOffset;

    public float spinSpeed;

    public GameObject ring;

    public GameObject[] stars;
    /// <summary>
    /// Degrees per second for the star at the same index; this array needs at least as many entries
    /// as stars.
    /// </summary>
    public float[] starSpeed;


    void Update()
    {
        //Rotate Ring
        Vector3 rotation_ring = transform.eulerAngles;

        rotation_ring += new Vector3(0, spinSpeed * Time.deltaTime, 0);

        transform.eulerAngles = rotation_ring;

        //Rotate Stars
        for (int i = 0; i < stars.Length; i++)
        {
            Vector3 rotation_star = stars[i].transform.eulerAngles;

            rotation_star += new Vector3(0, starSpeed[i] * Time.deltaTime, 0);

            stars[i].transform.eulerAngles = rotation_star;
        }

        //Position
        Vector3 position = parent.transform.position;

        position.y += parentYOffset;

        transform.position = position;
    }
}
