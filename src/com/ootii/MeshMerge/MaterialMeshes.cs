using UnityEngine;
using System.Collections.Generic;

namespace com.ootii.MeshMerge
{
    /// <summary>
    /// Contains a material and all the meshes/transforms that use it.
    /// </summary>
    public class MaterialMeshes
    {
        /// <summary>
        /// Material used across all meshes
        /// </summary>
        public Material Material;

        /// <summary>
        /// Meshes linked to the associated material
        /// </summary>
        public List<MeshFilter> MeshFilters = new List<MeshFilter>();

        /// <summary>
        /// Meshes linked to the associated material
        /// </summary>
        public List<Mesh> Meshes = new List<Mesh>();

        /// <summary>
        /// Transform of the mesh matching the index in meshes.
        /// </summary>
        public List<Matrix4x4> Transform = new List<Matrix4x4>();
    }
}
