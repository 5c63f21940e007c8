// Stand-in for the Unity engine's UI, navigation, scene management and purchasing modules.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
    public class Slider : Behaviour
    {
        public float value;
    }
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
    public class CanvasGroup : Component
    {
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight at its destination over flat ground; there is no mesh to path over.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget;
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public bool autoBraking = true;
        /// <summary>
        /// Always false here, and SetDestination always returns true, since no path is computed. In
        /// Unity a path can be pending or can fail.
        /// </summary>
        public bool pathPending => false;
        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set
            {
                target = value;
                hasTarget = true;
            }
        }
        public bool SetDestination(Vector3 point)
        {
            destination = point;
            return true;
        }
        Vector3 Flat => hasTarget ? new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z) : Vector3.zero;
        public float remainingDistance => Flat.magnitude;
        public Vector3 desiredVelocity => enabled && remainingDistance > stoppingDistance ? Flat.normalized * speed : Vector3.zero;
        internal void Move(float dt)
        {
            Vector3 v = desiredVelocity;
            if (v == Vector3.zero) return;
            transform.position += v.normalized * Math.Min(speed * dt, remainingDistance);
            transform.rotation = Quaternion.LookRotation(v);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() =>
            new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? null : Engine.scenes[Engine.activeScene] };
        public static void LoadScene(int index) => Engine.pendingScene = index;
        /// <summary>
        /// An unknown name becomes index -1, which makes the next Step throw in Load. Unity logs an
        /// error instead.
        /// </summary>
        public static void LoadScene(string name) => LoadScene(Engine.SceneIndex(name));
    }
}

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
}
