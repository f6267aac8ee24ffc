/*
 * On start, activates one banner chosen at random and deactivates all the others; Min covers
 * Random.value reaching 1.
 */
using UnityEngine;

public class RandomBanner : MonoBehaviour {

    public GameObject[] banners;
	void Start () {
        int i = (int)Mathf.Min(Random.value * banners.Length, banners.Length - 1);
        for(int j =0; j < banners.Length;j++){
            banners[j].SetActive(i == j);
        }
	}

}
