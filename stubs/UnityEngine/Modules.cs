// Stand-in for the engine's components and modules (camera, canvas, renderers, physics, particles,
// audio, textures, gizmos) and its inspector attributes: written from what the game's scripts call.
// Nothing is drawn, simulated or heard; each keeps the state its callers read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type type) { m_Type = type; }
    }

    /// <summary>A plain perspective camera looking along its forward axis.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = local.z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2);
            var halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / halfWidth / 2, 0.5f + local.y / halfHeight / 2, local.z);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component
    {
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    /// <summary>Bodies are not simulated: forces change the velocity at once.</summary>
    public sealed class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var offset = transform.position - explosionPosition;
            var distance = offset.magnitude;
            // A radius of 0 gives no force here, except NaN at distance 0; Unity applies the full
            // force at any distance when the radius is 0.
            if (distance > explosionRadius) return;
            var direction = distance > 0 ? offset / distance : Vector3.up;
            velocity += direction * (explosionForce * (1 - distance / explosionRadius) / m_Mass);
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            s_Ignored.Add((collider1, collider2));
            s_Ignored.Add((collider2, collider1));
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => s_Ignored.Contains((collider1, collider2));
    }

    public sealed class Animator : Behaviour { }

    /// <summary>Plays when enabled and is alive for its duration.</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5;
        float m_StartedAt = float.NegativeInfinity;

        internal override void EngineEnabled() => m_StartedAt = Time.time;
        internal override void EngineDisabled() => m_StartedAt = float.NegativeInfinity;

        /// <summary>
        /// Alive only for m_Duration seconds after enabling; Unity's IsAlive stays true while
        /// particles remain or the system loops.
        /// </summary>
        public bool IsAlive() => Time.time - m_StartedAt < m_Duration;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    /// <summary>Playing lasts the clip's length in real time, unless it loops or is stopped.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1;
        [SerializeField] float m_Pitch = 1;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        float m_StartedAt;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }

        float Elapsed => (Time.realtimeSinceStartup - m_StartedAt) * m_Pitch;

        public bool isPlaying => m_Playing && m_Clip != null && (m_Loop || Elapsed < m_Clip.length);

        public float time
        {
            get => m_Playing && m_Clip != null ? Math.Max(0, Elapsed) % m_Clip.length : 0;
            set => m_StartedAt = Time.realtimeSinceStartup - value / m_Pitch;
        }

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            m_Playing = m_Clip != null && isActiveAndEnabled;
            m_StartedAt = Time.realtimeSinceStartup + delay;
        }

        public void Stop() => m_Playing = false;

        internal override void EngineEnabled()
        {
            if (m_PlayOnAwake) Play();
        }

        internal override void EngineDisabled() => Stop();
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped here; Unity keeps them as the texture's size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
