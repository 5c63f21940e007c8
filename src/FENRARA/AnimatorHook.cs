using UnityEngine;

namespace FENRARA
{
    /// <summary>
    /// Sits on the animator's object; the flags switch off the hand IK of the main and off hand.
    /// </summary>
    public class AnimatorHook : MonoBehaviour
    {
        public bool disable_m_hand;
        public bool disable_o_hand;
    }
}
