/*
 * Spawns totalAmount objects in waves of amountPerWave, every spawnRate seconds, at spawnPosition
 * with a random offset. The object that brings the count to totalAmount is kept as lastMob. Once
 * it is destroyed, Update calls endTriggerPlayer.EndAction once. StartSpawn also opens a
 * DoorController on the same object, if there is one.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
	#region Public Variables



	#endregion

	#region Private Variables

	[SerializeField]
	private bool spawnOnStart;
	[SerializeField]
	private GameObject[] objects;
	[SerializeField]
	private int totalAmount;
	[SerializeField]
	private int amountPerWave;
	[SerializeField]
	private float spawnRate;
	[SerializeField]
	private Transform spawnPosition;
	[SerializeField]
	private float randomRange = 0.0f;
	[SerializeField]
	private TriggerEvent endTriggerPlayer; // Optional

	private int amountSpawned = 0;
	private GameObject lastMob;
	private bool startedSpawn;

	#endregion

	#region Unity Methods

	void Start()
	{
		if (spawnOnStart)
			StartSpawn();
	}

	void Update()
	{
		// Unity reports destroyed objects as null, and startedSpawn is set only when the final
		// object spawns, so EndAction waits for it.
		if (startedSpawn && lastMob == null && endTriggerPlayer != null)
		{
			startedSpawn = false;
			endTriggerPlayer.EndAction();
		}
	}


	#endregion

	
	
	#region ObjectSpawner Methods

	public void StartSpawn()
	{
		// Cancelling first keeps repeated StartSpawn calls from stacking repeating timers.
		CancelInvoke();
		InvokeRepeating("Spawn", spawnRate, spawnRate);
		if (GetComponent<DoorController>() != null)
			GetComponent<DoorController>().Open();
	}

	Vector3 RandomPosition(float range)
	{
		// The offset lies in a square of half-width range, and range 0 keeps the exact spawn
		// point.
		float x = UnityEngine.Random.Range(-range, range);
		float y = UnityEngine.Random.Range(-range, range);
		return new Vector3(x, y, 0);
	}

	void Spawn()
	{
		// For example, with totalAmount 4 and amountPerWave 2, two waves spawn and the third tick
		// stops the repeat.
		if (amountSpawned >= totalAmount)
		{
			CancelInvoke();
			return;
		}

		for (int i = 0; i < amountPerWave; i++)
		{
			int r = 0;
			// With a single entry, the random pick is skipped and that entry is always used.
			if (objects.Length > 1)
				r = UnityEngine.Random.Range(0, objects.Length);
			GameObject newObject = Instantiate(objects[r], spawnPosition.position + RandomPosition(randomRange), Quaternion.identity);
			amountSpawned++;
			if (amountSpawned == totalAmount)
			{
				lastMob = newObject;
				startedSpawn = true;
			}
			
		}
	}
	#endregion
	
}
