// The game's prefabs, built once at start under an inactive container that outlives scene loads,
// so they never wake themselves; their copies do.
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Prefabs
    {
        public static Transform Root;
        public static GameObject Bullet;

        public static void Load()
        {
            var container = new GameObject("Prefabs");
            container.SetActive(false);
            Object.DontDestroyOnLoad(container);
            Root = container.transform;

            Bullet = Obj("Bullet", Root);
            Set(Bullet.AddComponent<script_bullet>(), "electric_audioSource", Bullet.AddComponent<AudioSource>());
            New<SpriteRenderer>("Bullet Sprite", Bullet.transform).material = GameAssets.Mat("bullet");
        }
    }
}
