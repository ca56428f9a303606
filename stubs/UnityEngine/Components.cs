// Stand-in for the Unity engine: the built-in components the scripts use. Rendering, animation and sound
// do nothing visible; each keeps the state that the scripts set and read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop, and time
        /// never advances; in Unity a clip that does not loop stops playing when it ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        /// <summary>Every clip this source has played, for the host to read back.</summary>
        public readonly List<string> played = new List<string>();

        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip.name); }
        /// <summary>
        /// The delay is ignored and the clip starts at once; Unity waits that many samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c.name); }
        /// <summary>
        /// volumeScale is ignored here; Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>The state last played.</summary>
        public string state { get; private set; } = "";
        /// <summary>The animation events of the controller's clips, "State:seconds:Method|..." (an asset's content:
        /// the player's lists give it).</summary>
        public string events = "";
        int plays;

        /// <summary>Plays a state from its start: each of its clip's events sends its method to the object's scripts
        /// after its time, unless the animator has played a state again since.</summary>
        public void Play(string stateName)
        {
            state = stateName;
            int play = ++plays;
            foreach (string[] e in events.Split('|').Select(e => e.Split(':')).Where(e => e[0] == stateName))
                Engine.Later(float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture), () =>
                {
                    if (play == plays && isActiveAndEnabled) gameObject.SendMessage(e[2]);
                });
        }
        public void Play(string stateName, int layer) { Play(stateName); }
        /// <summary>
        /// layer and normalizedTime are ignored, so the state starts from its beginning; Unity
        /// starts it at the given point.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        /// <summary>
        /// The state plays at once with no blend; Unity fades into it over duration.
        /// </summary>
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, and GetBool reads it as true; Unity clears a
        /// trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
        /// <summary>
        /// Both names give the same object; in Unity, material gives the renderer its own copy, so
        /// changing it leaves sharedMaterial untouched.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// True for any enabled renderer in an active hierarchy; Unity reports true only while some
        /// camera sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// When no camera is tagged MainCamera or named Main Camera, this creates one, where Unity
        /// returns null.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.roots.ToArray())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.CompareTag("MainCamera") || c.name == "Main Camera") return c;
                var go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        /// <summary>
        /// A new camera here is orthographic with size 3.2; a new camera in Unity is perspective,
        /// with an orthographic size of 5.
        /// </summary>
        public float orthographicSize { get; set; } = 3.2f;
        public bool orthographic { get; set; } = true;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic camera: a world point to pixels, the camera's position at the centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float unit = Screen.height / (2f * orthographicSize);
            return transform.position + new Vector3((s.x - Screen.width / 2f) / unit, (s.y - Screen.height / 2f) / unit, s.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public bool fixedAngle { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        /// <summary>
        /// The whole force goes into velocity at once, as an impulse; Unity's default force mode
        /// applies it over the physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / Mathf.Max(mass, 0.0001f); }
        /// <summary>
        /// The transform moves at once; Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The box in world space (a point for colliders with no size).</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }

        /// <summary>
        /// The test uses the axis-aligned box, so a circle collider answers for the square around
        /// it and rotation is not taken into account.
        /// </summary>
        public bool OverlapPoint(Vector2 p) { Bounds b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 center { get { return offset; } set { offset = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            // Only the x scale sets the radius; Unity uses the larger of the x and y scales.
            get { float r = radius * Mathf.Abs(transform.lossyScale.x); return new Bounds(transform.TransformPoint(offset), new Vector3(2 * r, 2 * r, 0)); }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        /// <summary>
        /// Always zero here; Unity reports the relative speed of the two bodies at contact.
        /// </summary>
        public Vector2 relativeVelocity { get { return Vector2.zero; } }
    }

    /// <summary>Box overlaps of the active colliders, each fixed step: enter, stay and exit messages.</summary>
    public static class Physics2D
    {
        static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        internal static void Forget(Collider2D c) { touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c); }

        static bool Live(Collider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>
        /// Every overlapping pair gets messages, whether or not either collider has a Rigidbody2D,
        /// and solid colliders are never pushed apart; in Unity a contact needs a Rigidbody2D on at
        /// least one side and solid bodies are separated.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> all = Engine.roots.ToArray().Where(r => r.activeInHierarchy)
                .SelectMany(r => r.GetComponentsInChildren<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
            {
                Bounds a = all[i].bounds;
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].gameObject == all[j].gameObject) continue;
                    Bounds b = all[j].bounds;
                    if (a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y)
                        now.Add(Tuple.Create(all[i], all[j]));
                }
            }
            foreach (var pair in now)
            {
                if (!Live(pair.Item1) || !Live(pair.Item2)) continue;
                bool stay = touching.Contains(pair);
                Send(pair.Item1, pair.Item2, stay ? "Stay" : "Enter");
                if (Live(pair.Item1) && Live(pair.Item2)) Send(pair.Item2, pair.Item1, stay ? "Stay" : "Enter");
            }
            foreach (var pair in touching.ToArray())
            {
                if (now.Contains(pair)) continue;
                // A pair whose collider was disabled or deactivated leaves without Exit messages;
                // Unity sends exit callbacks for a disabled collider by default.
                if (Live(pair.Item1) && Live(pair.Item2))
                {
                    Send(pair.Item1, pair.Item2, "Exit");
                    Send(pair.Item2, pair.Item1, "Exit");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider2D self, Collider2D other, string when)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            // Only scripts on the collider's own object are told; Unity also sends the message to
            // the object of the attached Rigidbody2D.
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (mb.destroyed || !self.gameObject.activeInHierarchy) break;
                if (trigger) Messages.Call(mb, "OnTrigger" + when + "2D", other, true);
                else Messages.Call(mb, "OnCollision" + when + "2D", new Collision2D { collider = other, otherCollider = self }, true);
            }
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.roots.ToArray().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } public RequireComponent(Type requiredComponent, Type requiredComponent2) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    /// <summary>Ad stand-in: no ad is ever ready; a show is reported skipped.</summary>
    public static class Advertisement
    {
        /// <summary>
        /// Reports initialized even before Initialize is called; Unity reports false until
        /// initialization is done.
        /// </summary>
        public static bool isInitialized { get { return true; } }
        public static bool isSupported { get { return false; } }
        public static bool IsReady() { return false; }
        public static bool IsReady(string placementId) { return false; }
        public static void Initialize(string gameId, bool testMode = false) { }
        public static void Show() { }
        public static void Show(string placementId) { }
        public static void Show(string placementId, ShowOptions options) { options?.resultCallback?.Invoke(ShowResult.Skipped); }
        public static void Show(ShowOptions options) { options?.resultCallback?.Invoke(ShowResult.Skipped); }
    }
}
