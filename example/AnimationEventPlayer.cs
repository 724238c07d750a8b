// The host's part of Unity's Animator: an animation event that calls a method of the object's scripts when
// its clip ends: counted from when the object wakes or, with a bool parameter, from when a script sets it.
using UnityEngine;

namespace PowerlessHeroes.Example
{
    public class AnimationEventPlayer : MonoBehaviour
    {
        public string method;
        public float clipTime;
        public string boolParameter;
        public bool unscaledTime; // the clip plays at full speed whatever Time.timeScale is
        float elapsed;
        bool fired;

        public static void Add(GameObject holder, string method, float clipTime, string boolParameter = null, bool unscaledTime = false)
        {
            var player = holder.AddComponent<AnimationEventPlayer>();
            player.method = method;
            player.clipTime = clipTime;
            player.boolParameter = boolParameter;
            player.unscaledTime = unscaledTime;
        }

        void Update()
        {
            if (fired || (!string.IsNullOrEmpty(boolParameter) && !GetComponent<Animator>().GetBool(boolParameter))) return;
            elapsed += unscaledTime ? Engine.FrameTime : Time.deltaTime;
            if (elapsed < clipTime) return;
            fired = true;
            gameObject.SendMessage(method);
        }
    }
}
