/*
 * Moves this object back and forth between two transforms' local positions with linear
 * interpolation while moving is set.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    public Transform firstTransform;
    public Transform secondTransform;
    public float moveSpeed;
    public bool goUp;
    public bool moving;
    protected float time;
    protected Transform stTr;
    protected Transform destTr;

    /// <summary>
    /// Awake always starts with a leg from the first to the second transform, whatever goUp is set
    /// to.
    /// </summary>
    void Awake()
    {
        stTr = firstTransform;
        destTr = secondTransform;
    }

    void Update()
    {
        if (moving)
        {
            // Each leg takes 1 divided by moveSpeed seconds; at moveSpeed 0.5 that is 2 seconds.
            time += Time.deltaTime * moveSpeed;
            // When a leg ends, start and destination swap and time resets to 0, so the object
            // continues from the point it just reached.
            if (time >= 1f)
            {
                goUp = !goUp;
                if (goUp)
                {
                    stTr = firstTransform;
                    destTr = secondTransform;
                }
                else
                {
                    destTr = firstTransform;
                    stTr = secondTransform;
                }

                time = 0f;
            }

            transform.localPosition = Vector3.Lerp(stTr.localPosition, destTr.localPosition, time);
        }
    }
}
