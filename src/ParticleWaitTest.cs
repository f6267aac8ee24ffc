using UnityEngine;
using System.Collections;
using PathologicalGames;

// Spawns a ParticleSystem after each interval, waits until it has faded,
// then spawns another one that is despawned after 2 seconds, and spawns
// a third one before the next loop.
public class ParticleWaitTest : MonoBehaviour {
		// The name of the pool to spawn from.
		public string particlesPoolName;
		public ParticleSystem particleSystemPrefab;
		public float spawnInterval = 0.25f;
		
		IEnumerator Start () {
			// Looked up once, so the named pool must already exist when Start runs.
			SpawnPool particlesPool = PoolManager.Pools[ particlesPoolName ];

			// Assign these locally just for a slight performance gain.
			ParticleSystem prefab = this.particleSystemPrefab;
			// Every spawn uses the prefab's own position and rotation, not this object's.
			Vector3 prefabXform = particleSystemPrefab.transform.position;
			Quaternion prefabRot = particleSystemPrefab.transform.rotation;

			while(true) {
				yield return new WaitForSeconds(spawnInterval);

				// .Spawn() will return whatever Component is attached to the
				// prefab.  When you're done you usually Despawn() it's transform
				// which happens to be a property of the Component.
				ParticleSystem emitter = particlesPool.Spawn( prefab, prefabXform, prefabRot );

				// IsAlive(true) includes child systems, so this waits until they fade too.
				while( emitter.IsAlive( true ) ) {
					// Polls every 3 seconds, so the next spawn can trail the fade by up to 3
					// seconds.
					yield return new WaitForSeconds( 3 );
				}
				
				// Despawn with a delay, passing the transform and a wait time.
				ParticleSystem inst = particlesPool.Spawn( prefab, prefabXform, prefabRot );
				particlesPool.Despawn( inst.transform, 2 );
				
				// Matches the 2-second despawn delay, so the third spawn comes after that despawn.
				yield return new WaitForSeconds(2);

				particlesPool.Spawn( prefab, prefabXform, prefabRot );
			}
		}	
}
