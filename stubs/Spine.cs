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
		internal float delay, time;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> current = new(), next = new();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			next.Remove(trackIndex);
			return current[trackIndex] = new TrackEntry { Name = animationName, Loop = loop };
		}

		// Starts delay seconds after the track's current animation started.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) =>
			next[trackIndex] = new TrackEntry { Name = animationName, Loop = loop, delay = delay };

		public TrackEntry GetCurrent(int trackIndex) => current.GetValueOrDefault(trackIndex);

		public void Update(float delta)
		{
			foreach (var (track, entry) in current) {
				entry.time += delta;
				if (next.TryGetValue(track, out var queued) && entry.time >= queued.delay) {
					queued.time = entry.time - queued.delay;
					current[track] = queued;
					next.Remove(track);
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
