// Stand-in for the rewarded-video ad service: a shown video counts as not watched unless a test itself
// called SetWatched(true). Cleared when the host resets.
using UnityEngine;

public static class RewardedVideo
{
	static bool watched;

	static RewardedVideo()
	{
		EngineHost.Resetting += () => watched = false;
	}

	public static void Show(System.Action<bool> done)
	{
		done(watched);
	}

	// Test only.
	public static void SetWatched(bool flag)
	{
		watched = flag;
	}
}
