// Plain stand-in of the DragonBones runtime (a skeletal-animation renderer): Play only records the
// animation asked for.
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        public string lastAnimationName;

        public void Play(string animationName, int playTimes = -1)
        {
            lastAnimationName = animationName;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation = new Animation();
    }
}
