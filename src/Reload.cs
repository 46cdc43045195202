/*
 * Runs the magazine reload sequence for the active weapon scene. Start finds objects by name and
 * tag and caches Shot and Repertir from the scene's parts object. Update raycasts the pointer and
 * starts a reload when the magazine or mag button is clicked. Clicks are ignored while the build
 * controller or menu is showing, while shot.isOptions is set, or while isReloading is set.
 * FinalReloadCor is a timed coroutine that swaps the magazine, tilts the pivot, refills
 * shot.countt from shot.Count and updates flags shared with Shot and Repertir. SettingsAnim plays
 * the configured button feedback twice per reload.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class Reload : MonoBehaviour {

    #region vars
    /// <summary>
    /// Inspector options for feedback on gm and the mag button; SettingsAnim runs each enabled
    /// effect in turn.
    /// </summary>
    [Serializable]
    public class Typez
    {
        [Header("Main Game Object")]
        public GameObject gm;

        [Header("Rotate Object")]
        public bool rotate;
        /// <summary>
        /// Used both as the rotation angle in degrees for gm and as the x offset for startPos in
        /// Start.
        /// </summary>
        public float animationValue;

        [Header("Translate Object")]
        public bool translate;
        /// <summary>
        /// Local position the mag button moves to; startPosT is captured from the button in Start.
        /// </summary>
        public Vector3 EndPosT;
        [HideInInspector]
        public Vector3 startPosT;

        [Header("Scale Object")]
        public bool scale;
        public float scaleValue;

        [Header("Disable Enable GM")]
        public bool OnOff;
        /// <summary>
        /// Read and flipped by the scale branch of SettingsAnim, not by OnOff.
        /// </summary>
        public bool onOffValue;
        public bool InverseOnOff;
      
    }

    GameObject magBullet;
    Animation anim;
    public static Reload instance;
    bool isOpen;
    Quaternion UpEndRotation;
    AudioSource MagSoundOut;
    AudioSource MagSoundIn;
    /// <summary>
    /// Lock shared by Update, magazineClick and FinalReloadCor; MenuScript also sets it through
    /// DisableTouch.
    /// </summary>
    bool isReloading;
    string imePuske;
    Shot shot;
    Repertir repertir;
    GameObject pivotGm;
    GameObject partsGm;
    /// <summary>
    /// Pivot tilt in degrees: -half before the magazine goes out if not ready to fire, then +full,
    /// then 0; with 1.5 that is -0.75, 1.5, 0.
    /// </summary>
    public float dodatnaRotacija = 1.5f;
    bool isTranslated;
    private Animator reloadAnimator;
    Button fireButton;
    GameObject dugme;

    private GameObject magazineGm;
    private GameObject sliderGm;
    private GameObject rateOfFireGm;
    private GameObject triggerGm;
    [Header("Button Settings")]
    public Typez setttings;
    
    //Rotate
    private Quaternion rotateTo;
    private Quaternion rotateFrom;

    //Timer foo pos
    private Vector3 startPos;
    private Vector3 EndPos;

    private string sceneName;

    #endregion



    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;

        magazineGm = GameObject.FindGameObjectWithTag("magazin");
        sliderGm = GameObject.FindGameObjectWithTag("slider");
        rateOfFireGm = GameObject.FindGameObjectWithTag("rate of fire");
        triggerGm = GameObject.FindGameObjectWithTag("tr");

        // Prefix for animation clip names, so a scene named Gun plays GunSanzerOut and
        // GunSanzerIn.
        imePuske = SceneManager.GetActiveScene().name;
       rotateTo = Quaternion.identity;
        reloadAnimator = GameObject.Find("Reload Button").GetComponent<Animator>();
        UpEndRotation = Quaternion.identity;
        fireButton = GameObject.Find("Fire Button").GetComponent<Button>();
        pivotGm = GameObject.Find("pivot");

        partsGm = GameObject.Find(sceneName + " parts");
        rotateFrom = Quaternion.identity;
        rotateFrom.eulerAngles = new Vector3(0, 0, 0);

        // The magazine's local position shifted along x by animationValue; with x 2 and value 0.5,
        // startPos.x is 1.5.
        startPos = new Vector3(magazineGm.transform.localPosition.x - setttings.animationValue, magazineGm.transform.localPosition.y, magazineGm.transform.localPosition.z);
        EndPos = magazineGm.transform.localPosition;
        setttings.onOffValue = true;

       
        isReloading = false;
        MagSoundIn = GameObject.Find("sounds/mag in").GetComponent<AudioSource>();
        MagSoundOut = GameObject.Find("sounds/mag out").GetComponent<AudioSource>();
        magBullet = GameObject.FindGameObjectWithTag("magazin bullet");

        shot = partsGm.GetComponent<Shot>();
        repertir = partsGm.GetComponent<Repertir>();
        anim = magazineGm.GetComponent<Animation>();

        dugme = GameObject.Find("mag button");
        setttings.startPosT = dugme.transform.localPosition;

        instance = this;
    }

    void Update()
    {
        // All of these take priority over the reload click.
        if(BuildController.instance.isBuilding || 
            BuildController.instance.isItemsShowing || 
            BuildController.instance.isItemsExtraShowing ||
            MenuScript.instance.isOn)
        {
            return;
        }

        if (shot.isOptions != true && isReloading != true)
        {
            // Projects the mouse to world space at depth 10 and casts with a zero direction, so
            // only a 2D collider under that point is hit.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)), Vector2.zero);


            if (Input.GetMouseButtonDown(0))
            {
                // When nothing is hit, hit.transform is null and both comparisons are false.
                if (hit.transform == magazineGm.transform || hit.transform == dugme.transform)
                {
                  FinalReload();
                }
            }
        }
    }

    #region RotateScale

    /// <summary>
    /// Quaternion.Lerp clamps t, so the last step, where i may pass 1, lands exactly on endPos.
    /// </summary>
    IEnumerator RotateObject(Transform object1, Quaternion startPos, Quaternion endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            object1.rotation = Quaternion.Lerp(startPos, endPos, i);
            yield return null;
        }
    }

    /// <summary>
    /// Effects run in sequence: rotate (0.4 s wait), then translate (0.2 s wait), then scale and
    /// OnOff at once. After the first run, rotateFrom holds gm's rotation, not identity.
    /// </summary>
    IEnumerator SettingsAnim()
    {
        if (setttings.rotate)
        {
            rotateTo.eulerAngles = new Vector3(0, 0, -setttings.animationValue);
            StartCoroutine(RotateObject(setttings.gm.transform, rotateFrom, rotateTo, 0.1f));

            yield return new WaitForSeconds(0.4f);

            rotateFrom = setttings.gm.transform.rotation;
            rotateTo.eulerAngles = new Vector3(0, 0, 0);
            StartCoroutine(RotateObject(setttings.gm.transform, rotateFrom, rotateTo, 0.1f));
        }

        if (setttings.translate)
        {
            // The mag button moves out over 0.1 s and back over 0.1 s after a 0.2 s pause.
            StartCoroutine(Translate(dugme.transform, setttings.startPosT, setttings.EndPosT, 0.1f));

            yield return new WaitForSeconds(0.2f);

            StartCoroutine(Translate(dugme.transform, setttings.EndPosT, setttings.startPosT, 0.1f));
        }

        if (setttings.scale)
        {
            // onOffValue is set to true in Start, so the first call applies scaleValue and the
            // second resets scale to 1.
            if (setttings.onOffValue)
            {
                setttings.gm.transform.localScale = new Vector3(setttings.scaleValue, setttings.scaleValue, 1);              
            }
            else
            {
                setttings.gm.transform.localScale = new Vector3(1, 1, 1);
            }
            setttings.onOffValue = !setttings.onOffValue;
        }

        if (setttings.OnOff)
        {
            StartCoroutine(OnOff());
        }
    }

    /// <summary>
    /// Hides the sprite for 0.2 s, or with InverseOnOff shows it for 0.2 s and then hides it.
    /// </summary>
    IEnumerator OnOff()
    {
        if (setttings.InverseOnOff != true)
        {
            setttings.gm.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(0.2f);
            setttings.gm.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            setttings.gm.GetComponent<SpriteRenderer>().enabled = true;
            yield return new WaitForSeconds(0.2f);
            setttings.gm.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// Works in local space, unlike RotateObject, which sets world rotation.
    /// </summary>
    IEnumerator Translate(Transform gm, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            gm.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }

    IEnumerator Scale(Transform gmT, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            gmT.transform.localScale = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }
    #endregion

    public void PlaySoundIn()
    {
        MagSoundIn.Play();
    }

    public void PlaySoundOut()
    {
        MagSoundOut.Play();
    }

    public void DisableTouch(bool setBool)
    {
        isReloading = setBool;
    }

    /// <summary>
    /// Only an empty magazine hides the magazine bullet and clears repertir.firstTimeRep.
    /// </summary>
    public void CheckForCount()
    {

        if (shot.countt == 0)
        {
            magBullet.SetActive(false);
            repertir.firstTimeRep = false;
        }
    }

    public void SetActive()
    {
        magBullet.SetActive(true);
    }

    /// <summary>
    /// Guarded entry point; FinalReload itself does not check isReloading.
    /// </summary>
    public void magazineClick()
    {
        if (!isReloading)
        {
            FinalReload();
        }
    }

    public void FinalReload()
    {
        StartCoroutine(FinalReloadCor());
    }

    /// <summary>
    /// Timeline: out at 0 s; in at 0.5 s; refill and pivot back at 0.8 s; flags cleared at 1.3 s;
    /// second refill and unlock at 2.0 s.
    /// </summary>
    IEnumerator FinalReloadCor()
    {
        isReloading = true;
        PlaySoundOut();
        anim.Play(imePuske + "SanzerOut");

        // Runs before the refill, so it reflects the count when the reload began.
        CheckForCount();
        repertir.outMagazin = true;
        shot.magOut = true;
        // isOptions also stops Update's click handling for the rest of the sequence.
        shot.isOptions = true;

        if (shot.readyToFire != true)
        {
            UpEndRotation.eulerAngles = new Vector3(0, 0, -(dodatnaRotacija / 2));
            StartCoroutine(RotateObject(pivotGm.transform, pivotGm.transform.rotation, UpEndRotation, 0.2f));
        }

        StartCoroutine(SettingsAnim());

        yield return new WaitForSeconds(0.5f);
        anim.Play(imePuske + "SanzerIn");
        SetActive();

        UpEndRotation.eulerAngles = new Vector3(0, 0, dodatnaRotacija);
        // Starts from the pivot's current rotation, so it continues from wherever the earlier tilt
        // reached.
        StartCoroutine(RotateObject(pivotGm.transform, pivotGm.transform.rotation, UpEndRotation, 0.3f));

        yield return new WaitForSeconds(0.3f);
        shot.countt = shot.Count;
        UpEndRotation.eulerAngles = new Vector3(0, 0, 0);
        StartCoroutine(RotateObject(pivotGm.transform, pivotGm.transform.rotation, UpEndRotation, 0.2f));
        // Hides the reload button once the new magazine is counted.
        reloadAnimator.SetBool("ShowReloadButton", false);

        if (shot.readyToFire)
        {
            fireButton.interactable = true;
        }

        StartCoroutine(SettingsAnim());

        yield return new WaitForSeconds(0.5f);
        repertir.outMagazin = false;

        // Clears the Repertir flags when the weapon was not ready to fire or the count is zero.
        if (shot.countt == 0 || shot.readyToFire != true)
        {
            repertir.firstTimeRep = false;
            repertir.PrviReload = false;
        }

        shot.magOut = false;
        shot.isOptions = false;
        PlaySoundIn();

        yield return new WaitForSeconds(0.7f);
        // Refilled a second time, overwriting any change made during the last 0.7 s wait.
        shot.countt = shot.Count;

        // Calls ClickDetectTarget only when the weapon was not ready to fire and autoReload is on.
        if (shot.readyToFire != true && shot.autoReload)
        {
            repertir.ClickDetectTarget();
        }

        // Released last, so clicks during the whole sequence of about two seconds are ignored.
        isReloading = false;
    }
}
