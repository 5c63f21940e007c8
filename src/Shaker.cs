/*
 * Shakes the first child of this object, typically a camera, around its resting local position. A
 * lazily found singleton lets other code call StartShake, and pressing Jump also starts one. While
 * shaking, each frame smooth-damps the child toward a random point within `shakeAmount` of rest
 * until `shakeDuration` runs out. After that it smooth-damps back to rest.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
    private Transform camTransform;
    private static Shaker _instance;
    public static Shaker Instance
    {
        get
        {
            // Looked up once with FindObjectOfType and cached; this stays null if the scene has no
            // Shaker.
            if (_instance == null)
            {
                _instance = FindObjectOfType<Shaker>();
            }
            return _instance;
        }
    }
    public float shakeDuration;
    public float shakeSpeed;
    public float shakeAmount;

    float time = 0;
    float amount = 0;

    bool startShake;
    Vector3 shakeVelocity;

    Vector3 basePosition;
    void Start()
    {
        // Requires at least one child; only that child is moved, so the parent can be positioned
        // freely.
        camTransform = transform.GetChild(0);
        basePosition = camTransform.localPosition;
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump"))
            StartShake();
        ShakeActual();

    }

    void ShakeActual()
    {
        if (startShake)
        {
            time -= Time.deltaTime;
            amount -= 0.02f;
            if (time <= 0)
            {
                startShake = false;
                time = 0;
                amount = shakeAmount;
            }

            Vector3 pos = basePosition + Random.insideUnitSphere * shakeAmount;

            // The smoothing time is `shakeSpeed` times deltaTime, so the feel of the shake varies
            // with frame rate.
            camTransform.transform.localPosition = Vector3.SmoothDamp(camTransform.transform.localPosition, pos, ref shakeVelocity, shakeSpeed * Time.deltaTime);
        }
        else
        {
            camTransform.transform.localPosition = Vector3.SmoothDamp(camTransform.transform.localPosition, basePosition, ref shakeVelocity, shakeSpeed * Time.deltaTime);
        }
    }
    public void StartShake()
    {
        startShake = true;

        time = shakeDuration;
        amount = shakeAmount;
    }
}
