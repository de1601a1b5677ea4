// Replaces the Spine runtime (namespace Spine.Unity) for this project: SkeletonAnimation holds a Skeleton and an
// AnimationState; nothing is drawn or animated.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.Skeleton skeleton = new Spine.Skeleton();
        public Spine.AnimationState state = new Spine.AnimationState();
    }
}
