/*
 * Runs a timed spawner for moving targets and ducks. A one-second clock counts seconds of play
 * while HUDmanager.gameStarted is true, and a tenth-second tick maps that count onto a movement
 * speed. Once StartSpawn is called, SpawnTarget runs every spawnRate seconds. Each spawn picks a
 * kind, a prefab and a spawn point at random, copies sprite sorting from the spawn point, and
 * hands the current speed to the clone's MoveTarget. Clones are renamed so ShootManager can tell
 * ducks from targets.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Whole seconds of play; only ElapsedClock increments it, and UpdateSpeed reads it.
	/// </summary>
	[HideInInspector] public int elapsedTime = 0;
	public Transform targetsParent;
	public GameObject[] targetPrefab;
	public GameObject[] duckPrefab;
	public Transform[] targetSpawnPoints;
	public Transform[] duckSpawnPoints;
	/// <summary>
	/// Starts equal to the 0–9 second band in UpdateSpeed.
	/// </summary>
	private float currentSpeed = 1.6f;
	/// <summary>
	/// Read only when StartSpawn schedules the repeat, so changing it later leaves the interval as
	/// it was.
	/// </summary>
	private float spawnRate = 1.35f;

	/// <summary>
	/// ShootManager compares a hit object's name to these to pick achievements, so renaming them
	/// changes which counters advance.
	/// </summary>
	public static string duckCloneName = "Duck";
	public static string targetCloneName = "Target";
	
	private void Start()
	{
		// The clock ticks every second after a one-second delay, and UpdateSpeed runs every 0.1 s,
		// so a new speed band applies within a tenth of a second.
		InvokeRepeating("ElapsedClock", 1, 1);
		InvokeRepeating("UpdateSpeed", 1, .1f);
	}
	
	public void StartSpawn()
	{
		// The first spawn comes after 0.01 s, then one every spawnRate seconds; each call
		// schedules its own repeat.
		InvokeRepeating("SpawnTarget", .01f, spawnRate);
	}

	/// <summary>
	/// Bands are tested from the highest down, so the first match wins; for example, elapsedTime 45
	/// fails &gt;= 50 and matches &gt;= 40, giving 3.5. Only objects spawned afterwards get the new
	/// speed.
	/// </summary>
	private void UpdateSpeed()
	{
		if (elapsedTime >= 200)
		{
			currentSpeed = 5f;
		}
		else if (elapsedTime >= 150)
		{
			currentSpeed = 4.9f;
		}
		else if (elapsedTime >= 130)
		{
			currentSpeed = 4.8f;
		}
		else if (elapsedTime >= 110)
		{
			currentSpeed = 4.7f;
		}
		else if (elapsedTime >= 90)
		{
			currentSpeed = 4.6f;
		}
		else if (elapsedTime >= 70)
		{
			currentSpeed = 4.5f;
		}
		else if (elapsedTime >= 50)
		{
			currentSpeed = 4f;
		}
		else if (elapsedTime >= 40)
		{
			currentSpeed = 3.5f;
		}
		else if (elapsedTime >= 30)
		{
			currentSpeed = 3f;
		}
		else if (elapsedTime >= 20)
		{
			currentSpeed = 2.5f;
		}
		else if (elapsedTime >= 10)
		{
			currentSpeed = 2f;
		}
		else if (elapsedTime >= 0)
		{
			currentSpeed = 1.6f;
		}				
	}
	
	private void SpawnTarget()
	{
		// The integer Random.Range excludes its maximum, so this yields 0–9: values 0–2 (3 in 10)
		// spawn a target and 3–9 spawn a duck.
		int spawnOption = Random.Range(0, 10);
		
		int targetIndex = Random.Range(0, targetPrefab.Length);
		int duckIndex = Random.Range(0, duckPrefab.Length);
		
		// Both kinds are resolved on every call, so all four arrays need at least one entry;
		// indexing an empty array at 0 throws.
		int targetSpawnPointN = Random.Range(0, targetSpawnPoints.Length);
		int duckSpawnPointN = Random.Range(0, duckSpawnPoints.Length);

		GameObject target = targetPrefab[targetIndex];
		GameObject duck = duckPrefab[duckIndex];
		
		Transform targetSpawnPoint = targetSpawnPoints[targetSpawnPointN];
		Transform duckSpawnPoint = duckSpawnPoints[duckSpawnPointN];
		
		if(spawnOption < 3)
		{
			GameObject spawnedTarget = Instantiate(target, targetSpawnPoint.position, Quaternion.identity);
			spawnedTarget.transform.SetParent(targetsParent);
			spawnedTarget.name = targetCloneName;
			spawnedTarget.GetComponent<MoveTarget>().speed = currentSpeed;
			// The spawn point's own SpriteRenderer supplies the layer and order, so each spawn
			// point sets the depth of what appears there.
			spawnedTarget.GetComponent<SpriteRenderer>().sortingLayerName = targetSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
			spawnedTarget.GetComponent<SpriteRenderer>().sortingOrder = targetSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			spawnedTarget.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sortingLayerName = targetSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
			// The child is placed one order below its parent so it draws behind it.
			spawnedTarget.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sortingOrder = (targetSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingOrder) -1;
		}
		else
		{
			GameObject spawnedDuck = Instantiate(duck, duckSpawnPoint.position, Quaternion.identity);
			spawnedDuck.transform.SetParent(targetsParent);
			spawnedDuck.name = duckCloneName;
			spawnedDuck.GetComponent<MoveTarget>().speed = currentSpeed;
			spawnedDuck.GetComponent<SpriteRenderer>().sortingLayerName = duckSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
			spawnedDuck.GetComponent<SpriteRenderer>().sortingOrder = duckSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			spawnedDuck.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = duckSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
			spawnedDuck.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = (duckSpawnPoint.gameObject.GetComponent<SpriteRenderer>().sortingOrder) -1;
		}
	}
	
	private void ElapsedClock()
	{
		// The clock runs from Start but only counts while the game is started.
		if (HUDmanager.gameStarted) elapsedTime++;
	}
}
