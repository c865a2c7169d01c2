/*
 * Instantiates SpawnObject at SpawnPos's position, using this object's rotation, each time
 * SpawnItem is called, and logs each spawn.
 */
using UnityEngine;

public class TutorialSpawner : MonoBehaviour
{
    public GameObject SpawnObject;
    public Transform SpawnPos;
    
    public GameObject Button;

    public void SpawnItem()
    {
        Instantiate(SpawnObject, SpawnPos.position, transform.rotation);
        Debug.Log("Spawn");
    }
}
