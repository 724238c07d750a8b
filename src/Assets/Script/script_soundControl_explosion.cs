/*
 * Plays explosion sounds from eight AudioSources, picking one at random on each call. The mid
 * variant plays at normal pitch and volume 0.5. The tiny variant plays at double pitch and volume
 * 0.3.
 */
using UnityEngine;

public class script_soundControl_explosion : MonoBehaviour
{

    AudioSource[] mid;
    /// <summary>
    /// Needs at least eight AudioSources. The starting volume of 0.7 lasts only until a play call
    /// sets its own.
    /// </summary>
    private void Awake()
    {

        AudioSource[] audioSources = gameObject.GetComponents<AudioSource>();
        mid = new AudioSource[8];
        for (int i = 0; i < 8; i++)
        {
            mid[i] = audioSources[i];
            mid[i].volume = 0.7f;
        }
    }

    public void playExplosionMid()
    {
        // The integer form of Random.Range excludes its upper bound, so this picks index 0 to 7.
        int i = Random.Range(0, 8);
        mid[i].pitch = 1;
        mid[i].volume = 0.5f;
        mid[i].Play();
    }

    public void playExplosionTiny()
    {
        int i = Random.Range(0, 8);
        mid[i].pitch = 2; // double the speed
        mid[i].volume = 0.3f;
        mid[i].Play();
    }
}
