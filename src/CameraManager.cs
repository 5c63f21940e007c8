using UnityEngine;

/// <summary>
/// Camera rig: follows its target; the pivot under it (cameraTrans) carries the camera and the
/// offset of the current state.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager singelton;

    public Transform target;
    public Transform cameraTrans;
    public bool holdCamera;
    public float followSpeed = 5;
    public CameraState[] states;
    public string curState;

    bool turnWithTarget;

    void Awake()
    {
        singelton = this;
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        transform.position = Vector3.Lerp(transform.position, target.position, followSpeed * Time.deltaTime);
        // While the aircraft holds the camera it turns the rig itself.
        if (turnWithTarget && !holdCamera)
        {
            transform.rotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Switches to the named state. turnWithTarget makes the rig turn with its target;
    /// levelCamera clears the pivot's tilt.
    /// </summary>
    public void ChangeState(string id, bool turnWithTarget, bool levelCamera)
    {
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i].id != id)
                continue;
            curState = id;
            this.turnWithTarget = turnWithTarget;
            cameraTrans.localPosition = states[i].offset;
            if (levelCamera)
            {
                cameraTrans.localRotation = Quaternion.identity;
            }
        }
    }
}

[System.Serializable]
public class CameraState
{
    public string id;
    public Vector3 offset;
}
