// Stand-in for the Unity engine (UnityEngine): only the members that src/ calls, plus the host's part (class Host)
// that the example and the tests use to step frames. Nothing is rendered and there is no physics: the host's part
// calls the scripts' trigger methods itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void Destroy(Object obj) => Host.toDestroy.Add(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Host.scene.Where(gameObject => gameObject.activeInHierarchy).Select(gameObject => gameObject.GetComponent<T>()).FirstOrDefault(found => found);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelf = true;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var wasActive = hierarchy().ToDictionary(gameObject => gameObject, gameObject => gameObject.activeInHierarchy);
            activeSelf = value;
            foreach (var pair in wasActive)
                if (pair.Key.activeInHierarchy != pair.Value)
                    foreach (var component in pair.Key.components.ToList())
                        component.setLive(pair.Key.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy)
                component.setLive(true);
            return component;
        }

        public T GetComponent<T>() => components.Where(component => !component.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            hierarchy().Where(gameObject => gameObject.activeInHierarchy).Select(gameObject => gameObject.GetComponent<T>()).FirstOrDefault(found => found != null);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.scene.FirstOrDefault(gameObject => gameObject.activeInHierarchy && gameObject.tag == tag);

        internal IEnumerable<GameObject> hierarchy() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.hierarchy()));
    }

    public class Component : Object
    {
        internal bool awoken, started, live;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (var component in gameObject.components.ToList())
                component.send(methodName);
        }

        internal virtual bool isEnabled => true;

        internal bool running => !destroyed && awoken && isEnabled && gameObject.activeInHierarchy;

        // Unity calls its messages by name, also on private methods.
        internal void send(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void setLive(bool value)
        {
            if (value && !awoken)
            {
                awoken = true;
                send("Awake");
            }
            if (!awoken || live == value || !isEnabled)
                return;
            live = value;
            send(value ? "OnEnable" : "OnDisable");
        }
    }

    public class Behaviour : Component
    {
        private bool isOn = true;

        public bool enabled
        {
            get => isOn;
            set
            {
                if (isOn == value)
                    return;
                isOn = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    live = value;
                    send(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal override bool isEnabled => isOn;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield at once; the frame step resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Host.resume(new Host.Coroutine { owner = this, routine = routine });

        public void StopAllCoroutines() => Host.coroutines.ForEach(coroutine => coroutine.stopped |= coroutine.owner == this);
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // World position here ignores localScale, unlike Unity, where a parent's scale also
            // stretches the child's offset.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>Keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>Turns the forward axis (z) toward the point, keeping the world's up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            var pitch = -MathF.Asin(direction.y / direction.magnitude);
            var yaw = MathF.Atan2(direction.x, direction.z);
            rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0f) * (180f / MathF.PI));
        }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying, which then stays true for good. In Unity it turns false again
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        public Color color;
    }

    /// <summary>The stand-in clip keys one property, the local position, linearly from `from` at 0 to `to` at its length.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 60f;
        public Vector3 from, to;

        public void SampleAnimation(GameObject gameObject, float time) =>
            gameObject.transform.localPosition = Vector3.Lerp(from, to, time / length);
    }

    public class Gyroscope
    {
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        public bool enabled;
    }

    public class AsyncOperation { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName) { }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public enum KeyCode { None, Space }

    public enum ScreenOrientation { Portrait }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always portrait here, unlike Unity, which reports the device's current orientation.
        /// </summary>
        public static ScreenOrientation orientation => ScreenOrientation.Portrait;
    }

    public static class Application
    {
        /// <summary>
        /// Prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// The context object is ignored here. Unity uses it to point at that object from the
        /// console.
        /// </summary>
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
    }

    /// <summary>
    /// The host's part: frame steps, an empty scene, key presses and the device's gyroscope.
    /// </summary>
    public static class Host
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
            public bool stopped;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// One frame: the clock moves on, then Start (once), FixedUpdate and Update on running components, then the
        /// coroutines that are due; objects destroyed during the frame go at its end.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // FixedUpdate runs once per frame whatever the step length. Unity instead runs
            // FixedUpdate on its own fixed timestep, zero or more times per frame.
            foreach (var message in new[] { "Start", "FixedUpdate", "Update" })
                foreach (var component in scene.ToList().SelectMany(gameObject => gameObject.components.ToList()))
                    if (component.running && (message == "Start") != component.started)
                    {
                        component.started = true;
                        component.send(message);
                    }
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.stopped && coroutine.resumeAt <= Time.time)
                    resume(coroutine);
            coroutines.RemoveAll(coroutine => coroutine.stopped);
            foreach (var obj in toDestroy.ToList())
                destroy(obj);
            toDestroy.Clear();
            keysDown.Clear();
        }

        /// <summary>An empty scene, the clock at zero and no gyroscope.</summary>
        public static void Reset()
        {
            scene.ToList().ForEach(destroy);
            coroutines.Clear();
            toDestroy.Clear();
            keysDown.Clear();
            Time.time = Time.deltaTime = 0f;
            SetGyroscope(false, Quaternion.identity);
            Input.gyro.enabled = false;
        }

        /// <summary>The key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void SetGyroscope(bool present, Quaternion attitude)
        {
            SystemInfo.supportsGyroscope = present;
            Input.gyro.attitude = attitude;
        }

        internal static void resume(Coroutine coroutine)
        {
            if (!coroutines.Contains(coroutine))
                coroutines.Add(coroutine);
            // Any yielded value other than WaitForSeconds waits a single frame here. Unity waits
            // longer for some values; for instance, it waits for a yielded AsyncOperation to
            // finish.
            if (coroutine.routine.MoveNext() && !coroutine.owner.destroyed)
                coroutine.resumeAt = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0f);
            else
                coroutine.stopped = true;
        }

        private static void destroy(Object obj)
        {
            // Destroying sends no OnDisable or OnDestroy, which Unity calls on the destroyed
            // components.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var part in gameObject.hierarchy())
                {
                    part.destroyed = true;
                    part.components.ForEach(component => component.destroyed = true);
                    scene.Remove(part);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                coroutines.RemoveAll(coroutine => coroutine.owner.destroyed);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Only prints the request. No scene is loaded and the current objects stay, unlike
            // Unity's single-mode load.
            Console.WriteLine("LoadSceneAsync: " + sceneName + " (" + mode + ")");
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.SocialPlatforms { }
