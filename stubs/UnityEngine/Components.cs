// Stand-in for Unity's engine: renderers, materials, audio, animator, camera, canvas, UI, text and VFX.
// They hold the state the scripts set and read and do nothing more (no rendering, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; foreach (var p in source.properties) properties[p.Key] = p.Value; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out object v) ? v as Texture : null;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>As Unity's: the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get => own == sharedMaterial ? own : own = sharedMaterial = new Material(sharedMaterial);
            set => sharedMaterial = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play and Stop only set isPlaying in this stub; nothing clears it when a clip ends,
        /// unlike Unity, where isPlaying turns false once a non-looping clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public static Vector2 screenSize = new Vector2(1920, 1080);

        /// <summary>A perspective ray from the camera through that screen pixel.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The screen size comes from the static screenSize here, where Unity uses the camera's
            // pixel size, and the ray starts at the camera's position rather than on the near
            // plane as Unity's does.
            float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = screenSize.x / screenSize.y;
            float nx = pos.x / screenSize.x * 2f - 1f, ny = pos.y / screenSize.y * 2f - 1f;
            return new Ray(transform.position, transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1f));
        }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
    public class Selectable : EventSystems.UIBehaviour { }
    public class Slider : Selectable
    {
        public float value { get; set; }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
