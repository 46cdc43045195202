/*
 * Handles clicks on a 3D collider on a gun part. Each click plays a configurable button animation:
 * rotate, nudge, scale toggle, sprite animator toggle or a brief renderer blink. Unless the part
 * is sprite-driven, the click also moves or rotates item1 between preset poses. Start finds the
 * scene's parts object for the shared Shot and Repertir components and two named audio sources.
 * The sprite toggle can force fire mode 1 and a quarter of Repertir.horizontalLimit, restoring the
 * earlier mode and full limit on the next toggle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;


/// <summary>
/// Guarantees a BoxCollider for the Physics.Raycast in Update to hit.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class KunMove : MonoBehaviour {

	GameObject dugme;

    /// <summary>
    /// Per-button animation options; each flag turns on one effect in Animate, and several can run
    /// on a single click.
    /// </summary>
    [System.Serializable]
    public class Type
    {
        [Header("Main Game Object")]
        public GameObject gm;

        [Header("Rotate Object")]
        public bool rotate;
        public float animationValue;

        [Header("Translate Object")]
        public bool translate;
        /// <summary>
        /// Local positions for the button nudge in Animate, which moves to EndPosT and then back to
        /// startPosT.
        /// </summary>
        public Vector3 EndPosT, startPosT;

        [Header("Scale Object")]
        public bool scale;
        public float scaleValue;

        [Header("Disable Enable GM")]
        public bool OnOff;
        /// <summary>
        /// Toggle state flipped by the scale effect and again by the isSprite effect on every run
        /// of Animate.
        /// </summary>
        public bool onOffValue;
        public bool InverseOnOff;

        [Header("is sprites animator")]
        public bool isSprite;
        public Animator kunAnimator;

    }

    [Header("Button Settings")]
    public Type setttings;

    public GameObject item1;
    /// <summary>
    /// When isRotationType is false, item1 cycles through startPos1, middlePos and endPos1 in local
    /// space, then returns to startPos1.
    /// </summary>
    public Vector3 startPos1, middlePos, endPos1;
    AudioSource kundakOpenAudio, kundakCloseAudio;

    // rotate settings
    [System.Serializable]
    public class ItemRotaionValues
    {
        [HideInInspector]
        public Quaternion StartRot, EndRot;
        /// <summary>
        /// Angles in degrees about z, turned into StartRot and EndRot in Start when isRotationType
        /// is set.
        /// </summary>
        public float startRotZ, endRotZ;
        /// <summary>
        /// When true, turning the sprite toggle on also sets fire mode 1 and reduces the horizontal
        /// limit.
        /// </summary>
        public bool affectFireing;
    }

    [Header("Rotation S M E positions")]
    public ItemRotaionValues rotation;
    /// <summary>
    /// Static and separate from FireRate's field; holds the full limit read in Start.
    /// </summary>
    static float mhorizontalLimit;

    public bool isOn1;
    public bool isRotationType;
    private bool disableM;
    /// <summary>
    /// Step indices for the move cycle (0 to 2) and the rotation toggle (0 to 1).
    /// </summary>
    private int currentPosMove, currentPosRotate;

    private Repertir repertir;

	private Quaternion rotateTo, rotateFrom;
    private Vector3 startPos, EndPos;
    private int lastModeOfFire;
    private Shot shot;

    string sceneName;

	void Start () {
        sceneName = SceneManager.GetActiveScene().name;
        shot = GameObject.Find(sceneName + " parts").GetComponent<Shot>();
        setttings.kunAnimator = GetComponent<Animator>();
        dugme = gameObject;
		// Identity start for the first rotate effect; Animate later overwrites it.
		rotateFrom = Quaternion.Euler (new Vector3(0,0,0));
        startPos = new Vector3(transform.localPosition.x - setttings.animationValue, transform.localPosition.y, transform.localPosition.z);
        EndPos = transform.localPosition;

        if (isRotationType) {
			// Built only for rotation-type parts.
			rotation.StartRot = Quaternion.Euler (new Vector3(0,0,rotation.startRotZ));       
			rotation.EndRot = Quaternion.Euler (new Vector3(0,0,rotation.endRotZ));
		}

        repertir = GameObject.Find(sceneName + " parts").GetComponent<Repertir>();
        kundakOpenAudio = GameObject.Find("sounds/kundak open").GetComponent<AudioSource>();
        kundakCloseAudio = GameObject.Find("sounds/kundak close").GetComponent<AudioSource>();

        lastModeOfFire = shot.modeOfFire;
        mhorizontalLimit = repertir.horizontalLimitSet;

		// isOn1 runs one step at startup, so a move-type part starts at middlePos, and a
		// rotation-type part starts at EndRot and plays the close sound.
		if (isOn1) {
			currentPosRotate = 0;
			currentPosMove = 0;
			ObjectOne ();
		}
    }
	
	void Update () {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		// A click counts only when the ray hits this object, Shot.isOptions is false and no
		// DisableClick window is active.
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit, 1000.0f) && hit.collider.gameObject == gameObject && !shot.isOptions  && !disableM)
		{
				// Sprite-driven parts run only the button animation, and item1 does not move.
				if (!setttings.isSprite) {
					ObjectOne ();
				} else {
					StartCoroutine (Animate ());
				}

		}
	}

    void ObjectOne()
    {
        if (!isRotationType) {
            switch (currentPosMove)
            {
                case 0:
				StartCoroutine (Animate ());
                // Step durations are 0.3 s out, 0.2 s from middle to end and 0.3 s back, all
                // shorter than the 0.6 s click lock.
                StartCoroutine(MoveObject(item1.transform, startPos1, middlePos, 0.3f));
                StartCoroutine(DisableClick());
                    currentPosMove = 1;
                    break;
                case 1:
				StartCoroutine (Animate ());
                StartCoroutine(MoveObject(item1.transform, middlePos, endPos1, 0.2f));
                StartCoroutine(DisableClick());
                    currentPosMove =2;
                    break;
                case 2:
				StartCoroutine (Animate ());
                StartCoroutine(MoveObject(item1.transform, endPos1, startPos1, 0.3f));
                StartCoroutine(DisableClick());
                    currentPosMove=0;
                    break;
            }
        } else {
            switch (currentPosRotate)
            {
                case 0:
				StartCoroutine (Animate ());
                // Moving to EndRot plays the close sound, and returning to StartRot plays the open
                // sound.
                StartCoroutine(Rotate(item1.transform, rotation.StartRot, rotation.EndRot, 0.3f));
                StartCoroutine(DisableClick());
                        currentPosRotate=1;
                kundakCloseAudio.Play(); 
                    break;
                case 1:
				StartCoroutine (Animate ());
                StartCoroutine(Rotate(item1.transform, rotation.EndRot,rotation.StartRot, 0.3f));
                StartCoroutine(DisableClick());
                        currentPosRotate=0;
                kundakOpenAudio.Play();
                    break;
                }
        }
    }

    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time )
    {
        var i = 0.0f;
        var rate = 1.0f / time;
        // rate = 1 / time, so 0.3 s gives 3.33, and Vector3.Lerp clamps i so the last frame lands
        // exactly on endPos.
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
	}

    IEnumerator DisableClick()
    {
        disableM = true;
        yield return new WaitForSeconds(0.6f);
        disableM = false;
    }

	IEnumerator Animate() {
		if (setttings.rotate) {
			// Tilts the button by -animationValue degrees about z over 0.1 s, holds until 0.4 s,
			// then rotates back to zero from its current angle.
			rotateTo = Quaternion.Euler (new Vector3(0,0,-setttings.animationValue));       
			StartCoroutine (Rotate (setttings.gm.transform, rotateFrom, rotateTo, 0.1f));
			yield return new WaitForSeconds (0.4f);
			rotateFrom = setttings.gm.transform.rotation;
			rotateTo = Quaternion.Euler (new Vector3(0,0,0));
			StartCoroutine (Rotate (setttings.gm.transform, rotateFrom, rotateTo, 0.1f));
		}

		if (setttings.translate) {
			StartCoroutine (Translate (dugme.transform, setttings.startPosT, setttings.EndPosT, 0.1f));
			// The waits of each enabled effect add up, so with rotate and translate both on, the
			// nudge starts 0.4 s after the click.
			yield return new WaitForSeconds (0.2f);

			StartCoroutine (Translate (dugme.transform, setttings.EndPosT, setttings.startPosT, 0.1f));
		}

		if (setttings.scale) {
			if (setttings.onOffValue) {
				// scaleValue applies to x and y only, and z stays 1.
				setttings.gm.transform.localScale = new Vector3 (setttings.scaleValue, setttings.scaleValue, 1);
			} else {
				setttings.gm.transform.localScale = new Vector3 (1, 1, 1);
			}
			setttings.onOffValue = !setttings.onOffValue;
		}

		if (setttings.isSprite) {
			if (setttings.onOffValue) {
				setttings.kunAnimator.SetBool ("kundak", true);

                // Quarter of the full limit, so 8 becomes 2; the current mode is saved for the off
                // branch to restore.
                if (rotation.affectFireing)
                {
                    Repertir.horizontalLimit = mhorizontalLimit / 4;
                    lastModeOfFire = shot.modeOfFire;
                    shot.modeOfFire = 1;
                }
			} else {
                // The off branch restores the full limit and the saved mode whether or not
                // affectFireing is set.
                Repertir.horizontalLimit = mhorizontalLimit;
                setttings.kunAnimator.SetBool ("kundak", false);
				shot.modeOfFire = lastModeOfFire;
			}
			setttings.onOffValue = !setttings.onOffValue;
		}

		if (setttings.OnOff) {
			StartCoroutine (OnOff ());
		}
	}

	IEnumerator OnOff () {
		// Blinks the renderer off for 0.4 s, or on for 0.4 s when InverseOnOff is set.
		if (!setttings.InverseOnOff) {
			setttings.gm.GetComponent<SpriteRenderer> ().enabled = false;
			yield return new WaitForSeconds (0.4f);
			setttings.gm.GetComponent<SpriteRenderer> ().enabled = true;
		} else {
			setttings.gm.GetComponent<SpriteRenderer> ().enabled = true;
			yield return new WaitForSeconds (0.4f);
			setttings.gm.GetComponent<SpriteRenderer> ().enabled = false;
		}
	}

	IEnumerator Translate (Transform gm, Vector3 startPos, Vector3 endPos, float time )
	{
		var i = 0.0f;
		var rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			gm.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
	IEnumerator Scale (Transform gm, Vector3 startPos, Vector3 endPos, float time )
	{
		var i = 0.0f;
		var rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			gm.transform.localScale = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
	IEnumerator Rotate (Transform gm, Quaternion startPos, Quaternion endPos, float time )
	{
		var i = 0.0f;
		var rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			// Writes world rotation, so the angles are world-space even though positions elsewhere
			// are local.
			gm.transform.rotation = Quaternion.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
}
