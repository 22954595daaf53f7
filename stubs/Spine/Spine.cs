// Stand-in for the Spine runtime (not available here): skeleton data assets are blank and hold no animations;
// a SkeletonGraphic keeps its settings, and after Initialize has an animation state that accepts any animation.
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation { }

    public class SkeletonData
    {
        public Animation FindAnimation(string animationName) { return null; }
    }

    public class TrackEntry { }

    public class AnimationState
    {
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return new TrackEntry(); }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData GetSkeletonData(bool quiet) { return new SkeletonData(); }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation = "";
        public bool startingLoop;
        public bool freeze;

        public Spine.AnimationState AnimationState { get; private set; }

        public void Initialize(bool overwrite)
        {
            if (AnimationState == null || overwrite) AnimationState = new Spine.AnimationState();
        }
    }
}
