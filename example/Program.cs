/*
 * Runs the game without Unity, driven by text commands. Start resets the engine, points saves at a
 * folder and loads MainMenu, whose objects Scenes.Build creates when the engine reports the load.
 * Main then reads standard input a line at a time: Do turns each line into one frame of input, a
 * wait of many frames, or a reflective call or field set on a live component. State prints a text
 * snapshot after every line. A failing command prints its message and the loop goes on until input
 * ends or Application.Quit has run.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does Unity's part. Loads MainMenu, then takes one action a line from standard input, runs its frames and prints the state.
public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument, saves go in a folder named save under the working directory.
        Start(args.Length > 0 ? args[0] : "save");
        Console.WriteLine(State());
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(State());
        }
    }

    // Starts afresh, as the game does: engine state cleared, saves in the given folder, MainMenu loaded and started.
    public static void Start(string saveFolder)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        Directory.CreateDirectory(Application.persistentDataPath);
        // This must be set before the load, because the engine calls it during the next Frame and
        // the scene's objects only exist once it has run.
        SceneManager.sceneLoaded = scene => Scenes.Build(scene.name);
        SceneManager.LoadScene("MainMenu");
        // This frame performs the pending load, wakes the built behaviours and sends Start, so the
        // first snapshot shows a started menu.
        Engine.Frame();
    }

    // KEY, click, axis NAME VALUE, wait SECONDS, or TYPE.METHOD [ARG] (TYPE.FIELD VALUE sets a field, as the inspector would).
    public static void Do(string line)
    {
        string[] words = line.Split(' ');
        if (words[0] == "wait")
        {
            // Frames are counted in unscaled time and rounded: wait 1 at 0.02 s a frame runs 50
            // frames, even while the time scale is 0.
            for (int frame = 0; frame < Math.Round(Number(words[1]) / Time.unscaledDeltaTime); frame++)
            {
                Engine.Frame();
            }
            return;
        }
        if (words[0] == "axis")
        {
            // All words between the first and the last form the axis name, so axis Mouse X 2 sets
            // Mouse X to 2; the value stays until it is set again.
            Input.axes[string.Join(" ", words[1..^1])] = Number(words[^1]);
        }
        else if (words[0] == "click")
        {
            Input.mouseButtons.Add(0);
        }
        else if (Enum.TryParse(words[0], out KeyCode key))
        {
            Input.keys.Add(key);
        }
        else
        {
            Call(words[0].Split('.'), string.Join(" ", words[1..]));
        }
        // The one frame lets Update see the key or click, and the engine clears both at the end of
        // that frame.
        Engine.Frame();
    }

    private static void Call(string[] target, string argument)
    {
        // This takes the first active component whose type name matches exactly; components on
        // inactive objects are not searched.
        Component component = Find<Component>().FirstOrDefault(c => c.GetType().Name == target[0]) ?? throw new ArgumentException("no " + target[0] + " in this scene");
        MethodInfo method = component.GetType().GetMethod(target[1]);
        if (method == null)
        {
            FieldInfo field = component.GetType().GetField(target[1]);
            field.SetValue(component, Convert.ChangeType(argument, field.FieldType, CultureInfo.InvariantCulture));
            return;
        }
        // Every parameter gets the whole rest of the line converted to its type, so
        // levelChanger.fadeToLevel Tutorial passes Tutorial; a method with no parameters ignores
        // it.
        object[] arguments = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets Main print the method's own exception rather than a
        // TargetInvocationException.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static T[] Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    public static string State()
    {
        List<string> lines = new List<string>
        {
            $"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}, cursor {(Cursor.visible ? "shown" : "hidden")} {Cursor.lockState}",
            "shown: " + string.Join(", ", Scenes.panels.Where(p => p.activeInHierarchy).Select(p => p.name)),
            string.Join(" | ", Find<Text>().Where(t => t.enabled).Select(t => t.text)
                .Concat(Find<Slider>().Select(s => $"{s.gameObject.name} {s.value}"))
                .Concat(Find<Image>().Where(i => i.sprite != null).Select(i => $"{i.gameObject.name} {i.sprite.name}"))
                .Concat(Find<RectTransform>().Select(r => $"{r.gameObject.name} {r.transform.localScale.x:0.##}")))
        };
        foreach (PlayerMove body in Find<PlayerMove>())
        {
            Player player = body.GetComponent<Player>();
            PlayerTutorial tutorial = body.GetComponent<PlayerTutorial>();
            // A body carries either Player or PlayerTutorial, and Player is used when present.
            float[] stats = player ? new[] { player.Health, player.Food, player.Water } : new[] { tutorial.Health, tutorial.Food, tutorial.Water };
            lines.Add($"player at {body.transform.position}, turned {body.transform.localEulerAngles.y}, pitch {Find<Camera>()[0].transform.localEulerAngles.x}, "
                + $"speed {body.speed}, health/food/water {string.Join("/", stats.Select(s => s.ToString("0.##")))}"
                + (player ? $", multiplier {player.multiplier}" : $", dead {tutorial.PlayerAnimation.GetBool("isDead")}")
                + $", inventory [{string.Join(",", Inventory.inventory)}]");
        }
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            lines.Add("in the level: " + string.Join(", ", Find<Item>().Select(i => $"{i.gameObject.name} at {i.transform.position}")
                .Concat(Find<BasicAI>().Select(e => $"enemy health {e.Health}"))));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
