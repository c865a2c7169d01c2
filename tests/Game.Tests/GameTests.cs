/*
 * Drives the game end to end: each test starts it afresh with Program.Start and a save folder of
 * its own, then sends it text commands through Play. The commands are button handlers, keys, mouse
 * and movement axes, "wait" seconds and "click". The tests then check panels, components, scene
 * names, mixer values, save files and the static Inventory.inventory. Parallel runs are turned off
 * for the assembly because the tests share static state such as Inventory.inventory, SceneManager,
 * Time.timeScale and Cursor.visible. That state is only correct when one game runs at a time.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at MainMenu with its own save folder, and plays it through the example's scenes.
public class GameTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" format gives a distinct folder name for each test class instance. xUnit
    /// makes one instance per test, so save files never leak between tests.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs before every test, so each one begins at the main menu with nothing carried over from
    /// the previous test.
    /// </summary>
    public GameTests()
    {
        Program.Start(folder);
    }

    /// <summary>
    /// The recursive delete removes the folder together with every save and settings file the test
    /// wrote.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Commands run strictly in the given order. Later ones rely on the panels or scene that
    /// earlier ones opened.
    /// </summary>
    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Do(line);
        }
    }

    /// <summary>
    /// Gives null when no live object of the type exists. ClickingAnEnemyDamagesItUntilItIsRemoved
    /// relies on this to see that the enemy is gone.
    /// </summary>
    private static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// False both when the named panel is inactive and when no panel has that name, so a misspelt
    /// name reads as hidden.
    /// </summary>
    private static bool Shown(string panel) => Scenes.panels.Any(p => p.name == panel && p.activeInHierarchy);

    private static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// An unset mixer parameter yields NaN instead of 0, so an assertion against any number fails
    /// rather than passing by accident.
    /// </summary>
    private static float Volume(AudioMixer mixer, string name) => mixer.GetFloat(name, out float value) ? value : float.NaN;

    private string SaveFile(string name) => Path.Combine(folder, name);

    [Fact]
    public void MenuScreensOpenAndGoBackAndQuitEnds()
    {
        Assert.True(Cursor.visible);
        // Only the start panel is open afterwards, so opening a sub-menu also hides the main menu.
        Play("MainMenu.StartButton");
        Assert.True(Shown("StartMenu") && !Shown("Menu"));
        Play("MainMenu.ReturnToMainMenu", "MainMenu.CreditsButton");
        Assert.True(Shown("Credits") && !Shown("Menu") && !Shown("StartMenu"));
        // Escape from the credits returns to the main menu instead of leaving the game.
        Play("Escape");
        Assert.True(Shown("Menu") && !Shown("Credits"));
        Play("MainMenu.QuitButton");
        // Quitting is checked through the Application.quitting flag, since the test process itself
        // keeps running.
        Assert.True(Application.quitting);
    }

    [Fact]
    public void SettingsShowDefaultsTakeSlidersAndSaveOnEscape()
    {
        // The slider value reaches both the slider and the mixer's "MusicVolume" parameter.
        Play("MainMenu.SettingsButton", "SettingsUI.SetMusicVolume -20");
        SettingsUI ui = Find<SettingsUI>();
        Assert.Equal(new[] { "Music: 50%", "Sound: 75%", "Sensitivity: 3", "Field of View: 60" },
            new[] { ui.MusicText.text, ui.SoundText.text, ui.SensitivityText.text, ui.FOVText.text });
        Assert.Equal(-20, ui.MusicSlider.value);
        Assert.Equal(-20, Volume(ui.MusicAudioMixer, "MusicVolume"));
        Play("Escape");
        Assert.True(Shown("Menu") && !Shown("Settings"));
        // After Escape the settings file already holds the new music value, so Escape is what
        // saves it.
        Assert.Equal(-20, JsonUtility.FromJson<Settings>(File.ReadAllText(SaveFile("settings.secret"))).music);
    }

    [Fact]
    public void SettingsFileIsReadAndAnUnreadableOneGivesTheDefaults()
    {
        // The file is written before the settings panel opens, so the panel must read it from disk
        // when it opens.
        File.WriteAllText(SaveFile("settings.secret"), "{\"music\":-40,\"sound\":0,\"sensitivity\":5,\"fov\":90}");
        Play("MainMenu.SettingsButton");
        Assert.Equal("Music: 0%", Find<SettingsUI>().MusicText.text);
        Play("Escape");
        // A file that is not JSON must not break the panel: reopening falls back to the default
        // text.
        File.WriteAllText(SaveFile("settings.secret"), "not json");
        Play("MainMenu.SettingsButton");
        Assert.Equal("Music: 75%", Find<SettingsUI>().MusicText.text);
    }

    [Fact]
    public void ResetSettingsAsksThenDeletesAndTheDeleteKeyDeletes()
    {
        // FOV 90 is saved by Escape, and the panel is reopened before the reset is asked for.
        Play("MainMenu.SettingsButton", "SettingsUI.SetFOV 90", "Escape", "MainMenu.SettingsButton", "MainMenu.ResetSettings");
        Assert.True(Shown("ResetSettingOBJ"));
        // Declining only closes the prompt and keeps the file.
        Play("MainMenu.NoReset");
        Assert.True(!Shown("ResetSettingOBJ") && File.Exists(SaveFile("settings.secret")));
        Play("MainMenu.ResetSettings", "MainMenu.YesReset");
        Assert.True(!Shown("ResetSettingOBJ") && !File.Exists(SaveFile("settings.secret")));
        // After the reset the slider shows the default FOV of 60, the same default shown in the
        // settings test.
        Assert.Equal(60, Find<SettingsUI>().FOVSlider.value);
        // Escape saves the settings again, as the settings test shows, so the file being gone
        // afterwards rests on the Delete key.
        Play("Escape", "Delete");
        Assert.False(File.Exists(SaveFile("settings.secret")));
    }

    /// <summary>
    /// Difficulty 0 maps to multiplier 2, 1 to 1 and 2 to 0.5, so a higher difficulty gives a
    /// smaller multiplier.
    /// </summary>
    [Theory]
    [InlineData(0, 2f)]
    [InlineData(1, 1f)]
    [InlineData(2, 0.5f)]
    public void EachDifficultySetsItsMultiplier(int difficulty, float multiplier)
    {
        Play("MainMenu.SetDifficulty " + difficulty);
        Assert.Equal(multiplier, Find<SettingAssist>().multiplier);
    }

    [Fact]
    public void DifficultyReachesThePlayerAndDividesTheDrain()
    {
        // "wait 1" advances the game by one second, so food and water drain once over that span.
        Play("MainMenu.SetDifficulty 0", "MainMenu.LoadGame", "wait 1");
        Player player = Find<Player>();
        Assert.Equal(2, player.multiplier);
        // With multiplier 2 the expected value is 100 − 0.5 × 1 / 2 = 99.75: a drain of 0.5 over
        // one second, divided by 2.
        Assert.Equal(100 - 0.5f * 1 / 2, player.Food, 3);
        Assert.Equal(100 - 0.5f * 1 / 2, player.Water, 3);
    }

    [Fact]
    public void NewGameDeletesTheSaveAndFadesToTheCutScene()
    {
        // Any existing save is enough here; the content is never read.
        File.WriteAllText(SaveFile("player.dta"), "{}");
        Play("MainMenu.NewGame");
        Assert.False(File.Exists(SaveFile("player.dta")));
        Assert.True(Shown("loadingScreenOBJ"));
        Assert.True(Find<levelChanger>().GetComponent<Animator>().GetBool("FadeOut"));
        // The scene is still MainMenu at 0.9 seconds and is CutSceneOne at 1.0 second, which pins
        // the fade length to one second.
        Play("wait 0.9");
        Assert.Equal("MainMenu", Scene);
        Play("wait 0.1");
        Assert.Equal("CutSceneOne", Scene);
    }

    [Fact]
    public void LoadGameGivesBackTheSavedPositionStatsAndInventory()
    {
        // The player walks forward for half a second and is set to 40 health, so position and
        // stats differ from a fresh start.
        Play("MainMenu.LoadGame", "axis Vertical 1", "wait 0.5", "axis Vertical 0", "Player.Health 40", "Escape");
        // The slots are empty, so AddItem puts ID 2 into slot 0 and shows sprite 2 there.
        Inventory.AddItem(2, Inventory.allSprites[2]);
        Player player = Find<Player>();
        (Vector3 position, float food) = (player.transform.position, player.Food);
        // QuitYes saves, and LoadGame then builds a new Player from that save.
        Play("UI.Quit", "UI.QuitYes", "MainMenu.LoadGame");
        player = Find<Player>();
        // Positions are compared as text, which the stub formats to two decimals. Float noise
        // smaller than that cannot fail the test.
        Assert.Equal(position.ToString(), player.transform.position.ToString());
        // Water is expected to equal food after the walk, since both started at 100 and drained
        // over the same time.
        Assert.Equal(new[] { 40, food, food }, new[] { player.Health, player.Food, player.Water });
        Assert.Equal(new[] { 2, 0, 0, 0 }, Inventory.inventory);
        Assert.Equal("Item 2", Find<Inventory>().slots[0].sprite.name);
    }

    [Fact]
    public void DeleteSaveAsksThenDeletesTheSave()
    {
        File.WriteAllText(SaveFile("player.dta"), "{}");
        Play("MainMenu.DeleteSaveButton");
        Assert.True(Shown("DeleteSave"));
        // Declining keeps player.dta; only YesDelete removes it.
        Play("MainMenu.NoDelete");
        Assert.True(!Shown("DeleteSave") && File.Exists(SaveFile("player.dta")));
        Play("MainMenu.DeleteSaveButton", "MainMenu.YesDelete");
        Assert.True(!Shown("DeleteSave") && !File.Exists(SaveFile("player.dta")));
    }

    [Fact]
    public void TutorialButtonLoadsTheTutorial()
    {
        Play("MainMenu.TutorialStartButton");
        Assert.Equal("Tutorial", Scene);
        Assert.NotNull(Find<PlayerTutorial>());
    }

    [Fact]
    public void HudBarsScaleToThePlayersStats()
    {
        Play("MainMenu.LoadGame", "Player.Health 50");
        // Health 50 gives an x scale of 0.5, the bar's width as health over 100.
        Assert.Equal(0.5f, Find<UI>().PlayerHealthBar.transform.localScale.x);
    }

    [Fact]
    public void SavedSettingsApplyInGameAndThePauseSlidersChangeThem()
    {
        Play("MainMenu.SettingsButton", "SettingsUI.SetSensitivity 5", "SettingsUI.SetFOV 90", "Escape", "MainMenu.LoadGame");
        UI ui = Find<UI>();
        // One sensitivity setting feeds two CameraMove components: the player's for X and the
        // camera's for Y. FOV goes to the Camera.
        Assert.Equal(new[] { 5f, 5f, 90f }, new[] { ui.player.GetComponent<CameraMove>().sensitivityX,
            ui.PlayerCamera.GetComponent<CameraMove>().sensitivityY, ui.PlayerCamera.GetComponent<Camera>().fieldOfView });
        Assert.Equal("Sensitivity: 5", ui.SensitivityText.text);
        // The pause menu's own slider changes the music text and the mixer, just as the main
        // menu's slider does.
        Play("Escape", "UI.Settings", "UI.SetMusicVolume -40");
        Assert.Equal("Music: 50%", ui.MusicText.text);
        Assert.Equal(-40, Volume(ui.MusicAudioMixer, "MusicVolume"));
    }

    [Fact]
    public void EscapePausesResumesAndLeavesTheSubMenus()
    {
        Play("MainMenu.LoadGame", "Escape");
        UI ui = Find<UI>();
        // Pausing stops time and both camera controls, so the mouse cannot turn the view behind
        // the menu.
        Assert.True(Time.timeScale == 0 && !ui.player.GetComponent<CameraMove>().enabled && !ui.PlayerCamera.GetComponent<CameraMove>().enabled);
        Assert.True(!ui.HUD.activeInHierarchy && ui.PauseMenuPS.isPlaying && Cursor.visible && ui.PauseMenu.activeInHierarchy);
        Play("UI.Settings");
        Assert.True(ui.SettingsMenu.activeInHierarchy && !ui.MainPauseMenu.activeInHierarchy);
        // Escape from a pause sub-menu goes back to the main pause menu and keeps the game paused.
        // Only Escape from the main pause menu resumes, as at the end of this test.
        Play("Escape");
        Assert.True(ui.isPaused && ui.MainPauseMenu.activeInHierarchy && !ui.SettingsMenu.activeInHierarchy);
        Play("UI.Quit");
        Assert.True(ui.QuitMenu.activeInHierarchy && !ui.MainPauseMenu.activeInHierarchy);
        Play("Escape");
        Assert.True(ui.isPaused && ui.MainPauseMenu.activeInHierarchy && !ui.QuitMenu.activeInHierarchy);
        Play("UI.Quit", "UI.QuitNo");
        Assert.True(ui.MainPauseMenu.activeInHierarchy && !ui.QuitMenu.activeInHierarchy);
        Play("Escape");
        Assert.True(Time.timeScale == 1 && ui.player.GetComponent<CameraMove>().enabled && ui.HUD.activeInHierarchy);
        Assert.True(!ui.PauseMenuPS.isPlaying && !Cursor.visible && !ui.PauseMenu.activeInHierarchy);
    }

    [Fact]
    public void CheatCodeOneRefillsTheStatsAndTheFieldEmpties()
    {
        Play("MainMenu.LoadGame", "Player.Health 10", "Player.Water 5");
        UI ui = Find<UI>();
        // An unknown code leaves health at 10 but still empties the field.
        ui.cheatInput.text = "Code_9";
        Play("UI.Cheats Code_9");
        Assert.True(ui.player.Health == 10 && ui.cheatInput.text == "");
        ui.cheatInput.text = "Code_1";
        Play("UI.Cheats Code_1");
        // Water is checked with a small margin instead of an exact 100.
        Assert.True(ui.player.Health == 100 && ui.player.Water > 99.9f && ui.cheatInput.text == "");
    }

    [Fact]
    public void QuitYesSavesAndLoadsTheMainMenu()
    {
        Play("MainMenu.LoadGame", "Escape", "UI.Quit", "UI.QuitYes");
        Assert.True(File.Exists(SaveFile("player.dta")));
        Assert.Equal("MainMenu", Scene);
        // Time runs again after quitting from the paused game, so the main menu is not left
        // frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AxesMoveSpaceJumpsAndTheMouseTurnsAndPitches()
    {
        // 0.18 seconds of forward input moves the body to z = 1 to three decimal places.
        Play("MainMenu.LoadGame", "axis Vertical 1", "wait 0.18", "axis Vertical 0");
        Transform body = Find<Player>().transform;
        Assert.Equal(1, body.position.z, 3);
        // Space lifts the body at once, and one second later it is back on the ground at y = 0.
        Play("Space");
        Assert.True(body.position.y > 0);
        Play("wait 1");
        Assert.Equal(0, body.position.y);
        Play("axis Mouse X 2", "axis Mouse X 0", "axis Mouse Y 30", "axis Mouse Y 0");
        // Mouse X only turns the body: 2 gives 6 degrees, twice the default sensitivity of 3 shown
        // in the settings test.
        Assert.Equal(6, body.localEulerAngles.y);
        // Mouse Y pitches the camera, not the body, to a negative x angle.
        Assert.Equal(-60, Find<Camera>().transform.localEulerAngles.x);
    }

    [Fact]
    public void TutorialStepsGoFromKeysToMouseToTheClosingText()
    {
        Play("MainMenu.TutorialStartButton");
        TutorialUI ui = Find<TutorialUI>();
        Assert.StartsWith("Welcome", ui.tutorialText.text);
        // "wait 0.02" lets a frame pass so the tutorial can move to its next text.
        Play("W", "wait 0.02");
        Assert.StartsWith("Try moving the camera", ui.tutorialText.text);
        Play("axis Mouse X 1", "wait 0.02");
        Assert.StartsWith("Well done", ui.tutorialText.text);
        // The closing text is still shown at 2.9 seconds and gone at 3.0 seconds, along with its
        // background and Selranex.
        Play("wait 2.9");
        Assert.True(ui.tutorialText.enabled);
        Play("wait 0.1");
        Assert.True(!ui.tutorialText.enabled && !ui.textBackground.activeInHierarchy && !ui.Selranex.enabled);
    }

    [Fact]
    public void TutorialStepsOnlyMoveForwardInOrder()
    {
        // Mouse movement before any key does not count, so the tutorial stays at step 0.
        Play("MainMenu.TutorialStartButton", "axis Mouse X 1", "axis Mouse X 0");
        TutorialUI ui = Find<TutorialUI>();
        Assert.Equal(0, ui.Step);
        // W advances to step 1, and D on the same step adds nothing.
        Play("W", "D");
        Assert.Equal(1, ui.Step);
        // The mouse advances to step 2, and a later W does not move the step back.
        Play("axis Mouse X 1", "W");
        Assert.Equal(2, ui.Step);
    }

    [Fact]
    public void ClickingAnItemPutsItInTheFirstEmptySlot()
    {
        Play("MainMenu.TutorialStartButton", "click");
        // The first empty slot is slot 0, so the item's ID 1 lands there with sprite "Item 1".
        Assert.Equal(new[] { 1, 0, 0, 0 }, Inventory.inventory);
        Assert.Equal("Item 1", Find<Inventory>().slots[0].sprite.name);
        // After the pickup the Item found carries ID 2. With a full inventory it stays at 1, as
        // the next test shows.
        Assert.Equal(2, Find<Item>().ID);
    }

    [Fact]
    public void AFullInventoryLeavesTheItem()
    {
        Play("MainMenu.TutorialStartButton");
        // No slot is 0, so AddItem's loop ends without writing anything.
        Inventory.inventory = new[] { 3, 3, 3, 3 };
        Play("click");
        Assert.Equal(1, Find<Item>().ID);
        Assert.Equal(new[] { 3, 3, 3, 3 }, Inventory.inventory);
    }

    [Fact]
    public void ClickingAnEnemyDamagesItUntilItIsRemoved()
    {
        // Turning 30 on Mouse X aims the click at the enemy, and one click leaves it at 5 health.
        Play("MainMenu.TutorialStartButton", "axis Mouse X 30", "axis Mouse X 0", "click");
        Assert.Equal(5, Find<BasicAI>().Health);
        Play("click");
        // The second click removes the enemy entirely, so Find gives null.
        Assert.Null(Find<BasicAI>());
    }

    [Fact]
    public void ClickingTheTutorialButtonSpawnsItsObjectAtItsPosition()
    {
        // Turning −30 aims the click at the tutorial button instead.
        Play("MainMenu.TutorialStartButton", "axis Mouse X -30", "axis Mouse X 0", "click");
        Item spawned = UnityEngine.Object.FindObjectsOfType<Item>().Single(i => i.ID == 3);
        // The spawned item with ID 3 is at (0, 1.6, 2) in the stub's two-decimal format.
        Assert.Equal("(0, 1.6, 2)", spawned.transform.position.ToString());
    }

    [Fact]
    public void LeftShiftSprintsAndLettingGoWalks()
    {
        Play("MainMenu.TutorialStartButton", "LeftShift");
        PlayerMove move = Find<PlayerMove>();
        // While LeftShift is held, speed is the sprint speed. A frame later, with the key
        // released, it drops back to walking speed.
        Assert.Equal(move.sprintSpeed, move.speed);
        Play("wait 0.02");
        Assert.Equal(move.walkSpeed, move.speed);
    }

    [Fact]
    public void TutorialStatsAreClampedAndZeroHealthDies()
    {
        // Out-of-range values are clamped: food −5 becomes 0, and water 500 and health 150 become
        // 100.
        Play("MainMenu.TutorialStartButton", "PlayerTutorial.Food -5", "PlayerTutorial.Water 500", "PlayerTutorial.Health 150");
        PlayerTutorial player = Find<PlayerTutorial>();
        Assert.Equal(new[] { 0f, 100f, 100f }, new[] { player.Food, player.Water, player.Health });
        Assert.False(player.PlayerAnimation.GetBool("isDead"));
        // Only health reaching 0 sets the "isDead" animator flag. Food at 0 does not.
        Play("PlayerTutorial.Health 0");
        Assert.True(player.PlayerAnimation.GetBool("isDead"));
    }

    [Fact]
    public void TutorialSlidersSetTheirSettingsAndEscapeLeaves()
    {
        // The tutorial sliders drive the same mixer, sensitivity and FOV targets as the in-game
        // pause settings.
        Play("MainMenu.TutorialStartButton", "TutorialUI.SetMusicVolume -40", "TutorialUI.SetSensitivity 2", "TutorialUI.SetFOV 80");
        TutorialUI ui = Find<TutorialUI>();
        Assert.True(ui.MusicText.text == "Music: 50%" && ui.MusicSlider.value == -40 && Volume(ui.MusicAudioMixer, "MusicVolume") == -40);
        Assert.Equal(new[] { 2f, 2f, 80f }, new[] { ui.player.GetComponent<CameraMove>().sensitivityX,
            ui.PlayerCamera.GetComponent<CameraMove>().sensitivityY, ui.PlayerCamera.GetComponent<Camera>().fieldOfView });
        Play("Escape");
        // Escape in the tutorial leaves for the main menu instead of opening a pause menu.
        Assert.Equal("MainMenu", Scene);
    }
}
