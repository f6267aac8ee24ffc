/*
 * Clones a player's skin parts onto placeholder transforms and switches the face and shirt between
 * team sides. applyTo instantiates each source part at its placeholder's position, parents it
 * beside the placeholder and copies its scale, then points the field at the clone, so setSide
 * after applyTo changes the clones rather than the sources.
 */
using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    public ElementSkin shirtSkin;
    public ElementSkin face;
    public ElementSkin legLeft;
    public ElementSkin legRight;
    public ElementSkin glovesSkin;

    public void applyTo(Transform headP, Transform shirtP, Transform leftLP, Transform rightLP, Transform lH, Transform rH)
    {
        // Clones use identity rotation, so they do not copy the placeholder's rotation.
        GameObject go = Instantiate(face.gameObject, headP.position, Quaternion.identity);
        go.transform.parent = headP.transform.parent;
        go.transform.localScale = headP.transform.localScale;
        // Replacing the field means a second applyTo call would clone these clones.
        face = go.GetComponent<ElementSkin>();

        go = Instantiate(shirtSkin.gameObject, shirtP.position, Quaternion.identity);
        go.transform.parent = shirtP.transform.parent;
        go.transform.localScale = shirtP.transform.localScale;
        shirtSkin = go.GetComponent<ElementSkin>();

        go = Instantiate(legLeft.gameObject, leftLP.position, Quaternion.identity);
        go.transform.parent = leftLP.transform.parent;
        go.transform.localScale = leftLP.transform.localScale;
        legLeft = go.GetComponent<ElementSkin>();

        go = Instantiate(legRight.gameObject, rightLP.position, Quaternion.identity);
        go.transform.parent = rightLP.transform.parent;
        go.transform.localScale = rightLP.transform.localScale;
        legRight = go.GetComponent<ElementSkin>();

        // Gloves are made only when both hand placeholders are given; the glove clones are not
        // stored in any field, so setSide does not affect them.
        if (lH != null && rH != null)
        {
            go = Instantiate(glovesSkin.gameObject, lH.position, Quaternion.identity);
            go.transform.parent = lH.transform.parent;
            // Setting the local position after parenting places the glove at the hand's local
            // position under the same parent.
            go.transform.localPosition = lH.localPosition;
            go.transform.localScale = lH.transform.localScale;

            go = Instantiate(glovesSkin.gameObject, rH.position, Quaternion.identity);
            go.transform.parent = rH.transform.parent;
            go.transform.localPosition = rH.localPosition;
            go.transform.localScale = rH.transform.localScale;

            ElementSkin esk = go.GetComponent<ElementSkin>();
            // Only the right-hand glove is mirrored, so the two gloves face opposite ways.
            esk.flip();
        }
    }

    /// <summary>
    /// Only face and shirt change with the side; the legs keep the variant they were cloned with.
    /// </summary>
    public void setSide(TeamSide ts)
    {
        face.setSide(ts);
        shirtSkin.setSide(ts);
    }
}
