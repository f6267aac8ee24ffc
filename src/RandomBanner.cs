using UnityEngine;

/// <summary>
/// Shows exactly one banner from the list, chosen at random on start, and hides the rest.
/// </summary>
public class RandomBanner : MonoBehaviour {

    public GameObject[] banners;
	void Start () {
        int i = (int)(Random.value * banners.Length);
        for(int j =0; j < banners.Length;j++){
            banners[j].SetActive(i == j);
        }
	}

}
