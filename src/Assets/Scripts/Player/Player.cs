/*
 * Tracks the player's health, food and water. Each frame, food and water drain and are clamped to
 * their maxima, and health is capped. When player.dta exists in the save folder, Start restores
 * position, stats and inventory from it. Save writes the same fields back as JSON.
 */
using System.IO;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float Health = 100f;
    public float MaxHealth = 100f;

    [Space(10)]
    public float Food = 100f;
    public float MaxFood = 100;

    [Space(10)]
    public float Water = 100;
    public float MaxWater = 100;

    [Space(10)]
    public float multiplier = 1;
    public float DrainRate = 0.5f;

    private void Start()
    {
        if (File.Exists(Application.persistentDataPath + "/player.dta"))
        {
            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/player.dta"));

            transform.position = new Vector3(data.playerTransform_X, data.playerTransform_Y, data.playerTransform_Z);
            Food = data.food;
            Water = data.water;
            Health = data.health;
            multiplier = data.multiplier;

            foreach (int id in data.items)
            {
                if (id != 0)
                {
                    // Slots holding 0 are empty and are skipped; the others refill the inventory
                    // in order, using the sprite that PlayerTutorial.SetSprite gives.
                    Inventory.AddItem(id, PlayerTutorial.SetSprite(id));
                }
            }
        }
    }

    void Update()
    {
        //Food and water drain slower on easier difficulties
        Food -= DrainRate * Time.deltaTime / multiplier;
        Water -= DrainRate * Time.deltaTime / multiplier;

        // Health is only capped from above; nothing here keeps it at or above zero.
        if (Health > MaxHealth)
        {
            Health = MaxHealth;
        }

        Food = Mathf.Clamp(Food, 0, MaxFood);
        Water = Mathf.Clamp(Water, 0, MaxWater);
    }

    public void Save()
    {
        PlayerData data = new PlayerData();

        data.playerTransform_X = transform.position.x;
        data.playerTransform_Y = transform.position.y;
        data.playerTransform_Z = transform.position.z;
        data.food = Food;
        data.water = Water;
        data.health = Health;
        data.multiplier = multiplier;
        data.items = Inventory.inventory;

        File.WriteAllText(Application.persistentDataPath + "/player.dta", JsonUtility.ToJson(data));
    }
}
