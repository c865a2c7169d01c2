// Stand-in for the Unity engine: the UI, audio and scene parts that the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // LoadScene takes effect at the end of the frame; the host builds the scene on sceneLoaded.
    public static class SceneManager
    {
        public static Action<Scene> sceneLoaded;
        internal static Scene active;
        internal static string next;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => next = sceneName;

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene();
            next = null;
        }
    }
}
