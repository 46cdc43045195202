/*
 * Drives the firing of one on-screen gun. Start finds scene objects by name or tag, restores the
 * saved ammo, smoke, vibration and speed settings, and caches the rest and recoil positions of the
 * movable part. Each frame, unless a build or menu screen is open, Update turns a hard shake or a
 * press held on the trigger collider into FireClick, which calls Shoot only while the slider
 * object sits exactly at its recorded rest offset. Shoot plays the animation, sound, flash and
 * smoke, may spend a round, and starts TranslateRep, which moves the part back and hands off to
 * Repertir. The shared counter field spaces out shots against delayedTime, which OnValueChanged
 * scales by the speed slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class Shot : MonoBehaviour
{
    /// <summary>
    /// Base minimum interval between shots in seconds; delayedTime is this times the speed slider
    /// value, e.g. 0.15 × 2 = 0.3 s.
    /// </summary>
    public float
        delayedTimeMain = .15f;
    private BoxCollider thisCollider;
    /// <summary>
    /// Magazine capacity: countt starts at this value, and for a revolver it also sets the number
    /// of chambers.
    /// </summary>
    public int
        Count = 30;
    /// <summary>
    /// Subtracted from Repertir's horizontalLimitSet in Start to give recoilValue, the distance the
    /// movable part travels back on each shot.
    /// </summary>
    public float
        recoilMinus = 0.2f;
    float
        pomerajSmoke;
    /// <summary>
    /// When the fire animation is already playing, Shoot restarts it from this time rather than
    /// from zero.
    /// </summary>
    public float
        animTime = .04f;
    [Space]
    public int
        SetModeOfFire = 3;
    [HideInInspector]
    public string
        sceneName;
    [HideInInspector]
    public int
        countt;
    Animation
        anim;
    bool
        lockedTouch;
    [HideInInspector]
    public float
        delayedTime;
    [HideInInspector]
    public float
        recoilValue;
    public bool
        isShotgun,
        isPistol,
        isAr15,
        isRevolver,
        isRifle,
        isLauncher;
    [System.Serializable]
    public class Ar15
    {
        public Sprite
            spriteOn,
            spriteOff;
        public Animator
            coverAnimator;
    }
    public Ar15
        ar15;

    [System.Serializable]
    public class Pistol
    {
        public bool
            withHammer;
        [HideInInspector]
        public GameObject
            hammer;
        public bool
            uZadnjiPolozaj;
    }
    public Pistol
        pistol;

    Repertir
        slider;
    [HideInInspector]
    public int
        modeOfFire;
    [HideInInspector]
    public bool
        isFired;
    [HideInInspector]
    public Transform
        MovableRep;
    bool
        slow;
    [HideInInspector]
    public bool
        ammo,
        flip,
        shake,
        readyToFire;
    bool
        vibrate,
        isOrientation;
    GameObject
        bullet,
       zrno;
    MeshRenderer
      zrnoMesh;
    AudioSource
        fireSound,
        fireSoundSuppressed,
        notLoadedSound;
    ParticleSystem
        smokeParticle;
    Vector3
        smokeStartPos;
    ParticleSystem
        flashParticle;
    public bool
        isSuppressor;

    static Slider
        sliderUI;
    Toggle
        toggleAmmo,
        toggleSmoke,
        toggleVibrate;
    [HideInInspector]
    public bool
        isOptions;
    [Space]
    bool
        isTouching = true;

    ParticleSystem
        ejectShell;
    /// <summary>
    /// EndPos is the movable part's resting local position; startPos is the same point moved back
    /// by recoilValue on x.
    /// </summary>
    Vector3
        startPos,
        EndPos;
    /// <summary>
    /// Set only outside the editor and used only to call Vibrate on the current Android activity.
    /// </summary>
    AndroidJavaClass
        jc;
    AndroidJavaObject
        jo;
    [HideInInspector]
    public bool
        magOut;
    /// <summary>
    /// The slider object's local x at Start. FireClick shoots only when the current x equals it
    /// exactly.
    /// </summary>
    float
        repOffSet;
    [HideInInspector]
    public int
        lastCount;
    /// <summary>
    /// Seconds since the last shot, compared with delayedTime in Shoot. Starting at -0.7 delays the
    /// first shot, e.g. with delayedTime 0.15 it can come no earlier than about 0.85 s.
    /// </summary>
    float
        counter = -0.7f;
    float
        dist,
        leftBorder,
        topBorder;
    /// <summary>
    /// The empty-click sound in Shoot plays once while it is true; nothing here sets it back to
    /// true.
    /// </summary>
    bool
        PlayEmptyOnce = true;
    bool
        smoke = true;
    Matrix4x4
        defaultMatrix;
    Animator
        reloadAnimator;

    Button
        fireButton;
    Camera
        myMainCamera;

    [HideInInspector]
    public bool
        autoReload;

    Reload
        reload;
    GameObject
        magazine;


    GameObject
        instantButton;
    bool
        isSlowed;
    /// <summary>
    /// Threshold for the magnitude of Input.acceleration, which is in g and near 1 when the device
    /// is still, so a sharp shake is needed.
    /// </summary>
    float
        kEraseAccelerationThreshold = 2f;
    /// <summary>
    /// counterAd starts at 1 with adInt 2. At the first emptying it rises to 2; at the second an
    /// interstitial shows and it goes to 0 and then 1. An ad therefore shows on every second
    /// emptying.
    /// </summary>
    [HideInInspector]
    public int
        counterAd = 1;
    [HideInInspector]
    public int
        adInt = 2;
    bool
        hopping;
    [HideInInspector]
    public Transform
        posCopyM;
    GameObject
        partsGm,
        magazineGm,
        sliderGm,
        rateOfFireGm,
        triggerGm;
    bool
        isMovable,
        isLockable;
    bool
        isRegisteredClickEvent;
    Vector3
        mouseLastPos;
    int
        currentActiveInt;
    int
        loadTheGunStep;

    static bool
        isWorking;

    [HideInInspector]
    public int
        hammerPos;
    GameObject
        burence;
    Animator
        bureAnimator;
    public GameObject[]
        revolverBullets;
    /// <summary>
    /// One flag per revolver chamber, true while that chamber still holds a round; Fire clears it
    /// and ReloadBullets sets all of them again.
    /// </summary>
    bool[]
        bullFired;
    /// <summary>
    /// Index of the current revolver chamber, advanced with wraparound by Bure.
    /// </summary>
    [HideInInspector]
    public int
        curPosCount;
    Vector2
        _currentSwipe;
    Vector2
        _firstPressPos;
    Vector2
        _secondPressPos;
    bool
        detectOnce;
    [HideInInspector]
    public bool
        canFire;
    /// <summary>
    /// Set in Awake, so Silencer, which polls until it is non-null, can reach the component before
    /// Start runs.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        currentActiveInt = 0;
        loadTheGunStep = 0;
        isSuppressor = false;

        sceneName = SceneManager.GetActiveScene().name;

        // partsGm has to be found here before Repertir is read from it below; the recoil setup and
        // OnValueChanged depend on that component.
        partsGm = GameObject.Find(sceneName + " parts");
        magazineGm = GameObject.Find("mag");
        sliderGm = GameObject.Find("slider");
        rateOfFireGm = GameObject.Find("rate of fire");
        triggerGm = GameObject.FindGameObjectWithTag("tr");

        if (PlayerPrefs.GetInt("main start", 0) == 1)
        {
            PlayerPrefs.SetInt("main start", 0);
        }

        smokeParticle = GameObject.Find("smoke").GetComponent<ParticleSystem>();
        toggleAmmo = GameObject.Find("Unlimited Toggle").GetComponent<Toggle>();
        toggleSmoke = GameObject.Find("Smoke Toggle").GetComponent<Toggle>();
        toggleVibrate = GameObject.Find("Vibration Toggle").GetComponent<Toggle>();
        myMainCamera = Camera.main;

        // slider is assigned only when an object tagged slider exists.
        if (GameObject.FindGameObjectWithTag("slider") != null)
        {
            sliderGm = GameObject.Find("slider");
            slider = partsGm.GetComponent<Repertir>();
        }

        if (PlayerPrefs.GetInt("ammunition", 0) == 1)
        {
            toggleAmmo.isOn = true;
            ammo = true;
        }
        else
        {
            toggleAmmo.isOn = false;
            ammo = false;
        }

        if (PlayerPrefs.GetInt("fx fog smoke and other", 1) == 1)
        {
            toggleSmoke.isOn = true;
            smoke = true;
        }
        else
        {
            toggleSmoke.isOn = false;
            smoke = false;
        }

        if (PlayerPrefs.GetInt("vibrate", 0) == 1)
        {
            toggleVibrate.isOn = true;
            vibrate = true;
        }
        else
        {
            toggleVibrate.isOn = false;
            vibrate = false;
        }

        // For a launcher, setup ends after the settings toggles.
        if (!isLauncher)
        {
            sliderUI = GameObject.Find("Slider UI").GetComponent<Slider>();
            anim = GameObject.Find(sceneName + " parts").GetComponent<Animation>();
            defaultMatrix = Camera.main.projectionMatrix;
            reloadAnimator = GameObject.Find("Reload Button").GetComponent<Animator>();
            fireButton = GameObject.Find("Fire Button").GetComponent<Button>();
            zrno = GameObject.FindGameObjectWithTag("bullet head");
            // A shotgun gets no zrnoMesh; TranslateRep, which uses it, runs only for other guns.
            if (!isShotgun)
                zrnoMesh = zrno.GetComponent<MeshRenderer>();
            bullet = GameObject.FindGameObjectWithTag("bullet");
            countt = Count;

            ejectShell = GameObject.FindGameObjectWithTag("eject shell").GetComponent<ParticleSystem>();
            fireSound = GameObject.Find("sounds/fire").GetComponent<AudioSource>();
            notLoadedSound = GameObject.Find("sounds/no ammo").GetComponent<AudioSource>();
            fireSoundSuppressed = GameObject.Find("sounds/fire silence").GetComponent<AudioSource>();
            flashParticle = GameObject.Find("flash").GetComponent<ParticleSystem>();

            smokeStartPos = smokeParticle.transform.localPosition;
            instantButton = GameObject.Find("Instant Slow");
            magOut = false;
            readyToFire = true;
            isTouching = true;
            lockedTouch = false;
            isFired = false;
            isOptions = false;
            Input.multiTouchEnabled = true;
            modeOfFire = SetModeOfFire;

            smokeNormalPosition = flashParticle.transform;


            if (!isShotgun && !isRevolver && GameObject.Find("mag") != null)
            {
                magazine = GameObject.Find("mag");
                reload = partsGm.GetComponent<Reload>();
            }
            // dist is the camera-to-trigger z distance, negated when flipped. leftBorder and
            // topBorder are the world x and y of viewport corner (0,0) at that depth.
            if (!flip)
            {
                dist = (triggerGm.transform.position - Camera.main.transform.position).z;
                leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
                topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y;
            }
            else
            {
                dist = -(triggerGm.transform.position - Camera.main.transform.position).z;
                leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
                topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y;
            }
            leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
            topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y;

            nategnut = false;

            if (!Application.isEditor)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            //pistol block
            if (isPistol && pistol.withHammer)
            {
                pistol.hammer = GameObject.FindGameObjectWithTag("hammer");
                pistol.uZadnjiPolozaj = true;
            }

            //end pistol block

            sliderGm = GameObject.FindGameObjectWithTag("slider");
            repOffSet = sliderGm.transform.localPosition.x;

            // Looks up the heads shell0 up to shell(Count-1) and marks every chamber loaded,
            // starting from chamber 0.
            if (isRevolver)
            {
                detectOnce = true;
                bullFired = new bool[Count];
                revolverBullets = new GameObject[Count];
                for (int i = 0; i < Count; i++)
                {
                    revolverBullets[i] = GameObject.Find("parts/pivot/cev pivot/burence/bullets/shell" + i + "/head");
                    bullFired[i] = true;
                }
                curPosCount = 0;

                burence = GameObject.Find("lrc1_bure");
                bureAnimator = burence.GetComponent<Animator>();
            }

            if (!isRevolver)
            {
                MovableRep = GameObject.Find("movable part").transform;
                // E.g. horizontalLimitSet 0.5 and recoilMinus 0.2 give recoilValue 0.3, so
                // startPos lies 0.3 behind the rest x.
                recoilValue = slider.horizontalLimitSet - recoilMinus;
                startPos = new Vector3(MovableRep.transform.localPosition.x - recoilValue, MovableRep.transform.localPosition.y, MovableRep.transform.localPosition.z);
                EndPos = MovableRep.transform.localPosition;
            }

            lastCount = 1;
            delayedTime = delayedTimeMain * sliderValue();
            // Applies the slider's scene value first, then applies it again after restoring the
            // saved value.
            OnValueChanged();
            sliderUI.value = PlayerPrefs.GetFloat("slider", 0);
            OnValueChanged();
            if (isAr15)
            {
                ar15.coverAnimator = GameObject.Find("cover").GetComponent<Animator>();
            }
        }
    }
    void Update()
    {
        // While a build, item or menu screen is showing, nothing runs, including the counter
        // increment, so paused time does not count towards the shot delay.
        if (BuildController.instance.isBuilding ||
            BuildController.instance.isItemsShowing ||
            BuildController.instance.isItemsExtraShowing ||
            MenuScript.instance.isOn)
            return;

        if (shake)
        {
            float X = Input.acceleration.x;
            float Y = Input.acceleration.y;
            float Z = Input.acceleration.z;
            // E.g. an acceleration of (1.2, 1.6, 0) gives a magnitude of 2.0, which meets the
            // threshold and fires.
            float sum = Mathf.Sqrt(X * X + Y * Y + Z * Z);

            if (sum >= kEraseAccelerationThreshold)
            {
                FireClick();
            }
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit Hit;
        // Only a press that starts on the trigger collider, within 1000 units, arms firing. A
        // release anywhere disarms it.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out Hit, 1000) && Hit.collider.gameObject == triggerGm.gameObject)
        {
            canFire = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            canFire = false;
        }
        if (canFire)
        {
            FireClick();
        }

        counter += Time.deltaTime;
    }
    [HideInInspector]
    public bool nategnut = true;

    /// <summary>
    /// Fires only with rounds left and after delayedTime has passed; counter goes back to 0 after
    /// each shot. E.g. at 60 fps with delayedTime 0.15, a held press fires about every tenth frame.
    /// </summary>
    public void Shoot()
    {
        if (countt != 0 && counter > delayedTime)
        {

            if (readyToFire)
            {
                // Blocks FireClick until TranslateRep clears it, or until the end of this method
                // for a shotgun.
                isOptions = true;

                if (!isShotgun)
                {
                    StartCoroutine(TranslateRep(MovableRep, EndPos, startPos, delayedTime / 3f));
                }
                else
                {
                    // A shotgun in mode 2 stays not ready after this shot until readyToFire is set
                    // true elsewhere.
                    if (modeOfFire == 2)
                    {
                        readyToFire = false;
                        isFired = true;
                    }
                }
                // Restarting from animTime lets rapid shots cut the previous fire animation short.
                if (anim.isPlaying)
                {
                    anim.Stop();
                    anim[sceneName + " fire"].time = animTime;
                    anim.Play(sceneName + " fire");
                }
                else
                {
                    anim.Play(sceneName + " fire");
                }


                if (vibrate && !Application.isEditor)
                    jo.Call("Vibrate", new object[] { 50 });// vibrate

                if (!isSuppressor)
                {
                    flashParticle.Play();
                    fireSound.PlayOneShot(fireSound.clip);
                }
                else
                {
                    fireSoundSuppressed.PlayOneShot(fireSoundSuppressed.clip);
                }

                if (smoke)
                {
                    smokeParticle.Play();
                }

                if (isAr15)
                {
                    if (!ar15.coverAnimator.GetBool("cover open"))
                    {
                        ar15.coverAnimator.SetBool("cover open", true);
                    }
                }
                // The unlimited-ammo setting and a shotgun both leave the count unchanged here.
                if (!ammo && !isShotgun)
                {
                    countt--;
                }
                // With the magazine out, the shot just fired empties the gun at once.
                if (magOut)
                {
                    countt = 0;
                    readyToFire = false;
                    isFired = true;
                    bullet.SetActive(false);
                }
                // Empty gun: hide the chambered bullet and stop firing, then either reload through
                // Reload, when auto reload is on and a Reload exists, or show the reload button,
                // except on a revolver.
                if (countt == 0)
                {
                    bullet.SetActive(false);
                    readyToFire = false;
                    if (autoReload)
                    {
                        if (reload != null)
                        {
                            reload.FinalReload();
                        }
                    }
                    else
                    {
                        if (!isRevolver)
                        {
                            reloadAnimator.SetBool("ShowReloadButton", true);
                        }
                    }
                    if (counterAd >= adInt)
                    {

                        AdsManager.instance.ShowInterstitial();
                        counterAd = 0;

                    }
                    counterAd++;
                    fireButton.interactable = false;
                }
                if (modeOfFire == 2)
                {
                    canFire = false;
                }

                counter = 0;
                if (isShotgun)
                {
                    isOptions = false;
                }
            }
            else
            {
                // Reached when readyToFire is false; the empty click sounds only the first time.
                if (PlayEmptyOnce)
                {
                    notLoadedSound.Play();
                    PlayEmptyOnce = false;
                }
            }
        }
        else
        {
            // Reached when the gun is empty or the delay has not passed; only the empty case drops
            // the hammer.
            if (pistol.withHammer && countt == 0)
            {
                slider.PistolHammerAttack();
            }

        }

    }

    /// <summary>
    /// A larger slider value slows everything down. E.g. 2 gives delayedTime 0.3 s, sound pitch
    /// 0.5, fire animation speed 0.5 and smoke playback 1.0. Repertir is then told to apply the
    /// same value.
    /// </summary>
    void OnValueChanged()
    {
        delayedTime = delayedTimeMain * sliderUI.value;
        fireSound.pitch = 1 / sliderUI.value;
        fireSoundSuppressed.pitch = 1 / sliderUI.value;
        smokeParticle.playbackSpeed = (1 / (sliderUI.value) * 2f);
        anim[sceneName + " fire"].speed = 1 / sliderUI.value;
        slider.OnValueChanged();
    }

    // rotation rep defined as coroutine for repertir script, here for changing speed of animation from shot script.
    IEnumerator TranslateRep(Transform repTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        // Shoot passes EndPos as this startPos, so the first leg moves back. Rate 2/time makes it
        // take half of time, e.g. 0.025 s when Shoot passes delayedTime/3 = 0.05. The bullet head
        // stays hidden during this leg.
        float i = 0.0f;
        zrnoMesh.enabled = false;
        isOptions = true;
        float rate = (1.0f / time / 0.5f);
        if (pistol.withHammer)
        {
            slider.PistolHammerAttack();
        }
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            repTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }

        // The shell ejects once the part reaches the back, at a speed scaled like the other
        // effects.
        ejectShell.playbackSpeed = 1 / sliderValue();
        ejectShell.Play();
        zrnoMesh.enabled = true;

        // An empty pistol leaves the part at the back and skips CallRepertir. Clearing isOptions
        // lets later taps reach the empty sound in FireClick.
        if (countt == 0 && isPistol)
        {
            if (isAr15 || isPistol)
            {
                isOptions = false;
                pistol.uZadnjiPolozaj = true;
                if (countt != 0)
                {
                    slider.firstTimeRep = false;
                }
                yield break;
            }
            yield break;
        }
        else
        {
            // repertir

            if (isAr15 || isPistol)
            {
                isOptions = false;
                pistol.uZadnjiPolozaj = true;
                if (countt != 0)
                {
                    slider.firstTimeRep = false;
                }
            }
            // Repertir is called while the part is still back; the return leg then takes the full
            // time.
            slider.CallRepertir();

            i = 0.0f;
            rate = (1.0f / time);
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                repTransform.localPosition = Vector3.Lerp(endPos, startPos, i);
                yield return null;
            }
            // Clearing isOptions only at the end keeps FireClick blocked for the whole cycle.
            isOptions = false;

        }
    }

    //otpions***************************
    public void SetTime()
    {
        // Saves the slider under the key Start restores, then applies it.
        PlayerPrefs.SetFloat("slider", sliderUI.value);
        OnValueChanged();
    }

    /// <summary>
    /// Each toggle handler saves under the same PlayerPrefs key that Start reads back, as 1 or 0.
    /// </summary>
    public void SetOptionAmmo()
    {
        ammo = toggleAmmo.isOn;
        PlayerPrefs.SetInt("ammunition", ammo ? 1 : 0);
    }

    public void SetOptionSmoke()
    {
        smoke = toggleSmoke.isOn;
        PlayerPrefs.SetInt("fx fog smoke and other", smoke ? 1 : 0);
    }

    public void SetOptionVibrate()
    {
        vibrate = toggleVibrate.isOn;
        PlayerPrefs.SetInt("vibrate", vibrate ? 1 : 0);
    }

    public void SetOptionShake()
    {
    }

    public void SetAutoReload()
    {
    }

    public float sliderValue()
    {
        return sliderUI.value;
    }
    /// <summary>
    /// True blocks FireClick, the same way a running TranslateRep does.
    /// </summary>
    public void DisableTouch(bool setBool)
    {
        isOptions = setBool;
    }

    /// <summary>
    /// With slider.lockedTouch set, it rotates forward at double speed and clears the lock after
    /// the first frame. Otherwise it rotates back over half of time, then forward six times faster,
    /// and sets counter to half of delayedTime so the next shot waits only the other half. Setting
    /// counter to 0 each frame holds off firing while the rotation runs.
    /// </summary>
    IEnumerator RotateObject(Transform object1, Quaternion startPos, Quaternion endPos, float time)
    {
        if (slider.lockedTouch)
        {

            float i = 0.0f;
            float rate = (1.0f / time) * 2;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                sliderGm.transform.rotation = Quaternion.Lerp(startPos, endPos, i);
                counter = 0;
                yield return null;
                slider.lockedTouch = false;
            }
            yield break;
        }
        else
        {
            time = time / 2;
            float i = 0.0f;
            float rate = (1.0f / time);
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                sliderGm.transform.rotation = Quaternion.Lerp(endPos, startPos, i);
                counter = 0;
                yield return null;
            }

            i = 0.0f;
            rate = (1.0f / time) * 6;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                sliderGm.transform.rotation = Quaternion.Lerp(startPos, endPos, i);
                yield return null;
            }
            counter = delayedTime / 2;
            slider.lockedTouch = false;
        }
    }
    /// <summary>
    /// Rotates object1 to endPos over half of time and marks it released. If rounds remain, it
    /// rotates back and sets nategnut true again; on an empty gun it stays at endPos.
    /// </summary>
    IEnumerator RotateObjectPistol(Transform object1, Quaternion startPos, Quaternion endPos, float time)
    {

        {

            float i = 0.0f;
            float rate = (1.0f / time) * 2;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                object1.localRotation = Quaternion.Lerp(startPos, endPos, i);
                yield return null;
            }
            nategnut = false;
            if (countt != 0)
            {
                i = 0.0f;
                rate = (1.0f / time) * 2;
                while (i < 1.0f)
                {
                    i += Time.deltaTime * rate;
                    object1.localRotation = Quaternion.Lerp(endPos, startPos, i);
                    yield return null;
                }
                nategnut = true;
            }
            yield break;

        }

    }

    /// <summary>
    /// Modes 3 and 2 behave alike here. When Shoot has just used the last round, the empty check
    /// below runs in the same call, plays the no-ammo sound and clears canFire, which ends the
    /// hold-to-fire loop.
    /// </summary>
    void FireClick()
    {
        if (!isOptions)
        {
            if (modeOfFire == 3)
            {
                if (sliderGm.transform.localPosition.x == repOffSet)
                {
                    Shoot();
                }
            }

            if (modeOfFire == 2)
            {
                if (sliderGm.transform.localPosition.x == repOffSet)
                {
                    Shoot();
                }
            }

            if (modeOfFire == 1 || countt == 0)
            {
                canFire = false;
                notLoadedSound.Play();
            }
        }
    }

    #region Coroutines

    /// <summary>
    /// In each of these, i grows by deltaTime/time, so the move takes about time seconds. The last
    /// step can pass 1, but Lerp clamps it to the end value.
    /// </summary>
    IEnumerator Translate(Transform object1, Quaternion startPos, Quaternion endPos, Vector3 MoveStartPos, Vector3 MoveEndPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            object1.position = Vector3.Lerp(MoveStartPos, MoveEndPos, i);
            yield return null;
        }
    }

    IEnumerator RotateBullet(Transform object1, Quaternion startPos, Quaternion endPos, float time)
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

    IEnumerator EmptyTranslate(Transform gm, Vector3 startPos, Vector3 endPos, float time, GameObject GmToDestroy, bool ToOff)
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


    #endregion

    public bool CheckFlip()
    {
        return flip;
    }

    /// <summary>
    /// Moves to the next chamber with wraparound, e.g. with Count 6 the index goes 0 to 5 and then
    /// back to 0. The coroutine finishes after one frame.
    /// </summary>
    public IEnumerator Bure()
    {
        if (curPosCount < Count - 1)
        {
            curPosCount++;
        }
        else
        {
            curPosCount = 0;
        }
        yield return null;
    }

    /// <summary>
    /// Starts Repertir's HammerAttack by name and waits 0.06 s. Only a loaded chamber then plays
    /// the fire animation and is marked spent with its head hidden; an empty chamber gets the
    /// hammer only.
    /// </summary>
    IEnumerator Fire()
    {
        slider.StartCoroutine("HammerAttack");
        yield return new WaitForSeconds(0.06f);

        if (bullFired[curPosCount])
        {
            anim.Play(sceneName + " fire");
            bullFired[curPosCount] = false;
            revolverBullets[curPosCount].SetActive(false);
        }

    }

    /// <summary>
    /// Reloads every chamber: all heads shown and all flags set to loaded.
    /// </summary>
    public void ReloadBullets()
    {
        for (int i = 0; i < revolverBullets.Length; i++)
        {
            revolverBullets[i].SetActive(true);
            bullFired[i] = true;
        }
    }
    /// <summary>
    /// UI pointer events offer the same hold-to-fire as the raycast on the trigger collider.
    /// </summary>
    public void PointerDown()
    {
        canFire = true;
    }
    public void PointerUp()
    {
        canFire = false;
    }

    [HideInInspector]
    public int
        posCount = 5;
    public static Shot instance;

    /// <summary>
    /// Waits until Start has found smokeParticle, since Silencer can call this earlier, then copies
    /// t's local position onto the smoke.
    /// </summary>
    public void UpdateSmokePosition(Transform t)
    {
        StartCoroutine(UpdateSmokePositionCor(t));
    }
    public IEnumerator UpdateSmokePositionCor(Transform t)
    {
        while (smokeParticle == null)
        {
            yield return null;
        }

        smokeParticle.transform.localPosition = t.localPosition;

    }

    /// <summary>
    /// Cached from the flash particle in Start; NormalSmokePositionCor moves the smoke back there.
    /// </summary>
    Transform smokeNormalPosition;

    public IEnumerator NormalSmokePositionCor()
    {
        while (smokeParticle == null)
        {
            yield return null;
        }

        smokeParticle.transform.localPosition = smokeNormalPosition.transform.localPosition;

    }

    public void Test()
    {
        fireSound.Play();
    }

    /// <summary>
    /// Called by ShotgunAmmo when the last shell fills the gun.
    /// </summary>
    public void HideReloadButtonAnimator()
    {
        reloadAnimator.SetBool("ShowReloadButton", false);
    }
}
