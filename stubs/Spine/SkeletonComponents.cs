// Stand-in for Spine's Unity components (Spine.Unity): a skeleton in the scene or in the UI, with its animation state.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state;

        // Each skeleton (a clone too) gets its own state.
        void Awake()
        {
            state = new Spine.AnimationState();
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
    }
}
