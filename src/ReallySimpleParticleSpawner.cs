using UnityEngine;
using System.Collections;
using PathologicalGames;

// Spawns a ParticleSystem from the named pool once per interval.
public class ReallySimpleParticleSpawner : MonoBehaviour {
		public string poolName;
		public ParticleSystem prefab;
		public float spawnInterval = 1;
	
		void Start () {
				StartCoroutine( ParticleSpawner() );
		}
	
		IEnumerator ParticleSpawner() {
				while(true) {
					// Spawn simple ParticleSystem once per interval from the poolName pool.
					PoolManager.Pools[ poolName ].Spawn( prefab, this.transform.position, this.transform.rotation );
					yield return new WaitForSeconds( spawnInterval );
				}
		}
}
