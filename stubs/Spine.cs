// Stand-in for the Spine runtime (Spine, Spine.Unity): the animation state's tracks and queue, with
// no skeleton data and no drawing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public string Name;
		public bool Loop;
		internal int track;
		internal float delay, time;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
		readonly List<TrackEntry> queue = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			queue.RemoveAll(e => e.track == trackIndex);
			return current[trackIndex] = new TrackEntry { Name = animationName, Loop = loop, track = trackIndex };
		}

		// Starts delay seconds after the track's current animation started.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = new TrackEntry { Name = animationName, Loop = loop, track = trackIndex, delay = delay };
			queue.Add(entry);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) => current.GetValueOrDefault(trackIndex);

		public void Update(float delta)
		{
			foreach (var entry in current.Values) {
				entry.time += delta;
			}
			foreach (var next in queue.ToArray()) {
				TrackEntry playing = GetCurrent(next.track);
				if (playing == null || playing.time >= next.delay) {
					queue.Remove(next);
					next.time = playing == null ? 0 : playing.time - next.delay;
					current[next.track] = next;
				}
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Spine.AnimationState state = new Spine.AnimationState();

		void Update()
		{
			state.Update(Time.deltaTime);
		}
	}
}
