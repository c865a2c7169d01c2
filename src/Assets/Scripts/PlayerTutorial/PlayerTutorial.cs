/*
 * Runs the player's per-frame behaviour in the tutorial scene. Each Update first casts a ray to
 * handle left clicks: picking up Item objects into the static Inventory, damaging BasicAI targets,
 * or spawning from a TutorialSpawner on TutorialButton-tagged objects. It then clamps health, food
 * and water to their limits, plays the death animation at zero health, and sets PlayerMove speed
 * from Left Shift. SetSettings depends on the SettingAssist that Start finds by tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class PlayerTutorial : MonoBehaviour
{
    [Space(10)]
    public GameObject PlayerCamera;
    public GameObject StartRay;
    /// <summary>
    /// Set true only while the ray hits an Item and false for BasicAI or other hits; a
    /// TutorialButton hit or no hit at all leaves it unchanged.
    /// </summary>
    public bool HittingSomething;
    public GameObject DeathBackground;

    [Space(10)]
    public Animator PlayerAnimation;

    [HideInInspector]
    public SettingAssist set;

    public float Health = 100f;
    public float MaxHealth = 100f;
    public float Damage = 5f;

    [Space(10)]
    public float Food = 100f;
    public float MaxFood = 100;

    [Space(10)]
    public float Water = 100;
    public float MaxWater = 100;

    public List<string> TutorialStrings = new List<string>();

    private void Start()
    

    {
        // If no object carries the Settings tag, set stays unassigned and only a warning is
        // logged.
        if (GameObject.FindGameObjectWithTag("Settings"))
        {
            set = GameObject.FindGameObjectWithTag("Settings").GetComponent<SettingAssist>();
        }
        else
        {   
            Debug.LogWarning("Settings object does not exist. Please try starting at the main menu.");
        }
        
    }

    void Update()
    {
        Interact();

        //Health
        if (Health > MaxHealth)
        {
            Health = MaxHealth;
        }
        else if (Health <= 0)
        {
            // Die runs again on every frame while health stays at or below zero, which only
            // re-sets the animator flag.
            Die();
        }

        //Food
        if (Food < 0)
        {
            Food = 0;
        }
        else if (Food > MaxFood)
        {
            Food = MaxFood;
        }

        //Water
        if (Water < 0)
        {
            Water = 0;
        }
        else if (Water > MaxWater)
        {
            Water = MaxWater;
        }

        //Sprint and Walking
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Because Sprint or Walk runs every frame, speed returns to walkSpeed on the first
            // frame after Left Shift is released.
            Sprint();
        }
        else if (!Input.GetKey(KeyCode.LeftShift))
        {
            Walk();
        }
    }

    public bool CheckForFullInventory()
    {
        // Only the first four slots are checked, and a slot holding 0 counts as empty, so the
        // inventory is full only when all four are non-zero.
        for (int i = 0; i < 4; i++)
        {
            if (Inventory.inventory[i] == 0)
            {
                return false;
            }
        }

        return true;
    }
 

    public void Die()
    {
        PlayerAnimation.SetBool("isDead", true);
    }

    public void Interact()
    {
        RaycastHit hit;

        // The ray starts at StartRay but points along the camera's forward direction, reaching at
        // most 4 units.
        if (Physics.Raycast(StartRay.transform.position, PlayerCamera.transform.forward, out hit, 4f))
        {

            if (hit.collider.GetComponent<Item>() != null)
            {
                HittingSomething = true;

                if (Input.GetMouseButtonDown(0))
                {
                    // When every slot is taken, the click does nothing and the item stays in the
                    // scene.
                    if (!CheckForFullInventory())
                    {
                        Inventory.AddItem(hit.collider.GetComponent<Item>().ID, hit.collider.GetComponent<Item>().itemSprite);
                        // The item is destroyed only after its ID and sprite have been passed to
                        // Inventory.
                        Destroy(hit.collider.gameObject);
                    }
                }
                
            }
            else if (hit.collider.GetComponent<BasicAI>())
            {
                HittingSomething = false;

                if (Input.GetMouseButtonDown(0))
                {
                    hit.collider.GetComponent<BasicAI>().TakeDamage(Damage);
                }
                
            }
            else if (hit.collider.tag == "TutorialButton")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    hit.collider.GetComponentInParent<TutorialSpawner>().SpawnItem();
                }
            }
            else
            {
                HittingSomething = false;
            }
        }
    }

    private void Sprint()
    {
        GetComponent<PlayerMove>().speed = GetComponent<PlayerMove>().sprintSpeed;
    }

    private void Walk()
    {
        GetComponent<PlayerMove>().speed = GetComponent<PlayerMove>().walkSpeed;
    }

    /// <summary>
    /// IDs 1 to 3 map to the same index in Inventory.allSprites, so id 2 returns allSprites[2]; any
    /// other id, including 0, returns null.
    /// </summary>
    public static Sprite SetSprite(int id)
    {
        switch (id)
        {
            case 1:
                return Inventory.allSprites[1];

            case 2:
                return Inventory.allSprites[2];

            case 3:
                return Inventory.allSprites[3];
        }

        return null;
    }

    public void SetSettings(float music, float sound, float sensitivity, float fov)
    {
        UI ui = GetComponentInChildren<UI>();

        set.settings.music = music;
        set.settings.sound = sound;
        set.settings.sensitivity = sensitivity;
        set.settings.fov = fov;

        // The sliders are updated to match the stored settings so the menu shows the values just
        // applied.
        ui.MusicSlider.value = music;
        ui.SoundSlider.value = sound;
        ui.SensitivitySlider.value = sensitivity;
        ui.FOVSlider.value = fov;
    }

    
    public void returnToMainMenu()
    {
        Debug.Log("WOAH!");
        SceneManager.LoadScene("MainMenu");
    }
}
