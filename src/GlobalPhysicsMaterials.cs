/*
 * Asset holding a shared array of physic materials, created from the Global/PhysicsMaterials menu.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Global/PhysicsMaterials")]
public class GlobalPhysicsMaterials : ScriptableObject
{
    public PhysicMaterial[] phMatreials;
}
