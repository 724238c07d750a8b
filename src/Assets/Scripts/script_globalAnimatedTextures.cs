/*
 * Steps the emission texture of each listed material through its frames. Start sets each entry's
 * timer to one second. Update drains the timer at that entry's animationSpeed and, when it runs
 * out, moves to the next frame and resets the timer.
 */
using UnityEngine;

public class script_globalAnimatedTextures : MonoBehaviour
{

    [SerializeField] materialToAnimate[] materialList;

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < materialList.Length; i++)
        {
            materialList[i].animationTimeMax = 1f;
            materialList[i].animationTime = materialList[i].animationTimeMax;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < materialList.Length; i++)
        {
            //Animation Time
            materialList[i].animationTime -= Time.deltaTime * materialList[i].animationSpeed;
            // With animationSpeed 2 the one-second timer drains in 0.5 s, so frames change twice a
            // second; a speed of 0 freezes the entry.
            if (materialList[i].animationTime <= 0f)
            {
                materialList[i].animationCurrentFrame += 1;
                // Wraps to frame 0 after the last frame, so with 4 frames the order is 1, 2, 3, 0,
                // 1. The first swap shows frame 1 because the counter starts at 0.
                if (materialList[i].animationCurrentFrame >= materialList[i].emmisionFrames.Length)
                {
                    materialList[i].animationCurrentFrame = 0;
                }

                materialList[i].material.SetTexture("_EmissionMap", materialList[i].emmisionFrames[materialList[i].animationCurrentFrame]);

                materialList[i].animationTime = materialList[i].animationTimeMax;
            }

            
        }
    }

    [System.Serializable]
    private class materialToAnimate
    {
        public Material material;
        public Texture[] emmisionFrames;
        public float animationSpeed;

        [HideInInspector]
        public float animationTime;

        [HideInInspector]
        public float animationTimeMax;

        [HideInInspector]
        public int animationCurrentFrame;
    }
}
