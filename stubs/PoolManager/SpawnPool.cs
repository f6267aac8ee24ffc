// Stand-in for PathologicalGames PoolManager's SpawnPool: registers itself under poolName in Awake;
// Spawn reuses a despawned instance of the prefab or instantiates one under the pool, activates it and
// sends it OnSpawned(pool); Despawn sends OnDespawned(pool), deactivates it and keeps it for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PathologicalGames
{
	public sealed class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		// Every instance made by this pool and its prefab; the despawned ones per prefab; the spawned ones.
		readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
		readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>();
		readonly HashSet<Transform> spawned = new HashSet<Transform>();

		void Awake()
		{
			PoolManager.Pools.add(this);
		}

		public Transform Spawn(GameObject prefab)
		{
			return spawn(prefab, false, Vector3.zero, Quaternion.identity);
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			ParticleSystem ps = spawn(prefab.gameObject, true, pos, rot).GetComponent<ParticleSystem>();
			ps.Play();
			return ps;
		}

		public AudioSource Spawn(AudioSource prefab)
		{
			return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
		}

		public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
		{
			AudioSource src = spawn(prefab.gameObject, true, pos, rot).GetComponent<AudioSource>();
			src.Play();
			return src;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
				return;
			send(instance, "OnDespawned");
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			despawned[prefabOf[instance]].Add(instance);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(despawnLater(instance, seconds));
		}

		IEnumerator despawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}

		Transform spawn(GameObject prefab, bool place, Vector3 pos, Quaternion rot)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free))
				despawned[prefab] = free = new List<Transform>();
			Transform t;
			if (free.Count > 0)
			{
				t = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				t = Instantiate(prefab).transform;
				t.parent = transform;
				prefabOf[t] = prefab;
			}
			if (place)
			{
				t.position = pos;
				t.rotation = rot;
			}
			t.gameObject.SetActive(true);
			spawned.Add(t);
			send(t, "OnSpawned");
			return t;
		}

		// Calls the named method, public or not, taking this pool, on every script of the instance and its children.
		void send(Transform instance, string message)
		{
			foreach (MonoBehaviour mb in instance.GetComponentsInChildren<MonoBehaviour>())
			{
				MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(SpawnPool) }, null);
				if (m != null)
					m.Invoke(mb, new object[] { this });
			}
		}
	}
}
