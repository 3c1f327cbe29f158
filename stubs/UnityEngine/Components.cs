// Stand-in for the game engine (Unity): the built-in components and assets the scripts use. They
// hold the state the scripts set and read; nothing is rendered, played or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class AnimationClip : Object { }
    public class Texture : Object { public int width; public int height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1;
        public int layer;
        public WrapMode wrapMode;
        public List<Transform> mixingTransforms = new List<Transform>();

        public void AddMixingTransform(Transform mix) { mixingTransforms.Add(mix); }
    }

    public class Animation : Behaviour
    {
        public List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] public List<string> playing = new List<string>();

        public AnimationState this[string stateName] { get { return states.FirstOrDefault(s => s.name == stateName); } }

        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, clip = clip }); }

        /// <summary>
        /// Play only adds the name here; Unity's Play by default stops the other animations in the
        /// same layer.
        /// </summary>
        public void Play(string animation) { if (!playing.Contains(animation)) playing.Add(animation); }

        /// <summary>
        /// Switches at once here, ignoring fadeLength; Unity blends over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            AnimationState state = this[animation];
            playing.RemoveAll(p => this[p] != null && this[p].layer == state.layer);
            playing.Add(animation);
        }

        public void Stop(string animation) { playing.Remove(animation); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float spatialBlend;
        [NonSerialized] public List<string> played = new List<string>();

        public void Play() { played.Add(clip == null ? "(none)" : clip.name); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { played.Add(oneShot == null ? "(none)" : oneShot.name); }
    }

    public class AudioListener : Behaviour { }
    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float height = 2; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
        public float mass = 1;

        static Vector3 Change(Vector3 v, ForceMode mode, float m)
        {
            if (mode == ForceMode.Impulse) return v / m;
            if (mode == ForceMode.VelocityChange) return v;
            if (mode == ForceMode.Acceleration) return v * Time.deltaTime;
            return v * Time.deltaTime / m;
        }

        /// <summary>
        /// Velocity changes at once here, using Time.deltaTime; Unity accumulates forces and
        /// applies them at the next physics step with the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity = velocity + Change(force, mode, mass); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque is divided by mass here; Unity divides by the body's inertia tensor.
            angularVelocity = angularVelocity + Change(transform.rotation * torque, mode, mass);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }

    [Serializable]
    public class GUIStyleState { public Color textColor; }

    [Serializable]
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        static void Keep(string call) { Stage.GizmoCalls.Add(call + " " + color + " " + matrix); }

        public static void DrawWireSphere(Vector3 center, float radius) { Keep("WireSphere " + center + " r=" + radius); }
        public static void DrawSphere(Vector3 center, float radius) { Keep("Sphere " + center + " r=" + radius); }
        public static void DrawLine(Vector3 from, Vector3 to) { Keep("Line " + from + " " + to); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class Button : Behaviour { public bool interactable = true; }
    public class InputField : Behaviour { public string text = ""; }
    public class Dropdown : Behaviour { public Text captionText; }
}
