/// <summary>
/// Signature shared by the three update events of ISkeletonAnimation, each receiving a
/// SkeletonRenderer.
/// </summary>
public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
