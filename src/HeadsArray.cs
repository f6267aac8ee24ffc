using UnityEngine;

public class HeadsArray : MonoBehaviour
{
    public ElementSkin[] elems;
    public int defaultSkinIndex;


    /// <summary>
    /// Random.value can return 1, so the index is held below the array length.
    /// </summary>
    public ElementSkin getRandomSkin()
    {
        int index = (int)Mathf.Min(Random.value * elems.Length, elems.Length - 1);
        return elems[index];
    }

    public ElementSkin getDefaultSkin()
    {
        return elems[defaultSkinIndex];
    }

}
