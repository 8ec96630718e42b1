/*
 * Each press of O destroys the object spawned before and spawns the next prefab from the list at
 * this position.
 */
using UnityEngine;

public class TestSpawner : MonoBehaviour
{
    [SerializeField] GameObject[] objToSpawn;
    int currentIdx = 0;
    GameObject lastSpawnedObj;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            if(lastSpawnedObj != null)
            {
                Destroy(lastSpawnedObj);
            }
            lastSpawnedObj = Instantiate(objToSpawn[currentIdx], transform.position, Quaternion.identity);
            currentIdx++;
            // Wraps back to the start; with three prefabs the order is 0, 1, 2, 0.
            if(currentIdx >= objToSpawn.Length)
            {
                currentIdx = 0;
            }
        }
    }
}
