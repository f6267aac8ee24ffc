// Stand-in for the Spine runtime's AnimationState and TrackEntry (namespace Spine): keeps the animation
// name and loop flag set on each track; nothing is animated.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public readonly string animationName;
		public readonly bool loop;

		public TrackEntry(string animationName, bool loop)
		{
			this.animationName = animationName;
			this.loop = loop;
		}
	}

	public class AnimationState
	{
		protected readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry(animationName, loop);
		}

		public void ClearTrack(int trackIndex)
		{
			tracks.Remove(trackIndex);
		}

		// The entry playing on the track, or null.
		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry e;
			tracks.TryGetValue(trackIndex, out e);
			return e;
		}
	}
}
