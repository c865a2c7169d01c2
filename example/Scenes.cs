/*
 * Builds each scene's objects by hand when the engine reports a load. Build picks MainMenu,
 * PlayerScene or Tutorial by name; any other name gives an empty scene. Link creates a child
 * object for each named public field of a script and assigns it, and records every GameObject it
 * makes in panels, which Program.State reads to list the shown panels. The build runs inside the
 * engine's load, so Awake is held back until every field is linked.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// Builds each scene's objects as its scene file would: names, tags, parents, components and the fields the inspector links.
public static class Scenes
{
    /// <summary>
    /// Panels are kept in creation order, so a scene's first entry is the first GameObject field
    /// Link was given.
    /// </summary>
    public static List<GameObject> panels = new List<GameObject>();

    /// <summary>
    /// Each name must be a public field of every script these are linked to, because Link looks
    /// them up by name.
    /// </summary>
    private static readonly string[] settingFields =
    {
        "MusicText", "SoundText", "SensitivityText", "FOVText",
        "MusicSlider", "SoundSlider", "SensitivitySlider", "FOVSlider",
        "MusicAudioMixer", "SoundAudioMixer"
    };

    public static void Build(string scene)
    {
        // The last scene's objects are destroyed on load, so its panels are dropped too.
        panels.Clear();
        if (scene == "MainMenu")
        {
            MainMenuScene();
        }
        else if (scene == "PlayerScene")
        {
            PlayerScene();
        }
        else if (scene == "Tutorial")
        {
            TutorialScene();
        }
    }

    private static void MainMenuScene()
    {
        SettingAssist set = Make("Settings", null, "Settings").AddComponent<SettingAssist>();
        set.settings = new Settings();
        set.multiplier = 1;

        GameObject canvas = Make("Canvas", null, "UI");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        Link(menu, canvas, "Menu", "StartMenu", "Settings", "Credits", "DeleteSave", "ResetSettingOBJ", "loadingScreenOBJ");
        // Only the first recorded panel stays active; the rest start hidden, so State lists just
        // that one as shown.
        foreach (GameObject panel in panels.Skip(1))
        {
            panel.SetActive(false);
        }
        menu.set = set;
        menu.levels = Make("LevelChanger").AddComponent<levelChanger>();
        // fadeToLevel gets its Animator from this same object.
        menu.levels.gameObject.AddComponent<Animator>();

        SettingsUI settingsUI = canvas.AddComponent<SettingsUI>();
        // The sliders and texts become children of the settings panel, so they hide with it.
        Link(settingsUI, menu.Settings, settingFields);
        settingsUI.set = set;
    }

    private static void PlayerScene()
    {
        GameObject player = Body(out GameObject camera);
        Player stats = player.AddComponent<Player>();

        GameObject canvas = Make("Canvas", null, "UI");
        UI ui = canvas.AddComponent<UI>();
        Link(ui, canvas, "HUD", "PauseMenu", "PauseMenuPS", "cheatInput");
        Link(ui, ui.HUD, "PlayerHealthBar", "PlayerFoodBar", "PlayerWaterBar");
        Link(ui, ui.PauseMenu, "MainPauseMenu", "SettingsMenu", "QuitMenu");
        Link(ui, ui.SettingsMenu, settingFields);
        // The settings and quit menus start hidden, so only the main pause menu shows whenever the
        // pause menu does.
        ui.SettingsMenu.SetActive(false);
        ui.QuitMenu.SetActive(false);
        ui.player = stats;
        ui.PlayerCamera = camera;
        MakeInventory(ui.HUD);
    }

    private static void TutorialScene()
    {
        GameObject player = Body(out GameObject camera);
        PlayerTutorial tutorial = player.AddComponent<PlayerTutorial>();
        tutorial.PlayerAnimation = player.AddComponent<Animator>();
        tutorial.PlayerCamera = camera;
        tutorial.StartRay = Make("StartRay", player);
        // The ray start sits at the camera's local height but on the body, so it turns with yaw
        // only.
        tutorial.StartRay.transform.localPosition = camera.transform.localPosition;

        GameObject canvas = Make("Canvas", null, "UI");
        TutorialUI ui = canvas.AddComponent<TutorialUI>();
        Link(ui, canvas, "PlayerHealthBar", "PlayerFoodBar", "PlayerWaterBar", "PauseMenu", "tutorialText", "textBackground", "Selranex");
        Link(ui, ui.PauseMenu, "MainPauseMenu", "SettingsMenu", "QuitMenu");
        Link(ui, ui.SettingsMenu, settingFields);
        Link(tutorial, canvas, "DeathBackground");
        tutorial.DeathBackground.SetActive(false);
        ui.player = tutorial;
        ui.PlayerCamera = camera;
        Sprite[] sprites = MakeInventory(canvas);

        //Two items straight ahead, an enemy to the right, the spawner's button to the left
        MakeItem(1, sprites, null).transform.position = new Vector3(0, 1.6f, 2);
        MakeItem(2, sprites, null).transform.position = new Vector3(0, 1.6f, 3);
        GameObject enemy = Make("Enemy");
        enemy.transform.position = new Vector3(2, 1.6f, 0);
        enemy.AddComponent<Collider>();
        enemy.AddComponent<BasicAI>();

        TutorialSpawner spawner = Make("TutorialSpawner").AddComponent<TutorialSpawner>();
        spawner.transform.position = new Vector3(-2, 1.6f, 0);
        // With no local offset, the button sits at the spawner's position, (-2, 1.6, 0).
        spawner.Button = Make("Button", spawner.gameObject, "TutorialButton");
        spawner.Button.AddComponent<Collider>();
        spawner.SpawnPos = Make("SpawnPos", spawner.gameObject).transform;
        // Offset from the unturned spawner, this puts spawns at (0, 1.6, 2), where Item 1 starts.
        spawner.SpawnPos.localPosition = new Vector3(2, 0, 2);
        GameObject prefabs = Make("Prefabs");
        // An inactive parent hides the template from FindObjectsOfType and raycasts; copies made
        // by Instantiate are roots and so are active.
        prefabs.SetActive(false);
        spawner.SpawnObject = MakeItem(3, sprites, prefabs);
    }

    private static GameObject Body(out GameObject camera)
    {
        GameObject player = Make("Player", null, "Player");
        player.AddComponent<CharacterController>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        move.speed = move.walkSpeed = 5;
        move.sprintSpeed = 10;
        player.AddComponent<CameraMove>();

        camera = Make("Main Camera", player);
        // Eye height 1.6 matches the items, the enemy and the button, so level rays from here
        // reach them.
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        camera.AddComponent<Camera>();
        // The body's CameraMove keeps the default MouseX mode and turns the body; the camera's own
        // CameraMove only pitches.
        camera.AddComponent<CameraMove>().axes = CameraMove.RotationAxes.MouseY;
        return player;
    }

    private static Sprite[] MakeInventory(GameObject hud)
    {
        Inventory inventory = Make("Inventory").AddComponent<Inventory>();
        // Index 0 stays null because an item ID of 0 marks an empty slot; IDs 1 to 3 index their
        // sprites.
        inventory.sprites = new Sprite[] { null, new Sprite { name = "Item 1" }, new Sprite { name = "Item 2" }, new Sprite { name = "Item 3" } };
        // There are four slots, one for each entry of Inventory.inventory, which AddItem fills by
        // the same index.
        inventory.slots = Enumerable.Range(0, 4).Select(i => Make("Slot " + i, hud).AddComponent<Image>()).ToArray();
        return inventory.sprites;
    }

    private static GameObject MakeItem(int id, Sprite[] sprites, GameObject parent)
    {
        GameObject gameObject = Make("Item " + id, parent);
        gameObject.AddComponent<Collider>();
        Item item = gameObject.AddComponent<Item>();
        item.ID = id;
        item.itemSprite = sprites[id];
        return gameObject;
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    //As the inspector links a field: a panel, a mixer, or a child object holding the field's component
    private static void Link(Component owner, GameObject parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            FieldInfo field = owner.GetType().GetField(name);
            object part;
            if (field.FieldType == typeof(GameObject))
            {
                part = Make(name, parent);
                panels.Add((GameObject)part);
            }
            else if (field.FieldType == typeof(AudioMixer))
            {
                part = new AudioMixer { name = name };
            }
            else
            {
                // Any other field type, such as Text or Slider, gets a new child that carries that
                // component.
                part = Make(name, parent).AddComponent(field.FieldType);
            }
            field.SetValue(owner, part);
        }
    }
}
