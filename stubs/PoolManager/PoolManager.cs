// Stand-in for PathologicalGames PoolManager's PoolManager and SpawnPoolsDict: the registry of spawn pools
// by name, and the delegates to run when a pool of a given name is created. Cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			EngineHost.Resetting += Pools.clear;
		}
	}

	public class SpawnPoolsDict
	{
		public delegate void OnCreatedDelegate(SpawnPool pool);

		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		readonly Dictionary<string, OnCreatedDelegate> onCreated = new Dictionary<string, OnCreatedDelegate>();

		public SpawnPool this[string poolName]
		{
			get { return pools[poolName]; }
		}

		// Runs when the pool is created, or at once if it already is.
		public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
		{
			SpawnPool pool;
			if (pools.TryGetValue(poolName, out pool))
			{
				createdDelegate(pool);
				return;
			}
			OnCreatedDelegate d;
			onCreated.TryGetValue(poolName, out d);
			onCreated[poolName] = d + createdDelegate;
		}

		internal void add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
			OnCreatedDelegate d;
			if (onCreated.TryGetValue(pool.poolName, out d))
				d(pool);
		}

		internal void clear()
		{
			pools.Clear();
			onCreated.Clear();
		}
	}
}
