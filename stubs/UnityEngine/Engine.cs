// Stand-in for the Unity engine: frame state, input, files, physics and the other parts that the game's scripts call.
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// The frame length is fixed here, unlike Unity, where the time between frames is measured
        /// each frame.
        /// </summary>
        public static float unscaledDeltaTime = 0.02f;

        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    // The host sets a frame's input; keys and buttons last for that frame, axes until set again.
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static HashSet<int> mouseButtons = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// <summary>
        /// Keys last one frame here, so GetKey is true only in the frame a key is sent, unlike
        /// Unity, where it stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static bool GetMouseButtonDown(int button) => mouseButtons.Contains(button);
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        Space,
        LeftShift,
        Escape,
        Delete
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static bool quitting;

        /// <summary>
        /// This only sets the flag the host loop checks, unlike Unity, where Quit closes the
        /// running player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    // Flat ground at y = 0.
    public class CharacterController : Component
    {
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0;
            position.y = Math.Max(position.y, 0);
            transform.position = position;
        }
    }

    // A sphere round its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction * (1 / direction.magnitude);
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 toCentre = collider.transform.position - origin;
                float along = Vector3.Dot(toCentre, ray);
                float miss = collider.radius * collider.radius - (Vector3.Dot(toCentre, toCentre) - along * along);
                float distance = along - MathF.Sqrt(Math.Max(miss, 0));
                if (along >= 0 && miss >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>
        /// The trigger stays set, unlike Unity, where a transition that uses it resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
