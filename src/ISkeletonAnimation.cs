/// <summary>
/// Exposes a Spine skeleton, three bone-update events that share one delegate type, and a
/// LateUpdate entry point.
/// </summary>
public interface ISkeletonAnimation {
	Spine.Skeleton Skeleton { get; }
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	void LateUpdate();
}
