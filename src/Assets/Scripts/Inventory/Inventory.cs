using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public static int[] inventory = new int[4];
    public static Sprite[] allSprites;

    //Set in the scene: sprites indexed by item ID, and one image a slot
    public Sprite[] sprites;
    public Image[] slots;

    private static Image[] slotImages;

    private void Awake()
    {
        inventory = new int[4];
        allSprites = sprites;
        slotImages = slots;
    }

    public static void AddItem(int id, Sprite sprite)
    {
        for (int i = 0; i < inventory.Length; i++)
        {
            if (inventory[i] == 0)
            {
                inventory[i] = id;
                slotImages[i].sprite = sprite;
                return;
            }
        }
    }
}
