// Stand-in for the Unity engine's objects and components: not the engine, only the members that
// the game's scripts, the example and the tests call. Messages go out as EngineLoop sends them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a null reference counts as false here; in Unity, an object that has been destroyed
        /// also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineLoop.Activated(this, !was);
        }

        public void SendMessage(string method, object arg = null)
        {
            foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList()) EngineLoop.Send(c, method, arg);
        }

        /// <summary>
        /// Only an exact name matches here, unlike Unity, where a name containing '/' is taken as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return EngineLoop.Active.FirstOrDefault(o => o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.Active.FirstOrDefault(o => o.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineLoop.Active.Where(o => o.tag == tag).ToArray(); }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && gameObject.activeInHierarchy && this is MonoBehaviour script) EngineLoop.Send(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(System.Collections.IEnumerator routine) { EngineLoop.StartRoutine(this, routine, null); }

        public void Invoke(string method, float time) { EngineLoop.StartRoutine(this, Delay(method, time), method); }

        public void CancelInvoke(string method) { EngineLoop.routines.RemoveAll(r => r.owner == this && r.invoke == method); }

        System.Collections.IEnumerator Delay(string method, float time)
        {
            yield return new WaitForSeconds(time);
            EngineLoop.Send(this, method);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box along the world axes, around the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Min { get { return transform.position - size / 2; } }
        internal Vector3 Max { get { return transform.position + size / 2; } }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Prints what the player would hear, unless AudioListener.volume is 0.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Say("sound: " + (clip != null ? clip.name : gameObject.name)); }
        public void Stop() { Say("sound stopped: " + (clip != null ? clip.name : gameObject.name)); }
        public void PlayOneShot(AudioClip clip) { Say("sound: " + clip.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Say("sound: " + clip.name); }

        static void Say(string line)
        {
            if (AudioListener.volume != 0) Console.WriteLine(line);
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        public void Play(string animation) { playing = animation; }
        /// <summary>
        /// IsPlaying stays true until another Play call here, unlike Unity, where it turns false
        /// once a clip that doesn't loop has finished.
        /// </summary>
        public bool IsPlaying(string animation) { return playing == animation; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            // A camera whose component is disabled can still be returned here, while Unity's
            // Camera.main gives only an enabled camera tagged MainCamera.
            get { return EngineLoop.Active.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>x and y run from 0 to 1 across the screen; z is the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            Vector3 d = transform.InverseTransformDirection(point - transform.position);
            float half = MathF.Tan(fieldOfView * MathF.PI / 360) * d.z;
            return new Vector3(0.5f + d.x / (2 * half * aspect), 0.5f + d.y / (2 * half), d.z);
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public int fontSize;
        public Vector2 pixelOffset;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
