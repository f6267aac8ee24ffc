// Stand-in for spine-unity's SkeletonRenderer, SkeletonAnimation and the Slot.SetColor extension (global
// namespace). Each component gets its own Skeleton (and AnimationState) when made and again in Awake, so
// copies of a prefab do not share them.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	public string initialSkinName;
	public Spine.Skeleton skeleton = new Spine.Skeleton();

	protected virtual void Awake()
	{
		skeleton = new Spine.Skeleton();
		if (!string.IsNullOrEmpty(initialSkinName))
			skeleton.SetSkin(initialSkinName);
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state = new Spine.AnimationState();
	public float timeScale = 1f;
	public bool loop;

	protected override void Awake()
	{
		base.Awake();
		state = new Spine.AnimationState();
	}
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
