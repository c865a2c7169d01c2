// Stand-in for the Unity engine: objects, components and their hierarchy, only what the game's scripts and the example call.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static implicit operator bool(Object o) => !(o == null);
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroy accepts only a GameObject here, while Unity takes any Object, components
        /// included.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (Component part in original.components.Where(c => !(c is Transform)))
            {
                // This copies the object's own components shallowly and no children, unlike Unity,
                // which clones the whole hierarchy.
                copy.Attach((Component)part.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity, which sends them when activity changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Awake(behaviour);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Resume(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>
        /// Angles are kept as they add up, so they can go negative or past 360, unlike Unity, which
        /// reports them within 0 to 360.
        /// </summary>
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get => _parent;
            // localPosition is kept, so the world position moves with the new parent, unlike
            // Unity, where setting parent keeps the world position.
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        // A child follows its parent. Setting position or rotation places a root object: the scripts set them on roots only.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition);
            set => localPosition = value;
        }

        private Vector3 eulerAngles => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        public Vector3 forward => TransformDirection(new Vector3(0, 0, 1));

        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

        // Pitch about x, then yaw about y (no roll: the scripts never set one).
        public Vector3 TransformDirection(Vector3 v)
        {
            Vector3 e = eulerAngles * (MathF.PI / 180);
            float y = v.y * MathF.Cos(e.x) - v.z * MathF.Sin(e.x);
            float z = v.y * MathF.Sin(e.x) + v.z * MathF.Cos(e.x);
            return new Vector3(v.x * MathF.Cos(e.y) + z * MathF.Sin(e.y), y, z * MathF.Cos(e.y) - v.x * MathF.Sin(e.y));
        }
    }

    /// <summary>
    /// RectTransform is a separate component here, unlike Unity, where it takes the place of the
    /// object's Transform.
    /// </summary>
    public class RectTransform : Component
    {
    }

    // The player loop that Unity runs: the host calls Reset to start afresh and Frame once a frame.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<MonoBehaviour> waking;

        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            doomed.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.Reset();
            Input.axes.Clear();
            Time.timeScale = 1;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Application.quitting = false;
        }

        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.started && b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                coroutine.wait -= Time.deltaTime;
                if (coroutine.owner.destroyed)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.wait <= 0)
                {
                    Resume(coroutine);
                }
            }
            if (SceneManagement.SceneManager.next != null)
            {
                LoadScene();
            }
            doomed.ForEach(DestroyNow);
            doomed.Clear();
            Input.keys.Clear();
            Input.mouseButtons.Clear();

            //Start, before the behaviour's first Update, for what this frame made or loaded
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        // Unity destroys the old scene's objects but those kept, builds the new one, then wakes its behaviours.
        private static void LoadScene()
        {
            objects.Where(g => !g.kept).ToList().ForEach(DestroyNow);
            SceneManagement.Scene scene = new SceneManagement.Scene { name = SceneManagement.SceneManager.next };
            SceneManagement.SceneManager.active = scene;
            SceneManagement.SceneManager.next = null;
            waking = new List<MonoBehaviour>();
            SceneManagement.SceneManager.sceneLoaded?.Invoke(scene);
            List<MonoBehaviour> built = waking;
            waking = null;
            built.ForEach(b => Send(b, "Awake"));
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (waking != null)
            {
                waking.Add(behaviour);
            }
            else
            {
                Send(behaviour, "Awake");
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.wait = (coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        private static void DestroyNow(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(t => DestroyNow(t.gameObject));
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(message, flags)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
