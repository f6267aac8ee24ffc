using UnityEngine;
using PathologicalGames;
public class OnSpawnedExample : MonoBehaviour
{
	// SpawnPools will call these methods on the spawned object if it has a
	// script attached that implements one or both methods.
	void OnSpawned(SpawnPool pool)
	{
		Debug.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", this.name, pool.poolName));
	}
	
	/// <summary>
	/// Runs each time the instance returns to its pool, so a reused object logs again.
	/// </summary>
	void OnDespawned(SpawnPool pool)
	{
		Debug.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", this.name, pool.poolName));
	}
}
