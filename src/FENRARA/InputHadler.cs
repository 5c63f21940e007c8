/*
 * Feeds the robot form's StatesManager from cross-platform input each frame. Movement axes become
 * a rig-relative direction, and the aim and fire buttons become state flags. The camera pivot's
 * forward sets the facing and an aim point 30 units ahead. Awake publishes the instance and Start
 * initializes the states once. Update then ticks the states and FixedUpdate fixed-ticks them, both
 * only while that StatesManager is active and enabled.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace FENRARA
{
    /// <summary>
    /// Reads the player's input into the robot form's StatesManager and ticks it while that form
    /// is active. Lives outside the forms, so Instance is there whichever form is up.
    /// </summary>
    public class InputHadler : MonoBehaviour
    {
        public static InputHadler Instance;

        public StatesManager states;
        public float aimDistance = 30;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            states.Init();
        }

        void Update()
        {
            if (!states.isActiveAndEnabled)
                return;
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");
            Transform rig = CameraManager.singelton.transform;
            Transform cam = CameraManager.singelton.cameraTrans;

            states.inp.horizontal = h;
            states.inp.vertical = v;
            // h = 0.6 and v = 0.6 sum to 1.2, which clamps to 1.
            states.inp.moveAmount = Mathf.Clamp01(Mathf.Abs(h) + Mathf.Abs(v));
            states.inp.moveDirection = rig.forward * v + rig.right * h;
            states.states.isAiming = CrossPlatformInputManager.GetButton("Aim");
            // Firing registers only while aim is held.
            states.states.isShooting = states.states.isAiming && CrossPlatformInputManager.GetButton("Fire");
            states.inp.rotateDirection = cam.forward;
            states.inp.aimPosition = cam.position + cam.forward * aimDistance;
            states.Tick(Time.deltaTime);
        }

        void FixedUpdate()
        {
            if (states.isActiveAndEnabled)
            {
                states.FixedTick(Time.fixedDeltaTime);
            }
        }
    }
}
