/*
 * Switches between the round, store, round-end and boss tracks by stopping one source and starting
 * another. Only the store track fades out; StopStoreMusic sets the fade flags and Update lowers
 * the volume frame by frame.
 */
using UnityEngine;

public class script_musicControl : MonoBehaviour
{
    [SerializeField] AudioSource roundMusic;
    [SerializeField] AudioSource storeMusic;
    [SerializeField] AudioSource roundEndMusic;
    [SerializeField] AudioSource bossMusic;

    private float storeMusic_volume;
    private float storeMusic_fadeTime;
    private float storeMusic_fadeTimeMax = 2.0f;
    private bool storeMusic_beginFade;
    [HideInInspector] public bool storeMusic_stopTrigger;

    public bool storeMusicPlaying;

    void Awake(){
        storeMusic_fadeTime = storeMusic_fadeTimeMax;
        storeMusic_beginFade = false;
    }

    /// <summary>
    /// The fade runs only while storeMusicPlaying and the fade flag are both set. Volume is
    /// remaining time over the two-second maximum, so after 0.5 seconds it is 1.5/2 = 0.75. At zero
    /// the source stops and both flags clear.
    /// </summary>
    void Update(){
        if(storeMusicPlaying == true){
            if(storeMusic_beginFade == true){
                if(storeMusic_fadeTime > 0){
                    storeMusic_fadeTime -= Time.deltaTime;
                    storeMusic.volume = storeMusic_fadeTime/storeMusic_fadeTimeMax;
                }else{
                    storeMusic_beginFade = false;
                    storeMusicPlaying = false;
                    storeMusic.Stop();
                }
            }
        }
    }

    public void PlayRoundMusic(){
        storeMusic.Stop();

        roundMusic.Play();
    }
    public void PlayRoundEndMusic(){
        roundMusic.Stop();

        roundEndMusic.Play();
    }

    public void PlayStoreMusic(){
        storeMusic.Stop();
        storeMusicPlaying = true;
        storeMusic_stopTrigger = false;
        storeMusic_beginFade = false;

        // Reset to full because an earlier fade leaves the volume near zero.
        storeMusic.volume = 1.0f;

        storeMusic.Play();
    }
    public void StopStoreMusic(){
        // Only arms the fade and restarts its timer; the actual lowering and stop happen over the
        // following frames in Update.
        storeMusic_beginFade = true;
        storeMusic_stopTrigger = true;
        storeMusic_fadeTime = storeMusic_fadeTimeMax;
        storeMusic_volume = 1.0f;
    }

    public void PlayBossMusic(){
        storeMusic.Stop();

        bossMusic.Play();
    }
    public void StopBossMusic(){

        bossMusic.Stop();
    }

    public void StopAllMusic(){
        bossMusic.Stop();
        storeMusic.Stop();
        roundMusic.Stop();
        roundEndMusic.Stop();
    }
}
