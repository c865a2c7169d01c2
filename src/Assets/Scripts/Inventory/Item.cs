/*
 * Holds an item's ID and sprite, the pair Inventory.AddItem takes.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int ID;
    public Sprite itemSprite;
}
