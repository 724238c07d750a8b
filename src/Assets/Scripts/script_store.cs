/*
 * Each frame, shows the store object and its indicator only while the shared intermission flag is
 * on, and hides both otherwise.
 */
using UnityEngine;

public class script_store : MonoBehaviour {
    //==================================
    // Scripts
    //==================================
    private Globals global;

    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    public GameObject storeObject;
    public GameObject indicator;

    private void Awake() {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    private void Update() {
        // This is set every frame rather than on change, so it follows the flag whenever other
        // code toggles it.
        storeObject.SetActive(global.intermission);
        indicator.SetActive(global.intermission);
    }
}
