/*
 * Blurs the view while paused by driving the depth-of-field focal length from the time scale.
 * After unpausing it keeps doing so for five seconds, then sets the focal length back to 1.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class script_pauseBlur : MonoBehaviour
{
    Globals global;

    [SerializeField] VolumeProfile volumeProfile;
    DepthOfField depthOfFieldValue;

    float focalLengthNormal = 5f;
    float unpauseBlurDelayMax = 5f;
    float unpauseBlurDelay = 5f;

    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    void Start(){
        if(volumeProfile.TryGet(out DepthOfField _depthOfFieldValue))
        {
            depthOfFieldValue = _depthOfFieldValue;
        }

        depthOfFieldValue.active = true;
        // The override states must be set, or the volume ignores the values written in Update.
        depthOfFieldValue.mode.overrideState = true;
        depthOfFieldValue.focalLength.overrideState = true;
    }

    void Update(){
        if(global.world_gamePaused == true){
            // Focal length is (1 - timeScale) * 300: timeScale 0 gives 300, 0.5 gives 150, and 1
            // gives 0.
            depthOfFieldValue.focalLength.value = (1 - Time.timeScale) * 300;

            unpauseBlurDelay = unpauseBlurDelayMax;
        }else{
            if(unpauseBlurDelay > 0){
                unpauseBlurDelay -= Time.deltaTime;
                depthOfFieldValue.focalLength.value = (1 - Time.timeScale) * 300;
            }else{
                depthOfFieldValue.focalLength.value = 1;
            }
        }
    }
}
