using UnityEngine;

/// <summary>
/// Orbits this transform around the target while the "Mouse X"/"Mouse Y" axes move.
/// </summary>
public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 15;
    public float xSpeed = 120;
    public float ySpeed = 120;

    float x;
    float y;

    void LateUpdate()
    {
        float dx = Input.GetAxis("Mouse X");
        float dy = Input.GetAxis("Mouse Y");
        if (target == null || (dx == 0 && dy == 0))
            return;
        x += dx * xSpeed * Time.deltaTime;
        y = Mathf.Clamp(y - dy * ySpeed * Time.deltaTime, -20, 80);
        Quaternion rotation = Quaternion.Euler(y, x, 0);
        transform.rotation = rotation;
        transform.position = target.position - rotation * Vector3.forward * distance;
    }
}
