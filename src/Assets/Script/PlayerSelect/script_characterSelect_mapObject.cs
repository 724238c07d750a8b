/*
 * Slides the background slideDistance to the left and back at slideSpeed per second: slideOut
 * sends it out and clears itself on arrival, so it then returns to its Awake position (20 units at
 * 80 per second take 0.25 s each way).
 */
using UnityEngine;

public class script_characterSelect_mapObject : MonoBehaviour
{
    //Set when the selected map changes: the background slides out, then back in
    public bool slideOut;

    [SerializeField] float slideDistance = 20f;
    [SerializeField] float slideSpeed = 80f;
    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        Vector3 target = slideOut ? startPosition + Vector3.left * slideDistance : startPosition;
        transform.position = Vector3.MoveTowards(transform.position, target, slideSpeed * Time.deltaTime);

        if (slideOut && transform.position == target)
        {
            slideOut = false;
        }
    }
}
