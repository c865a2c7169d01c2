/*
 * Drives the main menu. Button handlers switch which panel GameObject is active, and the Screens
 * field records the open panel so Escape knows whether to close settings or credits. It shares a
 * SettingAssist: settings are loaded when the settings panel opens and saved when Escape leaves
 * it. Games start either by deleting the player save and fading to the cutscene, or by loading the
 * play or tutorial scene directly.
 */
using CustomFunctions;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject Menu;
    public GameObject StartMenu;
    public GameObject Settings;
    public GameObject Credits;
    public GameObject DeleteSave;
    public GameObject ResetSettingOBJ;

    public SettingAssist set;

    public levelChanger levels;

    [Space(10)]
    public GameObject loadingScreenOBJ;
   
    public MenuScreens Screens;

    /// <summary>
    /// Only SETTINGS and CREDITS change what Escape does in Update; MAIN makes Escape do nothing.
    /// </summary>
    public enum MenuScreens
    {
        MAIN,
        SETTINGS,
        CREDITS
    }

    public void Start()
    {
        CustomCursor.SetCursor(true, CursorLockMode.None);
    }

    private void Update()
    {
        //Back From Settings
        if (Input.GetKeyDown(KeyCode.Escape) && Screens == MenuScreens.SETTINGS)
        {
            Menu.SetActive(true);
            Settings.SetActive(false);

            Screens = MenuScreens.MAIN;
            // Within this class, settings are written to disk only on this Escape path.
            set.SaveSettings();
        }

        //Back From Credits
        if (Input.GetKeyDown(KeyCode.Escape) && Screens == MenuScreens.CREDITS)
        {
            Menu.SetActive(true);
            Credits.SetActive(false);

            Screens = MenuScreens.MAIN;
        }

        // Delete removes the settings file at any time. The values in memory stay until
        // LoadSettings runs again, which then finds no file and applies defaults.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            File.Delete(Application.persistentDataPath + "/settings.secret");
            Debug.Log("Deleted");
        }
    }

    //Main Menu Methods
    public void StartButton()
    {
        StartMenu.SetActive(true);
        Menu.SetActive(false);
    }

    public void NewGame()
    {
        // Removing the save first means the new game starts with no stored player data;
        // File.Delete does not throw when the file is already absent.
        File.Delete(Application.persistentDataPath + "/player.dta");
        loadingScreenOBJ.SetActive(true);
        levels.fadeToLevel("CutSceneOne");
    }
    public void LoadGame()
    {
        loadingScreenOBJ.SetActive(true);
        SceneManager.LoadScene("PlayerScene");
    }

    public void ReturnToMainMenu()
    {
        StartMenu.SetActive(false);
        Menu.SetActive(true);
    }

    public void TutorialStartButton()
    {
        loadingScreenOBJ.SetActive(true);
        SceneManager.LoadScene("Tutorial");
        
    }

    public void SettingsButton()
    {
        Menu.SetActive(false);
        Settings.SetActive(true);

        Screens = MenuScreens.SETTINGS;

        set.LoadSettings();
    }

    public void CreditsButton()
    {
        Menu.SetActive(false);
        Credits.SetActive(true);
        Screens = MenuScreens.CREDITS;
            
    }

    //Delete save file
    public void DeleteSaveButton()
    {
        DeleteSave.SetActive(true);
    }

    public void YesDelete()
    {
        File.Delete(Application.persistentDataPath + "/player.dta");
        DeleteSave.SetActive(false);
    }

    public void NoDelete()
    {
        DeleteSave.SetActive(false);
    }

    //Delete setting settings
    public void ResetSettings()
    {
        ResetSettingOBJ.SetActive(true);
    }

    public void YesReset()
    {
        File.Delete(Application.persistentDataPath + "/settings.secret");
        // Reloading right after the delete finds no file, so SetSettings applies the defaults:
        // music and sound -10, sensitivity 3, FOV 60.
        set.LoadSettings();
        ResetSettingOBJ.SetActive(false);
    }

    public void NoReset()
    {
        ResetSettingOBJ.SetActive(false);
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Maps an index to the multiplier that SettingAssist copies onto the Player in PlayerScene: 0
    /// gives 2, 1 gives 1, 2 gives 0.5. Any other value leaves the multiplier unchanged.
    /// </summary>
    public void SetDifficulty(int dif)
    {
        switch(dif)
        {
            case 0:
                set.multiplier = 2;
                break;

            case 1:
                set.multiplier = 1;
                break;

            case 2:
                set.multiplier = 0.5f;
                break;
        }
    }
    
}
