/*
 * Flies the aircraft form by adding forward velocity to its Rigidbody on every physics step while
 * the input axes steer its rotation each frame. Enabling it plays its AudioSource, holds the
 * CameraManager camera and tilts its first child, hides the Character crosshair, and starts
 * healing the shared Character health. Disabling it reverses the camera and crosshair changes and
 * stops the healing. Die turns the component off, sets the game status to "Loose" and asks
 * LevelManager to check the level.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AirCraft : MonoBehaviour, IKillable
{
    /// <summary>
    /// Added straight to the velocity on each FixedUpdate with ForceMode.VelocityChange, so mass
    /// has no effect.
    /// </summary>
    public float speed = 2;

    /// <summary>
    /// Input scales: pitch adds to the tilt each frame, roll turns the heading, and yaw sets the
    /// bank from the horizontal axis.
    /// </summary>
    public float pitch;
    public float yaw;
    public float roll;

    bool power;

    float horizontal;
    float vertical;

    Rigidbody m_Rigidbody;

    Coroutine restoreRoutine;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }
    

    /// <summary>
    /// Pitch angle accumulated across frames, clamped to -60..60 degrees and applied negated on the
    /// x axis.
    /// </summary>
    float tilt;

    private void OnEnable()
    {
        GetComponent<AudioSource>().Play();
        restoreRoutine = StartCoroutine(RestoreHealth());
        CameraManager.singelton.holdCamera = true;
        CameraManager.singelton.transform.GetChild(0).localEulerAngles = new Vector3(10, 0, 0);
        Character.Instance.crossHiar.gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        CameraManager.singelton.holdCamera = false;
        Character.Instance.crossHiar.gameObject.SetActive(true);

        if (restoreRoutine != null)
            StopCoroutine(restoreRoutine);
    }

    /// <summary>
    /// The loop tests before it waits, so the last step can pass StartingHealth: 98 of 100 becomes
    /// 101 and then the loop ends.
    /// </summary>
    IEnumerator RestoreHealth()
    {
        while (Character.Instance.myHealth.CurrentHealth < Character.Instance.myHealth.StartingHealth)
        {
            yield return new WaitForSeconds(0.5f);
            Character.Instance.myHealth.CurrentHealth += 3;
            Character.Instance.healthSlider.value = Character.Instance.myHealth.CurrentHealth;
        }
    }

    void Update()
    {
        vertical = CrossPlatformInputManager.GetAxis("Vertical");
        horizontal = CrossPlatformInputManager.GetAxis("Horizontal");

        // Heading builds on the current local y: with roll 2 and full right input, it turns 2
        // degrees per frame toward the target.
        Vector3 rot = new Vector3(0, transform.localEulerAngles.y + (roll * horizontal), -yaw * horizontal);

        tilt += pitch * vertical;
        tilt = Mathf.Clamp(tilt, -60f, 60f);

        rot.x = -tilt;

        Quaternion target = Quaternion.Euler(rot);

        // Eases toward the target. At 60 fps about 0.067 of the gap closes each frame, and the
        // camera below follows at half that rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, target, 4f * Time.deltaTime);

        CameraManager.singelton.transform.rotation = Quaternion.Lerp(CameraManager.singelton.transform.rotation, transform.rotation, 2 * Time.deltaTime);
    }

    void FixedUpdate()
    {
        m_Rigidbody.AddForce(transform.forward * speed, ForceMode.VelocityChange);
    }

    public void Die()
    {
        // Disabling triggers OnDisable, which releases the camera, shows the crosshair and stops
        // the healing coroutine.
        enabled = false;

        GameManager.Instance.GameStatus = "Loose";

        LevelManager.Instance.OnLevelCheck();
    }

    public void Revive() { }
}
