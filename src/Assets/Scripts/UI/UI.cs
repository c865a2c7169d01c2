using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using CustomFunctions;

public class UI : MonoBehaviour {

	//UI Elements
	public RectTransform PlayerHealthBar;
	public RectTransform PlayerFoodBar;
	public RectTransform PlayerWaterBar;
	[Space(10)]
	public GameObject HUD;
	public ParticleSystem PauseMenuPS;
	public GameObject PauseMenu;
	public GameObject MainPauseMenu;
	public GameObject SettingsMenu;
	public GameObject QuitMenu;
	[Space(10)]
	//Player Vars
	public Player player;
	public GameObject PlayerCamera;
	public InputField cheatInput;
	//Setting Vars
	public Text MusicText;
	public Text SoundText;
	public Text SensitivityText;
	public Text FOVText;
	[Space(10)]
	public Slider MusicSlider;
	public Slider SoundSlider;
	public Slider SensitivitySlider;
	public Slider FOVSlider;
	public AudioMixer MusicAudioMixer;
	public AudioMixer SoundAudioMixer;
	public SettingAssist set;
	public bool isPaused;

	void Start () {
		// Needs an object tagged "Settings" carrying a SettingAssist in the scene.
		set = GameObject.FindGameObjectWithTag ("Settings").GetComponent<SettingAssist> ();
		PauseMenu.SetActive (false);//Disable Gameobjects
		CustomCursor.SetCursor (false, CursorLockMode.Locked);

		set.SetSettings (set.settings.music, set.settings.sound, set.settings.sensitivity, set.settings.fov);
	}

	// Update is called once per frame
	void Update () {
		UpdateUI ();//call UpdateUI fuction

		// Escape is handled in order. It pauses when unpaused, and unpauses only when no submenu
		// is open. Otherwise it backs out of Settings or Quit to the main pause menu.
		if (Input.GetKeyDown (KeyCode.Escape) && !isPaused) {
			Pause ();
		} else if (Input.GetKeyDown (KeyCode.Escape) && isPaused && !SettingsMenu.activeInHierarchy && !QuitMenu.activeInHierarchy) {
			UnPause ();
		} else if (Input.GetKeyDown (KeyCode.Escape) && isPaused && SettingsMenu.activeInHierarchy) {
			SettingsMenu.SetActive (false);
			MainPauseMenu.SetActive (true);
		} else if (Input.GetKeyDown (KeyCode.Escape) && isPaused && QuitMenu.activeInHierarchy) {
			MainPauseMenu.SetActive (true);
			QuitMenu.SetActive (false);
		}
	}

	public void UpdateUI(){//Update UI element size scale based on player status
		float health = player.Health / player.MaxHealth;
		float food = player.Food / player.MaxFood;
		float water = player.Water / player.MaxWater;

		Vector3 hb = PlayerHealthBar.transform.localScale;//Vector Scale tmps
		Vector3 fb = PlayerFoodBar.transform.localScale;
		Vector3 wb = PlayerWaterBar.transform.localScale;

		// Only the x scale follows the ratio, so 50 of 100 health draws the bar at half width. y
		// and z are kept.
		PlayerHealthBar.transform.localScale = new Vector3 (health, hb.y, hb.z);//Set scale
		PlayerFoodBar.transform.localScale = new Vector3 (food, fb.y, fb.z);
		PlayerWaterBar.transform.localScale = new Vector3 (water, wb.y, wb.z);
	}

	public void SetMusicVolume (float musicVolume){
		MusicAudioMixer.SetFloat ("MusicVolume", musicVolume);//set mixer volume
		MusicSlider.value = musicVolume;//update slider value
		// Maps the mixer level (-80 to 0) to a percentage, so -20 gives 25 here and the label
		// shows 75%, and 0 shows 100%. The scale is linear in the mixer value.
		float per = Mathf.Round ((musicVolume / -80) * 100);//get the percentage instead of -80 to 0
		MusicText.text = "Music: " + (100-per) + "%";//update UI text

		// Stores the raw mixer value, not the displayed percentage.
		set.settings.music = musicVolume;
	}

	public void SetSoundVolume (float soundVolume){
		SoundAudioMixer.SetFloat ("SoundVolume", soundVolume);//set mixer volume
		SoundSlider.value = soundVolume;//update slider value
		float per = Mathf.Round ((soundVolume / -80) * 100);//get the percentage instead of -80 to 0
		SoundText.text = "Sound: " + (100 - per) + "%";//update UI text

		set.settings.sound = soundVolume;
	}

	public void SetSensitivity (float sensitivity){
		// Both axes on both CameraMove components get the same value so they stay in step.
		player.GetComponent<CameraMove>().sensitivityX = sensitivity;//set player sens X
		player.GetComponent<CameraMove>().sensitivityY = sensitivity;//set player sens Y
		PlayerCamera.GetComponent<CameraMove>().sensitivityX = sensitivity;//set player camera sens X
		PlayerCamera.GetComponent<CameraMove>().sensitivityY = sensitivity;//set player camera sens Y
		// Rounds to one decimal for display only, so 2.345 shows as 2.3. The stored value is
		// unrounded.
		SensitivityText.text = "Sensitivity: " + Mathf.Round (sensitivity * 10f) / 10f;//round the number and update the text
		SensitivitySlider.value = sensitivity;//update slider value

		set.settings.sensitivity = sensitivity;//save to settings instance
	}

	public void SetFOV (float fov){
		PlayerCamera.GetComponent<Camera>().fieldOfView = fov;//set camera FOV
		FOVText.text = "Field of View: " + Mathf.Round (fov * 10f) / 10f;//round the number and update the text
		FOVSlider.value = fov;//update slider value

		set.settings.fov = fov;//save to settings instance
	}

	public void Cheats (string input){
		if (input == "Code_1") {//redeem the codes
			player.Health = player.MaxHealth;
			player.Food = player.MaxFood;
			player.Water = player.MaxWater;
		} else if(input == "Code_2"){
		}

		// The field is cleared whether or not the code matched.
		cheatInput.text = string.Empty;//empty the input
	}

	public void Pause (){
		// Update still runs at a time scale of 0, which lets Escape keep working while paused.
		Time.timeScale = 0f;//Freeze Game (Time)
		// Both CameraMove components must be toggled together, or looking around would still
		// partly work while paused.
		player.GetComponent<CameraMove> ().enabled = false;//disable player camera (stop them looking around)
		PlayerCamera.GetComponent<CameraMove> ().enabled = false;
		HUD.SetActive (false);//disable HUD UI
		PauseMenuPS.Play ();//plauy background particle (esthetic)
		isPaused = true;//enable isPaused bool
		PauseMenu.SetActive (true);//enable pause menu UI
		SettingsMenu.SetActive (false);
		CustomCursor.SetCursor (true, CursorLockMode.None);
	}

	public void UnPause (){
		Time.timeScale = 1f;//Unfreeze Game (Time)
		player.GetComponent<CameraMove> ().enabled = true;//enable player camera (let them move)
		PlayerCamera.GetComponent<CameraMove> ().enabled = true;
		HUD.SetActive (true);//enable HUD UI
		PauseMenuPS.Stop ();//stop background particle (esthetic)
		isPaused = false;//disable isPaused bool
		PauseMenu.SetActive (false);//disable pause menu UI
		SettingsMenu.SetActive (false);
		CustomCursor.SetCursor (false, CursorLockMode.Locked);
	}

	public void Settings (){
		SettingsMenu.SetActive (true);//enable settings
		MainPauseMenu.SetActive (false);//disable main pause menu UI
	}

	public void Quit (){
		MainPauseMenu.SetActive (false);//disable pause menu UI
		QuitMenu.SetActive (true);//enable quit menu UI
	}

	public void QuitYes(){
		// Time.timeScale is global and survives scene loads, so it must be reset before loading or
		// the main menu would stay frozen.
		Time.timeScale = 1f;//unfreeze game
		player.GetComponent<Player>().Save();//save game
		SceneManager.LoadScene ("MainMenu");//load fron main menu
	}

	public void QuitNo(){
		MainPauseMenu.SetActive (true);//enable pause menu UI
		QuitMenu.SetActive (false);//disable quit menu UI
	}
}
