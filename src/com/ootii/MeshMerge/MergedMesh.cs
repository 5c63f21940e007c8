using UnityEngine;

namespace com.ootii.MeshMerge
{
    /// <summary>
    /// Instance IDs are valid only within the current session.
    /// </summary>
    public class MergedMesh : MonoBehaviour
    {
        /// <summary>
        /// Instance IDs of the original mesh filters that this merged mesh
        /// contains
        /// </summary>
        public int[] MeshFilterIDs;
    }
}
