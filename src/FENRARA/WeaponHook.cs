using UnityEngine;

namespace FENRARA
{
    /// <summary>
    /// The held weapon's object; laserPoint is its aiming laser.
    /// </summary>
    public class WeaponHook : MonoBehaviour
    {
        public Transform laserPoint;
    }
}
