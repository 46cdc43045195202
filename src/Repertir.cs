/*
 * Lets the player work a gun's slide, bolt, revolver hammer or shotgun pump by dragging or tapping
 * its slider object, and keeps the chambered round, ammo count and fire readiness of the shared
 * Shot component in step. Update starts a drag when a click raycast hits the slider. Move follows
 * the pointer along local x and tilts the pivot, and DetectTargetPos turns slider positions into
 * sounds, ejection and rechambering. On release, FinishHim, PistolFinish or RevolverFinish return
 * the parts. The coroutines that animate these returns hold shot.isOptions true while they run,
 * and ClickDetectTarget and ShotGun check it before starting another cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Repertir : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so with several Repertir components the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static Repertir instance = null;
    /// <summary>
    /// Slider travel to the left of its rest x. With horizontalLimitSet 1.8 and a rest x
    /// (RepOffSetX) of 0.3, Start gives moveMinAndMaxLimit (-1.5, 0.3) and horizontalLimitDefault
    /// 1.5. With kadDaIzbaciUbaci 0.5 it gives ubacivanjePos 1.0, so the round ejects once x &lt;=
    /// -1.0 and the pull counts as complete at x &lt;= -1.5.
    /// </summary>
    public float horizontalLimitSet=1.8f;
    public static float horizontalLimit;
    public static float horizontalLimitDefault;
    /// <summary>
    /// Distance below its resting local y from which BulletIn slides a chambered round up into
    /// place.
    /// </summary>
    public float bulletInValue = 0.3f;
    public float whenToEjectValue= 0.2f;
    /// <summary>
    /// Cocked hammer angle in degrees about z. A hammer pistol starts at it, the revolver's cocked
    /// pose EndRep uses it, and RevolverFinish cocks only past three quarters of it.
    /// </summary>
    public float HammerRotation = 30f;
    /// <summary>
    /// Subtracted from horizontalLimitDefault to get ubacivanjePos, the pull depth at which
    /// DetectTargetPos ejects and past which a return rechambers; larger values eject earlier in
    /// the pull.
    /// </summary>
    public float kadDaIzbaciUbaci= 0.5f;

    [HideInInspector]
    public float clampedzOk;
    [HideInInspector]
    public int curPosCount;
    [HideInInspector]
    public GameObject burence;
    [HideInInspector]
    public bool isShotgun,lockedTouch, outMagazin,firstTimeRep, bulletIn=true, bulletsInMag=true, isRevolver,PrviReload;
    private bool flip;





    [HideInInspector]
    public Vector2 moveMinAndMaxLimit;

    Shot shot;
    Vector3 EndPos;
    GameObject bullet;
    ParticleSystem ejectBullet;
    ParticleSystem ejectShell;


    private bool isPumped = false;
    GameObject triggerGm;
    private float clampedz;
    private bool isPistol;
    private GameObject hammer;
    private bool withHammer;
    Vector3 startPosB;
    float pivotOffSetZR;
    GameObject pivot;
    float ubacivanjePos;
    AudioSource ejectShellSound;

    Quaternion ZeroRotation;
    Vector3 ZeroPosition;
    Vector3 TrzajPosition;
    Animator reloadAnimator;
    Button fireButton;
    [SerializeField]
    bool noUse;

    GameObject partsGm;
    private GameObject magazineGm;
    private GameObject sliderGm;
    private GameObject rateOfFireGm;

    private bool isTouchedDown;
    private Vector3 mouseLastPos;
    float sliderOffSet = 0;
    static int currentSliderPos;
    float whenToEject;
    float okRotEnd;

    Quaternion StartRot;
    Quaternion EndRep;
    Quaternion OkRepEnd;
    private bool isCockedOnce;
    bool[] bullFired;
    private bool isAr15;
    [HideInInspector]
    public int hammerPos;
    [HideInInspector]
    public float RepOffSetX;
    Vector2 _currentSwipe;
    /// <summary>
    /// pivotscrollDistanceX accumulates the pivot tilt and scrollDeltaX holds the last frame's
    /// pointer delta; both are zeroed when a drag ends.
    /// </summary>
    static float scrollDistanceX;
    static float pivotscrollDistanceX;
    Vector2 _firstPressPos;
    Vector2 _secondPressPos;
    static float scrollDeltaX;
    private bool detectOnce=false;
    AudioSource repPull, repRelease;
    /// <summary>
    /// One-shot latches for a single pull. repEndPlaySoundOnce stops the full-pull branch repeating
    /// while the slider sits at the limit, and repPullBool marks that the eject threshold was
    /// handled and allows rechambering. repReleaseBool is cleared at full pull, so the return plays
    /// the release sound once.
    /// </summary>
    bool repPullBool = false, repReleaseBool=true, repEndPlaySoundOnce, isTouching= true;
    Vector3 pointA;
    Vector3 pointB;
    Animator bureAnimator;
    /// <summary>
    /// Holds the AR-15 cover Animator. Start replaces it with the one on the object named cover
    /// when Shot reports an AR-15, and DetectTargetPos opens the cover on ejection.
    /// </summary>
    public Ar15r ar15;
    string sceneName;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        sceneName = SceneManager.GetActiveScene().name;
        // Scene parts are found by name, so the root must be called the scene name followed by "
        // parts" and hold a child named pivot. Shot is read from it even for a noUse component.
        partsGm = GameObject.Find(sceneName + " parts");
        shot = partsGm.GetComponent<Shot>();
        // A noUse component skips every lookup below, and Update returns at once for it.
        if (!noUse)
        {
            magazineGm = GameObject.FindGameObjectWithTag("magazin");
            
            sliderGm = GameObject.FindGameObjectWithTag("slider");
            rateOfFireGm = GameObject.FindGameObjectWithTag("rate of fire");
            
            triggerGm =GameObject.FindGameObjectWithTag("tr");
            fireButton = GameObject.Find("Fire Button").GetComponent<Button>();
            pivot = GameObject.Find(sceneName + " parts/pivot");
            reloadAnimator = GameObject.Find("Reload Button").GetComponent<Animator>();
            repPull = GameObject.Find("sounds/rep pull").GetComponent<AudioSource>();
            ejectShellSound = GameObject.Find("sounds/shell 1").GetComponent<AudioSource>();
            repRelease = GameObject.Find("sounds/rep release").GetComponent<AudioSource>();
            bullet = GameObject.FindGameObjectWithTag("bullet");
            ejectBullet = GameObject.FindGameObjectWithTag("eject bullet").GetComponent<ParticleSystem>();
            ejectShell = GameObject.FindGameObjectWithTag("eject shell").GetComponent<ParticleSystem>();


            PrviReload = true;
            TrzajPosition = new Vector3(0.2f, 0, 0);
            ZeroRotation = Quaternion.identity;
            ZeroPosition = new Vector3(0, 0, 0);
            // The slider's resting local x is both the upper drag bound and the position
            // DetectTargetPos treats as fully returned.
            RepOffSetX = sliderGm.transform.localPosition.x;
            clampedz = 0;
            OkRepEnd = Quaternion.identity;
            OkRepEnd.eulerAngles = new Vector3(0, 0, -okRotEnd + 5);
            // Read from RotateOk, whose Awake publishes its animationValue in this static; Awake
            // calls of scene objects run before any Start.
            okRotEnd = RotateOk.rotateOkEndFloat;
            horizontalLimit = horizontalLimitSet;
            horizontalLimitDefault = horizontalLimitSet - RepOffSetX;
            ubacivanjePos = horizontalLimitDefault- kadDaIzbaciUbaci;
            outMagazin = false;
            firstTimeRep = true;

            lockedTouch = false;
            moveMinAndMaxLimit = new Vector2(RepOffSetX - horizontalLimit, RepOffSetX);
            scrollDistanceX = sliderGm.transform.localPosition.x;
            // Rest position kept as pointA; FinishHim, CMoveObject and the shotgun pump all return
            // the slider to it.
            pointA = sliderGm.transform.localPosition;





            isPistol = shot.isPistol;
            withHammer = shot.pistol.withHammer;
            // The round's rest position EndPos and its lowered start startPosB bracket every
            // BulletIn slide.
            if (bullet != null)
            {
                EndPos = bullet.transform.localPosition;
                startPosB = new Vector3(bullet.transform.localPosition.x, bullet.transform.localPosition.y - bulletInValue, bullet.transform.localPosition.z);
            }
            if (GameObject.FindGameObjectWithTag("hammer") != null)
            {
                hammer = GameObject.FindGameObjectWithTag("hammer");

                if (isPistol)
                {
                    // A pistol with a hammer starts cocked at HammerRotation.
                    if (withHammer)
                    {
                        Quaternion zero = Quaternion.identity;
                        zero.eulerAngles = new Vector3(0, 0, HammerRotation);
                        hammer.transform.localRotation = zero;
                    }
                }
            }

            isTouching = false;

            isRevolver = shot.isRevolver;
            if (isRevolver)
            {
                // Revolver targets: the slider cocks to EndRep at HammerRotation, and the trigger
                // to OkRepEnd at 5 degrees short of RotateOk's press angle, e.g. an animationValue
                // of 14 gives -9.
                StartRot = Quaternion.identity;
                EndRep = Quaternion.identity;
                EndRep.eulerAngles = new Vector3(0, 0, HammerRotation);
                okRotEnd = RotateOk.rotateOkEndFloat;
                OkRepEnd = Quaternion.identity;
                OkRepEnd.eulerAngles = new Vector3(0, 0, -okRotEnd + 5);
            }
            isAr15 = shot.isAr15;
            if (isAr15)
            {
                ar15.coverAnimator = GameObject.Find("cover").GetComponent<Animator>();
            }
        }

        isShotgun = shot.isShotgun;
    }

    /// <summary>
    /// Input is ignored for a noUse component and while building, an item panel or the menu is open.
    /// </summary>
    void Update()
    {
        if (noUse)
        {
            return;
        }

        if (BuildController.instance.isBuilding)
        {
            return;
        }

        if (BuildController.instance.isItemsShowing)
        {
            return;
        }
        if (BuildController.instance.isItemsExtraShowing)
        {
            return;
        }
        if (MenuScript.instance.isOn)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            // A drag only starts when the click's 100-unit raycast lands on the slider's own
            // collider. The pivot's current z angle is stored so that Move tilts the pivot
            // relative to it.
            if (Physics.Raycast(ray, out hit, 100.0f) && hit.transform == sliderGm.transform)
            {
                mouseLastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pivotOffSetZR = pivot.transform.eulerAngles.z;
				if(isShotgun)
				{
					// A shotgun tap toggles the pump straight away; Move returns early for
					// shotguns, so no dragging follows.
					ShotGun();
				}
				// Hammer accumulator for Move, seeded from the z component of the slider's local
				// rotation quaternion.
				clampedz = -sliderGm.transform.localRotation.z;
				isTouching = true;
				isTouchedDown = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isTouching)
            {
                // Slide guns spring back through FinishHim and clear the drag accumulators, and
                // pistols then decide in PistolFinish whether the hammer stays cocked. Shotgun
                // releases do nothing here, since the pump toggles on press.
                if (!isRevolver && !isShotgun)
                {
                    FinishHim();
                    scrollDistanceX = 0;
                    pivotscrollDistanceX = 0;
                    scrollDeltaX = 0;
                    clampedz = 0;
                    isTouching = false;

                    if (isPistol)
                    {
                        PistolFinish();
                    }
                }
                else
                {
                    if (isRevolver)
                    {
                        clampedz = 0;
                        isTouching = false;

                        RevolverFinish();
                    }
                }
            }
        }

        if (isTouching)
        {
            Move();
        }
    }

    private void Move()
    {
        if (isShotgun) { return; }

        Vector3 newMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // World-space pointer movement since last frame; a negative x pulls the slider back.
        float x = newMousePos.x - mouseLastPos.x;
        // Example: slider at -1.4, a -0.3 move and limits (-1.5, 0.3) clamp the new x to -1.5.
        float clampx = Mathf.Clamp((sliderGm.transform.localPosition.x + x), moveMinAndMaxLimit.x, moveMinAndMaxLimit.y);

        mouseLastPos = newMousePos;

        

        // For revolvers nothing is applied during the drag; RevolverFinish acts on the slider's
        // rotation at release.
        if (!isRevolver)
        {
            sliderGm.transform.localPosition = new Vector3(clampx, sliderGm.transform.localPosition.y, sliderGm.transform.localPosition.z);
            
            scrollDeltaX = x;

            // Tilt grows by delta * deltaTime * 10 and stays within -4 to 1 degrees. For example,
            // a -0.05 move at 60 frames per second adds about -0.008. It is applied negated on top
            // of the stored start angle.
            pivotscrollDistanceX = Mathf.Clamp(pivotscrollDistanceX + scrollDeltaX * Time.deltaTime * 10, -4.00f, 1.00f);
            Quaternion zero = Quaternion.identity;
            zero.eulerAngles = new Vector3(0, 0, -pivotscrollDistanceX + pivotOffSetZR);
            pivot.transform.localRotation = zero;
            if (isPistol)
            {
                if (withHammer)
                {
                    // The hammer follows the pull only while its read z angle is at most
                    // HammerRotation. In that range, clampedz moves by delta * 750 * deltaTime
                    // within -HammerRotation to 0, and the hammer is set to its negation. Past
                    // that angle the hammer stops following and uZadnjiPolozaj is set.
                    if (hammer.transform.localRotation.eulerAngles.z <= HammerRotation)
                    {
                        clampedz = Mathf.Clamp(clampedz + scrollDeltaX * 30 * Time.deltaTime * 25, -HammerRotation, 0);


                        Quaternion hammerZe = Quaternion.identity;
                        hammerZe.eulerAngles = new Vector3(0, 0, -clampedz);
                        hammer.transform.localRotation = hammerZe;

                        shot.pistol.uZadnjiPolozaj = false;
                    }
                    else
                    {
                        shot.pistol.uZadnjiPolozaj = true;
                    }
                }
            }

            DetectTargetPos();
        }
    }


    void RevolverFinish()
    {
        // Cocks if the slider's z angle has reached three quarters of HammerRotation, e.g. 22.5
        // for 30. Slider and trigger then snap there in 0.08 seconds and Shot gets hammerPos 1;
        // otherwise both return to identity and hammerPos is 0. RotateObject zeroes clampedz for
        // revolvers when each rotation ends.
        float rotZ = sliderGm.transform.localRotation.eulerAngles.z;
        if (rotZ >= (HammerRotation / 2 + HammerRotation / 4))
        {
            StartCoroutine(RotateObject(sliderGm.transform, sliderGm.transform.localRotation, EndRep, 0.08f));
            StartCoroutine(RotateObject(triggerGm.transform, triggerGm.transform.localRotation, OkRepEnd, 0.08f));

            clampedz = -HammerRotation;
            clampedzOk = -okRotEnd;

            shot.hammerPos = 1;
        }
        else
        {
            StartCoroutine(RotateObject(sliderGm.transform, sliderGm.transform.localRotation, Quaternion.identity, 0.08f));
            StartCoroutine(RotateObject(triggerGm.transform, triggerGm.transform.localRotation, Quaternion.identity, 0.08f));

            clampedz = 0;
            clampedzOk = 0;
            shot.hammerPos = 0;

            isCockedOnce = false;
        }
    }

    /// <summary>
    /// Drops the hammer from HammerRotation to rest over Shot's delay. HammerAttack only animates
    /// while uZadnjiPolozaj is set.
    /// </summary>
    public void PistolHammerAttack()
    {
        Quaternion endPos = Quaternion.identity;
        endPos.eulerAngles = new Vector3(0, 0, HammerRotation);
        StartCoroutine(HammerAttack(hammer.transform, endPos, Quaternion.identity, shot.delayedTime));
    }

    void PistolFinish()
    {
        // A hammer not past its cocked angle is returned to rest and touch is unlocked. One past
        // it stays cocked, with touch locked and uZadnjiPolozaj set, which HammerAttack later
        // checks.
        if (hammer.transform.localRotation.eulerAngles.z <= HammerRotation)
        {
            pistolHammerReset();
            lockedTouch = false;
            isTouching = false;
        }
        else
        {
            lockedTouch = true;
            shot.pistol.uZadnjiPolozaj = true;
        }
    }

    void pistolHammerReset()
    {
        if (shot.pistol.uZadnjiPolozaj)
        {
            shot.pistol.uZadnjiPolozaj = false;
        }

        // The rotation back to rest takes a quarter of Shot's delay, e.g. 0.05 seconds for 0.2,
        // and the drag accumulators are zeroed for the next drag.
        float time = shot.delayedTime / 2;
        StartCoroutine(RotateObject(hammer.transform, hammer.transform.localRotation, Quaternion.identity, time / 2));

        scrollDistanceX = 0;
        scrollDeltaX = 0;
        pivotscrollDistanceX = 0;
    }

    private void DetectTargetPos()
    {

        // Full pull is reached once x is at or beyond -horizontalLimitDefault, and
        // repEndPlaySoundOnce makes this run once per pull. It plays the pull sound and clears the
        // release latch. With a magazine in and rounds left, it also marks the gun ready unless
        // modeOfFire is 1.
        if (sliderGm.transform.localPosition.x <= (-horizontalLimitDefault))
        {
            if (!repEndPlaySoundOnce)
            {
                repEndPlaySoundOnce = true;
                repReleaseBool = false;
                repPull.Play();

                if (!outMagazin)
                {
                    if (shot.countt != 0 && shot.modeOfFire != 1)
                    {
                        shot.readyToFire = true;
                        fireButton.interactable = true;
                    }
                    
                }
                if (!outMagazin && shot.modeOfFire!=1)
                { firstTimeRep = true; }
            }

        }

        

        // The eject threshold at -ubacivanjePos is handled once per pull through repPullBool. With
        // a magazine in, firstTimeRep set and rounds left, PrviReload decides. False only sets the
        // latch and returns, skipping the checks below this frame. True ejects the round, opens an
        // AR-15 cover and spends one round unless shot.ammo is set; at zero it shows reload (not
        // for shotguns) and disables fire.
        if (sliderGm.transform.localPosition.x <= (-ubacivanjePos))
        {
            if (!repPullBool)
            {
                if (firstTimeRep && !outMagazin)
                {
                    if (shot.countt != 0)
                    {
                        if (!PrviReload)
                        {
                            repPullBool = true;
                            return;
                        }
                        else
                        {
                            repPullBool = true;

                        ejectBullet.Play();
                        bullet.SetActive(false);

                        if (shot.isAr15)
                        {
                            ar15.coverAnimator.SetBool("cover open", true);
                        }
                        if (!shot.ammo)
                        {
                            shot.countt--;
                        }
                        if (shot.countt == 0)
                        {
                            if (!isShotgun)
                            {
                                reloadAnimator.SetBool("ShowReloadButton", true);
                            }
                            fireButton.interactable = false;
                        }

                        repEndPlaySoundOnce = false;
                        }
                    }
                }
                else
                {
                    // With the magazine out, the first pull ejects the chambered round and spends
                    // it. Clearing PrviReload makes the branch above skip ejection until BulletIn
                    // or ClickDetectTarget sets it again.
                    if (outMagazin && shot.countt != 0)
                    {
                        if (firstTimeRep)
                        {
                            firstTimeRep = false;
                            bullet.SetActive(false);

                            ejectBullet.Play();
                            shot.readyToFire = false;
                            shot.countt--;
                            PrviReload = false;
                        }
                    }
                }
            }
        }
        // Rechamber on the way back: the ejected round reappears and slides in over 0.35 seconds.
        // This needs the slider back past -ubacivanjePos with the latch set, rounds left, a
        // magazine in and modeOfFire not 1. For example, with ubacivanjePos 1.0, moving from -1.5
        // back to -0.9 triggers it.
        if (!bullet.activeSelf)
        {
            if (sliderGm.transform.localPosition.x >= (-ubacivanjePos))
            {
                if (repPullBool)
                {
                    if (shot.countt != 0)
                    {
                        if (!outMagazin)
                        {
                            if (shot.modeOfFire != 1)
                            {
                                bullet.SetActive(true);
                                StartCoroutine(BulletIn(bullet.transform, startPosB, EndPos, 0.35f));
                            }


                        }
                    }

                }

            }
        }



        

        // Exact equality works because the drag clamp's upper bound and pointA both equal
        // RepOffSetX. Returning home plays the release sound once and rearms the pull-sound latch.
        // It readies the gun under the same magazine and round checks, and clears isOptions and
        // repPullBool for the next pull.
        if (sliderGm.transform.localPosition.x == RepOffSetX)
        {
            if (!repReleaseBool)
            {
                repReleaseBool = true;
                repEndPlaySoundOnce = false;
                repRelease.Play();

                if (!outMagazin)
                {
                    if (shot.countt != 0)
                    {
                        if (shot.modeOfFire != 1)
                        {
                            shot.readyToFire = true;
                            fireButton.interactable = true;
                        }
                    }
                }

                shot.isOptions = false;
                repPullBool = false;
            }
        }


    }

    public void OnValueChanged()
    {
        if (!noUse && shot != null)
        {
            // Eject particles play at the inverse of Shot's slider value, e.g. 2 halves their
            // speed.
            ejectBullet.playbackSpeed = 1 / shot.sliderValue();
            ejectShell.playbackSpeed = 1 / shot.sliderValue();
        }
    }

    void FinishHim()
    {
        float time = shot.delayedTime / 2;
        // A round ejected during the drag but not yet rechambered is slid in over a quarter of
        // Shot's delay.
        if (!bullet.activeSelf )
        {
            if (!outMagazin )
            {
                if (shot.countt != 0)
                {
                    if (repPullBool)
                    {
                        if (shot.modeOfFire != 1)
                        {
                            bullet.SetActive(true);
                            StartCoroutine(BulletIn(bullet.transform, startPosB, EndPos, time / 2));
                        }


                    }
                }
            }

        }

        lockedTouch = true;
        float clampTime = 0.2f;
        pointB = sliderGm.transform.localPosition;
        float decreaseVal;
        // Return duration scales with pull distance. A pull to -1.5 from a rest x of 0.3 takes 1.8
        // / 22 ≈ 0.08 seconds for a pistol and 1.8 / 10 = 0.18 for other guns. MoveObject only
        // plays the release sound past 0.03 or 0.07 seconds, so pulls shorter than about 0.66 or
        // 0.7 units return silently.
        if (shot.isPistol)
        {
            decreaseVal = (pointB.x - RepOffSetX) / 22f;
        }
        else
        {
            decreaseVal = (pointB.x - pointA.x) / 10f;
        }
        StartCoroutine(MoveObject(sliderGm.transform, pointB, pointA, Mathf.Abs(decreaseVal)));
        
        // The pivot eases back to identity in 0.2 seconds, starting from its world rotation.
        Quaternion piv = pivot.transform.rotation;
        StartCoroutine(RotateObject(pivot.transform,piv,Quaternion.identity,clampTime));

        // An empty gun shows the reload button and disables fire, except for shotguns.
        if (shot.countt == 0)
        {
            if (!isShotgun)
            {
                reloadAnimator.SetBool("ShowReloadButton", true);
                fireButton.interactable = false;
            }
        }
    }

    /// <summary>
    /// Lerps a position over time seconds with shot.isOptions held true, so taps and pump toggles
    /// are refused meanwhile. At the end it plays the release sound for long enough returns and
    /// resets the pull latches. For a shotgun it instead plays the release sound once and readies
    /// the gun if the latch was open.
    /// </summary>
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        shot.isOptions = true;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime* rate;
            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }

        if (shot.isPistol)
        {
            if (time > 0.03f)
            {
                repRelease.Play();
            }
        }
        else
        {
            if (!isShotgun)
            {
                if (time > 0.07f)
                {
                    repRelease.Play();
                }
            }
        }

        if (!isShotgun)
        {
            repPullBool = false;
            repReleaseBool = true;
            repEndPlaySoundOnce = false;
        }
        else
        {
            if (isShotgun)
            {
                if (!repReleaseBool)
                {
                    repEndPlaySoundOnce = false;
                    repRelease.Play();

                    repReleaseBool = true;
                    if (!outMagazin)
                    {
                        if (shot.countt != 0)
                        {
                            if (shot.modeOfFire != 1)
                            {
                                shot.readyToFire = true;
                                fireButton.interactable = true;
                            }
                        }
                    }
                    repPullBool = false;
                }
            }
        }

        scrollDistanceX = 0;
        scrollDeltaX = 0;
        lockedTouch = false;
        shot.isOptions = false;
    }

    /// <summary>
    /// Slides the chambered round up to endPos, then rearms firstTimeRep and PrviReload so the next
    /// pull ejects it, and clears Shot's isFired.
    /// </summary>
    IEnumerator BulletIn(Transform bullettransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f; float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            bullettransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            
            yield return null;
        }
        firstTimeRep = true;
        PrviReload = true;
        shot.isFired = false;
    }

    /// <summary>
    /// Lets other code rerun the chambering slide over half of Shot's delay.
    /// </summary>
    public void CallRepertir() { StartCoroutine(BulletIn(bullet.transform, startPosB, EndPos, shot.delayedTime / 2)); }

    /// <summary>
    /// Rotates any transform over time seconds; on completion it unlocks touch and, for a revolver,
    /// resets clampedz, whichever transform was rotated.
    /// </summary>
    public IEnumerator RotateObject(Transform thisTransform, Quaternion startRotation, Quaternion endRotation, float time)
    {
        var i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.localRotation = Quaternion.Lerp(startRotation, endRotation, i);
            yield return null;
        }
        lockedTouch = false;
        if (isRevolver)
        {
            clampedz = 0;
        }
    }

    /// <summary>
    /// Runs only while uZadnjiPolozaj is set. The first leg runs ten times faster than time and the
    /// return six times faster, e.g. 0.02 and about 0.033 seconds for a delay of 0.2. The return
    /// happens only with rounds left; at zero uZadnjiPolozaj is cleared and the hammer stays at
    /// endPos.
    /// </summary>
    public IEnumerator HammerAttack(Transform thisTransform, Quaternion startPos, Quaternion endPos, float time)
    {
        if (shot.pistol.uZadnjiPolozaj)
        {
            var i = 0.0f;
            float rate = 1.0f / time;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate * 10;
                thisTransform.localRotation = Quaternion.Lerp(startPos, endPos, i);
                yield return null;

            }

            if (shot.countt != 0)
            {
                i = 0.0f;

                rate = 1.0f / (time);
                while (i < 1.0f)
                {
                    i += Time.deltaTime * rate * 6;
                    thisTransform.localRotation = Quaternion.Lerp(endPos, startPos, i);
                    yield return null;

                }

            }

            if (shot.countt == 0)
            {
                shot.pistol.uZadnjiPolozaj = false;
            }
        }
    }

    /// <summary>
    /// Full automatic slide cycle started by ClickDetectTarget. The forward leg takes time seconds;
    /// then the hammer recocks, the chambered round is ejected and spent (only ejected with the
    /// magazine out) and a new one slides in. The slide then returns 1.5 times faster, e.g. 0.2
    /// seconds for 0.3.
    /// </summary>
    IEnumerator CMoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        shot.isOptions = true;
        float rate = 1.0f / time;
        // With uZadnjiPolozaj set, the forward leg and ejection are skipped, but the return leg
        // still starts from endPos, so the slide jumps to the pulled position first.
        if (!shot.pistol.uZadnjiPolozaj)
        {
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate; // speed of movement
                thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i); // for Lerp use: select start and end positions + time
                yield return null; // wait for next frame
            }
            if (withHammer)
            {
                StartCoroutine(RotateObject(hammer.transform, hammer.transform.localRotation, Quaternion.Euler(0, 0, HammerRotation), 0.2f));
            }
            if (!outMagazin)
            {
                if (shot.countt != 0)
                {
                    if (shot.modeOfFire != 1)
                    {
                        shot.readyToFire = true;
                    }
                }
            }
            else
            {
                if (bullet.activeSelf)
                {
                    bullet.SetActive(false);
                    ejectBullet.playbackSpeed = 1;
                    ejectBullet.Play();
                    firstTimeRep = false;
                    shot.readyToFire = false;
                }
            }
            if (firstTimeRep && !outMagazin)
            {
                if (shot.countt != 0)
                {
                    bullet.SetActive(false);
                    ejectBullet.playbackSpeed = 1;
                    ejectBullet.Play();
                    if (!shot.ammo)
                    {
                        shot.countt--;
                    }
                }
            }
            if (!bullet.activeSelf)
            {
                if (shot.countt != 0)
                {
                    {
                        if (!outMagazin)
                        {
                            if (shot.modeOfFire != 1)
                            {
                                bullet.SetActive(true);
                                StartCoroutine(BulletIn(bullet.transform, startPosB, EndPos, 0.3f));
                            }


                        }
                    }

                }

            }
        }

        repRelease.Play();
        i = 0.0f;
        rate = 1.0f / time * 1.5f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.localPosition = Vector3.Lerp(endPos, startPos, i);
            yield return null;
        }
        repPullBool = false;
        // End state: with a magazine in and modeOfFire not 1, the gun is rearmed and shows a round
        // when any remain; with the magazine out, firing stays blocked.
        if (!outMagazin)
        {
            if (shot.modeOfFire != 1)
            {
                firstTimeRep = true;
                if (shot.countt != 0)
                {
                    shot.readyToFire = true;
                    bullet.SetActive(true);
                    fireButton.interactable = true;
                }
            }
        }
        else
        {
            firstTimeRep = false;
            shot.readyToFire = false;


        }

        shot.isOptions = false;
    }

    public void ClickDetectTarget()
    {
        // Tap alternative to dragging. It is ignored while a slider coroutine holds isOptions, for
        // noUse and for revolvers; it targets a point horizontalLimit left of rest.
        if (!shot.isOptions)
        {
            if (!noUse)
            {
                if (!isRevolver)
                {
                    repPull.Play();
                    PrviReload = true;
                    repEndPlaySoundOnce = false;
                    pointB = new Vector3(pointA.x - horizontalLimit, pointA.y, pointA.z);
                    StartCoroutine(CMoveObject(sliderGm.transform, pointA, pointB, 0.3f));

                }
            }
        }

    }

    public float repRotation()
    {
        // Returns the z component of the slider's world rotation quaternion, not an angle in
        // degrees.
        return sliderGm.transform.rotation.z;
    }
    void ShotGun()
    {
        // Taps during a pump movement are dropped while isOptions is set, and isPumped only flips
        // for accepted taps, so open and close alternate.
        if (!shot.isOptions)
        {
            if (!isPumped)
            { StartCoroutine(ShotgunOpen()); }
            else
            { ShotgunClose(); }


            isPumped = !isPumped;

            if (shot.countt == 0)
            {

                reloadAnimator.SetBool("ShowReloadButton", true);
            }
        }
       
    }

    /// <summary>
    /// Pulls the pump back over Shot's delay. At the halfway point it plays the pull sound; with
    /// rounds left and firstTimeRep set, it also ejects a shell and spends a round unless shot.ammo
    /// is set.
    /// </summary>
    IEnumerator ShotgunOpen()
    {
        pointB = new Vector3(pointA.x - horizontalLimit, pointA.y, pointA.z);


        StartCoroutine(ShotGunMoveObject(sliderGm.transform, sliderGm.transform.localPosition, pointB, shot.delayedTime));

        yield return new WaitForSeconds(shot.delayedTime / 2);
        repReleaseBool = false;
        repPull.Play();
        if (firstTimeRep && shot.countt != 0)
        {
            
            bullet.SetActive(false);
            ejectShell.Play();
            if (!shot.ammo)
            {
                shot.countt--;
            }
        }
        repPullBool = true;
        firstTimeRep = true;

    }

    /// <summary>
    /// Pushes the pump home and rechambers over a quarter of the delay. Fire readiness is set at
    /// once rather than when the movement ends, and an empty gun has fire disabled.
    /// </summary>
    void ShotgunClose()
    {
        StartCoroutine(ShotGunMoveObject(sliderGm.transform, sliderGm.transform.localPosition, pointA, shot.delayedTime));
        if (!bullet.activeSelf)
        {
            if (shot.countt != 0)
            {
                if (shot.modeOfFire != 1)
                {
                    bullet.SetActive(true);
                    StartCoroutine(BulletIn(bullet.transform, startPosB, EndPos, shot.delayedTime / 4));
                }


            }

        }
        repRelease.Play();
        if (shot.countt != 0)
        {
            if (shot.modeOfFire != 1)
            {
                shot.readyToFire = true;
                fireButton.interactable = true;
            }
        }
        if (shot.countt == 0)
        {
            shot.readyToFire = false;
            fireButton.interactable = false;
        }
    }

    /// <summary>
    /// Same lerp as MoveObject without the end-of-move bookkeeping; it only holds isOptions for the
    /// duration.
    /// </summary>
    IEnumerator ShotGunMoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        shot.isOptions = true;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate * 1; // speed of movement

            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i); // for Lerp use: select start and end positions + time
            yield return null; // wait for next frame
        }
        shot.isOptions = false;
    }

    /// <summary>
    /// Serializable so the cover Animator field appears in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Ar15r
    {
        public Animator coverAnimator;
    }
}
