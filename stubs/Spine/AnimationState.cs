// Replaces the Spine runtime (namespace Spine) for this project: AnimationState only records what each track plays.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; set; }
        public Animation(string name, float duration = 0) { Name = name; Duration = duration; }
        public override string ToString() { return Name; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Sets the track's current animation (recorded: name and loop) and returns its entry.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = e;
            return e;
        }

        /// <summary>The track's current entry, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry e;
            return tracks.TryGetValue(trackIndex, out e) ? e : null;
        }

        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }
        public void ClearTracks() { tracks.Clear(); }
    }
}
