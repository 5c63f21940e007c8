/*
 * The player hub, with one static instance that other scripts read through Instance for the active
 * controller, Health, health slider and crosshair. Each frame it advances a 3-second
 * transformation cooldown, mirrors health on the slider, switches the camera between aiming and
 * normal, and shows the fire button only while aiming. Both transform methods hide every
 * controller and UI, play a transformation model's animation at the old controller's spot, and
 * move currentController to the chosen entry. WaitToFinishAnimation then shows that controller and
 * its UI, sets the camera and minimap target, and raises OnTransformed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using FENRARA;

[RequireComponent(typeof(Health))]
public class Character : MonoBehaviour
{
	public delegate void Transformed(string id);

	/// <summary>
	/// Indexed by the transform argument no. UITypes uses the same index, so it needs at least as
	/// many entries. Awake reads entry 0, so this array cannot be empty.
	/// </summary>
	public GameObject[] controllers;

    public GameObject[] UITypes;

	public GameObject CarTransformation;
	public GameObject UniconTransformation;

	public Animator carAimator;
	public Animator uniconAimator;

	public Transform crossHiar;

	public bl_MiniMap map;

	public Slider healthSlider;

	public bool aiming;

	public bool canAttack;

	public Vector3 direction;

	public CameraManager Cam;

	public Health myHealth;

	[Header("Shooting")]
	[Space]
    [HideInInspector]
    public CanvasGroup joyStickGroup;

    /// <summary>
    /// Flips on each transformation whatever no is. When true, the camera is set to "Normal" and
    /// HandleAiming runs each frame; when false, it is set to "Truck".
    /// </summary>
    bool change;

	int activeControllerIndex;

	public GameObject currentController;
    
    AIRobotCharacter[] enemies;

	static Character _instance;

    bool canTransform;

	public static event Transformed OnTransformed;

	public static Character Instance{
		get{ return _instance;}
	}
    Hook truckHook;

	void Awake() {
		myHealth = GetComponent<Health>();
		_instance = this;
		currentController = controllers[0];

	}

    float transformTimer;
	void OnEnable() {

	}

	void OnDisable(){

	}

	void Start()
	{
		 enemies = FindObjectsOfType<AIRobotCharacter>();
		map.m_Target = currentController;
		crossHiar.gameObject.SetActive(false);
		activeControllerIndex = 0;
	}

	void Update()
	{
        transformTimer += Time.deltaTime;
        // Transforming is allowed 3 seconds after the last one: transform at 10 s, and the next
        // one is allowed from 13 s.
        canTransform = (transformTimer >= 3);

        healthSlider.value = myHealth.CurrentHealth;

        if (enemies == null) {
			enemies = FindObjectsOfType<AIRobotCharacter>();
		}

		if (change)
		{
			HandleAiming();
		}

        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width/2,Screen.height/2f));

        LevelManager.Instance.Game_Elements.fireButton.gameObject.SetActive(InputHadler.Instance.states.states.isAiming);
    }
    void HandleAiming() {

        if (InputHadler.Instance.states.states.isAiming)
        {
            CameraManager.singelton.ChangeState("Aiming", false, false);
        }
        else
        {
            CameraManager.singelton.ChangeState("Normal", false, true);
        }
    }
	/// <summary>
	/// Finds the nearest enemy whose Health is not dead; on equal distance the later one wins. It
	/// locks on only inside the middle of the viewport, within AIMING_VALUE degrees of the
	/// controller's forward and within 90 units. Otherwise the aim uses the camera's forward.
	/// </summary>
	void AutoAiming()
	{
		if (Camera.main == null || !aiming) return;

		for (int i = 0; i < enemies.Length; i++) 
		{
			GameObject obj = null;
			float minDist = Mathf.Infinity;

			for (int i2 = 0; i2 < enemies.Length; i2++)
			{
				if (enemies[i2].GetComponent<Health>().isDead)
					continue;
				float dist = Vector3.Distance(currentController.transform.position, enemies[i2].transform.position);
				if (dist <= minDist)
				{
					minDist = dist;
					obj = enemies[i2].gameObject;
				}

			}
			if(obj == null)
			{
				direction = currentController.transform.forward * 10; 

				direction = Camera.main.transform.TransformDirection(Vector3.forward) * 10;

				crossHiar.gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height / 1.5f);
				return;
			}

			Vector3 enemyPosition = obj.transform.position;


			Vector2 posV2 = Camera.main.WorldToViewportPoint(enemyPosition);
			Vector3 directionToTarget = enemyPosition - currentController.transform.position;
            float Angle = Vector3.Angle(currentController.transform.forward, directionToTarget);
            float distToTarget = directionToTarget.magnitude;


			// Example: an enemy at viewport (0.5, 0.5), 30 degrees off and 40 units away gets the
			// crosshair placed one unit above it.
			if(posV2.x <= 0.9f && posV2.x >= 0.1f && posV2.y <=0.8f && posV2.y >=0.2f && Angle <= AIMING_VALUE && distToTarget <= 90){

                if(!aiming)
                {
                    SoundManager.Instance.PlayEffect(SoundManager.Instance.TargetLocked);
                }


                direction = directionToTarget;
				Vector3 newPosition = Camera.main.WorldToScreenPoint(enemyPosition + Vector3.up);
				newPosition.z = 10;
				crossHiar.transform.position = newPosition;
			}
			else{
				direction = Camera.main.transform.TransformDirection(Vector3.forward) * 10;

				crossHiar.gameObject.transform.position = new Vector2(Screen.width/2,Screen.height/2);
			}

		}

	}

    /// <summary>
    /// t is the old controller's transform. In the else branch that controller is lifted 1 unit
    /// before the new one copies its pose: from y 0, the model goes to 1.6 and the new controller
    /// to 1.
    /// </summary>
    public void ChangeToCarTransfomer(int no)
	{
        if (!canTransform || myHealth.isDead)
            return;

        for (int i = 0; i < controllers.Length; i++)
        {
            controllers[i].SetActive(false);
        }

        for (int i = 0; i < UITypes.Length; i++)
        {
            UITypes[i].SetActive(false);
        }

        Transform t = currentController.transform;

		change = !change;

		activeControllerIndex = (change) ? 1 : 0;

		CarTransformation.SetActive(true);
		Cam.target = CarTransformation.transform;

		Vector3 carPos = t.position;
		carPos.y += 1.6f;
		if (no == 1)
			carAimator.CrossFade("BikeToRobot", 0.0f);
		else
        {
			carAimator.CrossFade("RobotToBike", 0.0f);

			currentController.transform.position += Vector3.up;
		}
			

        CarTransformation.transform.position = carPos;
        CarTransformation.transform.rotation = t.transform.rotation;

		SoundManager.Instance.PlayEffect(SoundManager.Instance.transformingSound);

		controllers[no].transform.position = t.transform.position;
		controllers[no].transform.rotation = t.transform.rotation;
		currentController = controllers[no];

        transformTimer = 0;
		StartCoroutine(WaitToFinishAnimation(carAimator, CarTransformation, no));
		
	}
	/// <summary>
	/// Same steps as ChangeToCarTransfomer, using the unicon model and animator.
	/// </summary>
	public void ChangeToUniconTransfomer(int no)
	{
        if (!canTransform || myHealth.isDead)
            return;

        for (int i = 0; i < controllers.Length; i++)
        {
            controllers[i].SetActive(false);
        }

        for (int i = 0; i < UITypes.Length; i++)
        {
            UITypes[i].SetActive(false);
        }

        Transform t = currentController.transform;

		change = !change;
		activeControllerIndex = (change) ? 1 : 0;

		UniconTransformation.SetActive(true);
		Cam.target = UniconTransformation.transform;

		Vector3 carPos = t.position;
		carPos.y += 1.6f;
        if (no == 1)
            uniconAimator.CrossFade("BikeToRobot", 0.0f);
        else
        {
            uniconAimator.CrossFade("RobotToBike", 0.0f);

            currentController.transform.position += Vector3.up;
        }

        UniconTransformation.transform.position = carPos;
        UniconTransformation.transform.rotation = t.transform.rotation;

		SoundManager.Instance.PlayEffect(SoundManager.Instance.transformingSound);


		controllers[no].transform.position = t.transform.position;
		controllers[no].transform.rotation = t.transform.rotation;
		currentController = controllers[no];
        transformTimer = 0;
        StartCoroutine(WaitToFinishAnimation(uniconAimator, UniconTransformation, no));
	}

	IEnumerator WaitToFinishAnimation(Animator animator, GameObject transformation, int index){
		
		// Polls once per frame until layer 0 has played through once.
		while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			yield return null;
		
        if(OnTransformed != null)
        {
            OnTransformed("T");
        }
		transformation.SetActive(false);
		currentController.SetActive(true);

        UITypes[index].SetActive(true);

        if (change)
        {
            Cam.ChangeState("Normal", false, true);
        }
        else
        {
            Cam.ChangeState("Truck", true, false);
        }

        // The new controller needs a SetCamScript in its children, or this line fails.
        Cam.target = currentController.GetComponentInChildren<SetCamScript>().transform;

        map.m_Target = currentController;

		StopCoroutine(WaitToFinishAnimation(animator, transformation, index));
	}

	const float AIMING_VALUE = 50;
}
