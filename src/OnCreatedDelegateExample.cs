using UnityEngine;
using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour
{
	/// <summary>
	/// Awake runs before any Start, so the delegate is registered ahead of pool creation.
	/// </summary>
	private void Awake()
	{
		// We have to tag our method to let the PoolManager know
		// (technically this has to happen before the pool is created).
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
	}
	
	// Our delegate that will be run after the pool is instantiated.  It has to
	// have the exact signature of SpawnPoolsDict.OnCreatedDelegate.
	public void RunMe(SpawnPool pool)
	{
		Debug.Log("Delegate ran for pool " + pool.poolName);
	}
}
