// Stand-in for Unity's engine: post-processing volume profiles and their parameters (state only).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public abstract class VolumeParameter
    {
        public bool overrideState { get; set; }
    }
    public class VolumeParameter<T> : VolumeParameter
    {
        public virtual T value { get; set; }
        public VolumeParameter(T value) { this.value = value; }
    }
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }
    public class ClampedFloatParameter : FloatParameter
    {
        readonly float min, max;
        public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; this.value = value; }
        public override float value { get => base.value; set => base.value = System.Math.Clamp(value, min, max); }
    }
}

namespace UnityEngine.Rendering.Universal
{
    /// <summary>
    /// Only Off is defined here. Unity's DepthOfFieldMode also has Gaussian and Bokeh.
    /// </summary>
    public enum DepthOfFieldMode { Off }
    public sealed class DepthOfFieldModeParameter : VolumeParameter<DepthOfFieldMode>
    {
        public DepthOfFieldModeParameter(DepthOfFieldMode value) : base(value) { }
    }
    public sealed class DepthOfField : VolumeComponent
    {
        public DepthOfFieldModeParameter mode = new DepthOfFieldModeParameter(DepthOfFieldMode.Off);
        public ClampedFloatParameter focalLength = new ClampedFloatParameter(50f, 1f, 300f);
    }
}
