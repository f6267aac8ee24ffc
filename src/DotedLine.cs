/*
 * Draws a dotted line of pooled dots from a start transform toward a destination transform,
 * tinting each dot from startColor to destColor by its distance from the start. Start fetches the
 * pool, show() fixes the step direction and lays the first dot, and each updateLine call first
 * trims dots that overshoot the destination, then adds dots until the line reaches it, then sets
 * yaw and colors. checkRemoveDot refreshes tDist, the start-to-destination distance that
 * checkSpawnDot and updateColors read, so the order inside updateLine matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using System;

public class Dot : MonoBehaviour
{
    public PackedSprite dotSprite;
}

public class DotedLine : MonoBehaviour
{
    public Transform startTransform;
    public Transform destTransform;
    public float dotDistance = 0.2f;
    public float showTime = 0.2f;
    public float minDestDistance = 0.15f;
    public GameObject dotPrefab;
    public float nextDotTimeout = 0.01f;
    public float distColorModifier = 6f;
    public Color startColor = Color.white;
    public Color destColor = Color.red;

    protected float currentDotDistance = 0;
    protected float lastSpawnTime = 0f;
    protected string dotsPoolName = "DotsPool";
    protected SpawnPool dotsPool;
    protected float dist;
    protected Vector3 spawnDir;
    protected List<Dot> dots;
    protected bool spawned = false;
    protected float dDist;
    protected float tDist;
    protected int index;
    protected PackedSprite destElementSprite;

    public void show()
    {
        spawned = false;
        dots = new List<Dot>();

        // spawnDir is computed only here, so later dots keep stepping along this direction even if
        // the destination moves; only the length of the line follows it.
        dist = Vector3.Distance(destTransform.localPosition, startTransform.localPosition);
        spawnDir = destTransform.localPosition - startTransform.localPosition;
        spawnDir.Normalize();
        spawnDir *= dotDistance;
        // Shortening by minDestDistance leaves a gap before the destination.
        dist -= minDestDistance;
        spawnDot(startTransform.localPosition, 0f, dist);
        lastSpawnTime = Time.time;
        destElementSprite = destTransform.GetComponent<PackedSprite>();
    }

    protected void checkSpawnDot()
    {
        // Spawning goes on while the last dot is more than one step short of the limit. With tDist
        // 1.0, minDestDistance 0.15 and dotDistance 0.2 the limit is 0.65, so dots land at 0, 0.2,
        // 0.4, 0.6 and 0.8, and 0.8 stays within the 0.85 removal bound.
        if (dots.Count > 0)
        {
            Transform tl = dots[dots.Count - 1].transform;
            dDist = Vector3.Distance(tl.transform.localPosition, startTransform.localPosition);
            while (dDist < tDist - minDestDistance - dotDistance)
            {
                Vector3 ppos = tl.transform.localPosition + spawnDir;
                spawnDot(ppos, dDist + spawnDir.magnitude, tDist);
                tl = dots[dots.Count - 1].transform;
                dDist = Vector3.Distance(tl.transform.localPosition, startTransform.localPosition);
            }
        }
        else
            spawnDot(startTransform.localPosition, 0, 1);
    }

    protected void checkRemoveDot()
    {
        // Only the newest dot is examined each pass, and removal repeats while it lies beyond
        // tDist minus minDestDistance; on an empty list the loop does not run and tDist keeps its
        // last value.
        index = dots.Count - 1;
        while (index >= 0)
        {
            Transform tl = dots[index].transform;
            dDist = Vector3.Distance(tl.transform.localPosition, startTransform.localPosition);
            tDist = Vector3.Distance(destTransform.localPosition, startTransform.localPosition);
            // Passing tDist as both distance and maximum gives a fraction of 1, so the destination
            // sprite is always set to destColor.
            updateColor(destElementSprite, tDist, tDist);

            if (dDist > tDist - minDestDistance)
            {
                dots.RemoveAt(dots.Count - 1);
                dotsPool.Despawn(tl);
                index = dots.Count - 1;
            }
            else
                break;
        }
    }

    public void updateLine(Quaternion rotation)
    {
        checkRemoveDot();
        checkSpawnDot();
        updateRotation(rotation);
        updateColors();
    }

    protected void updateColors()
    {
        float cdist = 0;
        for (int i = 0; i < dots.Count; i++)
        {
            cdist = Vector3.Distance(dots[i].transform.localPosition, startTransform.localPosition);
            updateColor(dots[i].dotSprite, cdist, tDist);
        }
    }

    protected void updateRotation(Quaternion rot)
    {
        // Only the yaw of the given rotation is kept, so dots turn about the Y axis alone.
        Vector3 euler = new Vector3(0, rot.eulerAngles.y, 0);
        for (int i = 0; i < dots.Count; i++)
            dots[i].transform.eulerAngles = euler;
    }

    /// <summary>
    /// Each dot goes back to the pool and the list is emptied, so a later updateLine starts again
    /// from the start point.
    /// </summary>
    public void hideLine()
    {
        for (int i = dots.Count - 1; i >= 0; i--)
            dotsPool.Despawn(dots[i].transform);
        dots.Clear();
    }

    /// <summary>
    /// Coroutine that returns one dot to the pool after the given delay.
    /// </summary>
    protected IEnumerator scheduledRemoveDot(Transform tr, float time)
    {
        yield return new WaitForSeconds(time);
        dotsPool.Despawn(tr);
    }

    protected void spawnDot(Vector3 localPos, float dist, float maxd)
    {
        Transform tr = dotsPool.Spawn(dotPrefab);
        // Parenting to this object keeps the dots in the same local space as the start and
        // destination positions used for distances.
        tr.parent = transform;
        tr.localPosition = localPos;
        Dot dt = tr.GetComponent<Dot>();
        updateColor(dt.dotSprite, dist, maxd);
        dots.Add(dt);
    }

    protected void updateColor(PackedSprite dt, float dist, float maxd)
    {
        // Color.Lerp clamps the fraction to 0..1, so dots past maxd still get destColor.
        dt.SetColor(Color.Lerp(startColor, destColor, dist / maxd));
    }

    void Start () 
    {
        dotsPool = PoolManager.Pools[dotsPoolName];
        dots = new List<Dot>();
	}
}
