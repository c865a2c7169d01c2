/*
 * Enemy health: TakeDamage subtracts the damage and destroys the object at zero or below.
 */
using UnityEngine;

public class BasicAI : MonoBehaviour
{
    public float Health = 10f;

    public void TakeDamage(float damage)
    {
        Health -= damage;

        if (Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
