// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity), written from the game's calls.
// The skeleton art is not here: it keeps the skin and each track's current and queued animation,
// and nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float Delay;
        public TrackEntry Next;
    }

    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; private set; }

        public Event(EventData data)
        {
            Data = data;
        }
    }

    public class Skin
    {
        public string Name { get; private set; }

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = new Skin(skinName);
        }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Raised for the events keyed in the animations' art.</summary>
        public event EventDelegate Event;

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        /// <summary>Replaces the track's animation and drops what was queued.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues an animation after the last one of the track.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null)
                return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null)
                last = last.Next;
            last.Next = new TrackEntry { Animation = new Animation(animationName), Loop = loop, Delay = delay };
            return last.Next;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        public Skeleton Skeleton { get; private set; }

        public SkeletonAnimation()
        {
            Skeleton = new Skeleton();
        }
    }
}
