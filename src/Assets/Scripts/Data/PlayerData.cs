/*
 * Serializable snapshot of player state: position as three floats, survival stats, difficulty
 * multiplier, time of day, and an item array that starts with four slots.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public float playerTransform_X;
    public float playerTransform_Y;
    public float playerTransform_Z;

    public float food;
    public float water;
    public float health;

    public float multiplier;

    public float timeOfDay;
    public int[] items = new int[4];
}
