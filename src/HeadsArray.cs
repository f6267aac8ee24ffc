using UnityEngine;

public class HeadsArray : MonoBehaviour
{
    public ElementSkin[] elems;
    public int defaultSkinIndex;


    /// <summary>
    /// Random.value can return 1, in which case the index would equal the array length.
    /// </summary>
    public ElementSkin getRandomSkin()
    {
        int index = (int)(Random.value * elems.Length);
        return elems[index];
    }

    public ElementSkin getDefaultSkin()
    {
        return elems[defaultSkinIndex];
    }

}
