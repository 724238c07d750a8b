/*
 * Runs a timed reveal: ten seconds after updates begin it plays the song once, and five seconds
 * after that it sets the text label, rewriting it on every later frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class script_gameBreaker : MonoBehaviour
{
    public AudioSource song;
    public Text text;

    private float timeBefore = 10f;
    private bool playing = false;
    private float timeBeforeText = 5f;
    private bool beginWaiting = false;

    private void Update()
    {
        timeBefore -= Time.deltaTime;
        if(timeBefore <= 0f && !playing)
        {
            Debug.Log("Playing Song");
            song.Play();
            playing=true;
            beginWaiting=true;
        }

        if (beginWaiting)
        {
            timeBeforeText -= Time.deltaTime;
            if (timeBeforeText <= 0f)
            {
                text.text = "GET COPSED";
            }

        }
    }
}
