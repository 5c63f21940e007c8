using UnityEngine;

/// <summary>
/// Marks the point of a form that the camera follows.
/// </summary>
public class SetCamScript : MonoBehaviour
{
}
