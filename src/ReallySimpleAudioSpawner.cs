/*
 * Uses the SpawnPool on the same object to spawn an audio instance every spawnInterval seconds at
 * a random pitch from 0.7 to 1.4. When musicPrefab is set, it also spawns the music three times:
 * it ends the first by despawning it and the other two by calling Stop.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour {
	public AudioSource prefab;
	public AudioSource musicPrefab;
	SpawnPool pool;
	public float spawnInterval = 2;
	
	void Start () {		
		pool = GetComponent<SpawnPool>();		
		StartCoroutine( Spawner() );
		
		if (musicPrefab != null)
			StartCoroutine( MusicSpawner() );
	}
	
	IEnumerator MusicSpawner () {
		AudioSource music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		// Despawn instantly the music with no fading time
		pool.Despawn(music.transform);
		
		yield return new WaitForSeconds(1);
		music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		// Here the instance is only stopped, not despawned.
		music.Stop();

		yield return new WaitForSeconds(1);
		music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		music.Stop();
	}

	IEnumerator Spawner() {
			while(true) {
				// Spawn simple audio once per interval.
				AudioSource spawnInstance = pool.Spawn(prefab, this.transform.position, this.transform.rotation);
				spawnInstance.pitch = UnityEngine.Random.Range(0.7f, 1.4f);
				yield return new WaitForSeconds(spawnInterval);
			}
	}
}
