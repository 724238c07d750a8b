/*
 * These are animation event handlers: one turns global slow motion on, the other turns it off and
 * destroys this overlay.
 */
using UnityEngine;

public class script_hud_overlay : MonoBehaviour
{
    public void AnimationStartSlow()
    {
        FindObjectOfType<Globals>().activateSlowMotion();
    }
    public void AnimationEnd()
    {
        FindObjectOfType<Globals>().deactivateSlowMotion();
        Destroy(gameObject);
    }
}
