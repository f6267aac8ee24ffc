// Stand-in for spine-unity's SkeletonRenderer, SkeletonAnimation and the Slot.SetColor extension (global
// namespace). Each component makes its own Skeleton and AnimationState (they are not serialized, so a
// copy of a prefab gets new ones).
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	public string initialSkinName;
	public Spine.Skeleton skeleton = new Spine.Skeleton();
}

public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state = new Spine.AnimationState();
	public float timeScale = 1f;
	public bool loop;
}

public static class SkeletonExtensions
{
	public static void SetColor(this Spine.Slot slot, Color color)
	{
		slot.r = color.r;
		slot.g = color.g;
		slot.b = color.b;
		slot.a = color.a;
	}
}
