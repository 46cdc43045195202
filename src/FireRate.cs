/*
 * Rotates a fire-selector sprite through two or three positions on click and sets the matching
 * fire mode on the scene's Shot component, the shared Repertir.horizontalLimit and a button label.
 * Start finds the object named after the active scene plus " parts", and reads the gun's default
 * mode from Shot.SetModeOfFire and the full limit from Repertir.horizontalLimitSet. Mode 1 is
 * labelled Locked and halves the limit, 2 is Semi and 3 is Auto. RotateObject sets isDisabled for
 * each 0.2 s rotation, so clicks are ignored until it finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FireRate : MonoBehaviour {

	public static FireRate instance = null;
	public int numberOfPos;
	int mode;
	/// <summary>
	/// Static, so all FireRate instances share the last value read in Start.
	/// </summary>
	static float mhorizontalLimit;
	public float pos1 = 90f;
	public float pos2;
	public float pos3;
	int setMode = 3;
	AudioSource sound;
	Quaternion rotateTo, rotateFrom;
	private Repertir slider;
	private Shot shot;
	private static bool isOptions;
	private bool isDisabled;

	private GameObject partsGm, magazineGm, sliderGm, rateOfFireGm, triggerGm;
	Text fireModeText;
	string sceneName;

	void Awake(){
		instance = this;
	}

	void Start () {
		sceneName = SceneManager.GetActiveScene().name;
		partsGm = GameObject.Find (sceneName + " parts");
		magazineGm = GameObject.Find ("mag");
		sliderGm = GameObject.Find ("slider");
		rateOfFireGm = GameObject.Find ("rate_of_fire");
		triggerGm = GameObject.Find ("trigger");
		isOptions = false;
		isDisabled = false;
		// The selector starts in its top mode, equal to numberOfPos.
		mode = numberOfPos;
		sound = GameObject.Find ("rate of fire").GetComponent<AudioSource> ();
		slider = partsGm.GetComponent<Repertir> ();
		shot = partsGm.GetComponent<Shot> ();
		mhorizontalLimit = slider.horizontalLimitSet;
		setMode = shot.SetModeOfFire;
		// Selectors with two or three positions both start rotated to pos1.
		if (mode == 2) {
			rotateTo = Quaternion.Euler (new Vector3(0,0,pos1));
			rateOfFireGm.transform.localRotation = rotateTo;
		} else if (mode == 3) {
			rotateTo = Quaternion.Euler (new Vector3(0,0,pos1));
			rateOfFireGm.transform.localRotation = rotateTo;
		}
		 fireModeText= GameObject.Find ("Fire Mode Button").GetComponentInChildren<Text>();
	}

	void Update () {

        // Clicks are ignored while the build UI, either item list or the menu is open.
        if (BuildController.instance.isBuilding || BuildController.instance.isItemsShowing || BuildController.instance.isItemsExtraShowing || MenuScript.instance.isOn)
            return;
        
        // A 2D raycast with zero direction returns the collider under the pointer's world point.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f)), Vector2.zero);

        if (Input.GetMouseButtonDown(0) && hit.transform == rateOfFireGm.transform && !isDisabled)
        {
            SetMode();
        }

	}

	public void SetModeClick () {
		if (!isDisabled) {
			SetMode ();
		}
	}

	void SetMode () {
		sound.Play ();
		if (!isDisabled) {

			switch (numberOfPos) {
			case 2:
				// With two positions, the selector toggles between Locked at pos2 with half the
				// limit and the default mode at pos1, restoring setMode on Shot.
				if (mode == numberOfPos) {
					mode = 1;
					shot.modeOfFire = 1;
					Repertir.horizontalLimit= mhorizontalLimit /2f;
					rotateFrom = rateOfFireGm.transform.rotation;
					rotateTo = Quaternion.Euler(new Vector3(0,0,pos2));
                    StartCoroutine(RotateObject(rateOfFireGm.transform, rotateFrom, rotateTo, 0.2f));
                    fireModeText.text = "Locked";
				} else {
					rotateFrom = rateOfFireGm.transform.rotation;
					rotateTo =  Quaternion.Euler (new Vector3 (0, 0, pos1));
					StartCoroutine (RotateObject (rateOfFireGm.transform, rotateFrom, rotateTo, 0.2f));
                    mode = numberOfPos;
					Repertir.horizontalLimit= mhorizontalLimit;
					shot.modeOfFire = setMode;
					if (setMode == 2) {
						fireModeText.text = "Semi";
					} else if (setMode == 3) {
						fireModeText.text = "Auto";
					}
				}
				break;
			case 3:
				// With three positions, the selector cycles Auto (3) to Semi (2) to Locked (1) and
				// back to Auto, resting at pos1, pos2 and pos3 in that order.
				switch (mode) {
				case 1:
					rotateFrom = rateOfFireGm.transform.rotation;
					rotateTo = Quaternion.Euler(new Vector3(0,0,pos1));
                    StartCoroutine(RotateObject(rateOfFireGm.transform, rotateFrom, rotateTo, 0.2f));
					mode = 3;
					Repertir.horizontalLimit= mhorizontalLimit;
					shot.modeOfFire = 3;
					fireModeText.text = "Auto";
					break;
				case 2:
					rotateFrom = rateOfFireGm.transform.rotation;
					rotateTo =  Quaternion.Euler (new Vector3 (0, 0, pos3));
					StartCoroutine (RotateObject (rateOfFireGm.transform, rotateFrom, rotateTo, 0.2f));
                    mode = 1;
					fireModeText.text = "Locked";
					Repertir.horizontalLimit= mhorizontalLimit /2f;
					shot.modeOfFire = 1;
					break;
				case 3:
					Repertir.horizontalLimit= mhorizontalLimit;
					rotateFrom =  Quaternion.Euler (new Vector3 (0, 0, pos2));
					rotateTo = rateOfFireGm.transform.rotation;
                    // Here rotateTo holds the current rotation and rotateFrom the target, so the
                    // tween still runs from the current angle to pos2.
                    StartCoroutine (RotateObject (rateOfFireGm.transform, rotateTo, rotateFrom, 0.2f));
					fireModeText.text = "Semi";
					mode = 2;
					shot.modeOfFire = 2;
					break;
				}
				break;
			}
		}
	}

	IEnumerator RotateObject (Transform thisTransform, Quaternion startPos, Quaternion endPos, float time)
	{
		isDisabled = true;
		var i = 0.0f;
		// A time of 0.2 gives a rate of 5, and Quaternion.Lerp clamps i, so the last frame lands
		// exactly on endPos.
		var rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			thisTransform.transform.rotation = Quaternion.Lerp(startPos, endPos, i);
			yield return null;
		}
		isDisabled = false;
	}
}
