/*
 * Loads shotgun shells one at a time into the Shot found on the "<scene> parts" object.
 * FixedUpdate enables the reload button only while the slider object sits at Repertir's rest
 * offset. TestAnimClone, under the same condition and below capacity, adds one round, spawns and
 * animates a shell, plays the insert sound after a delay, and blocks further loads for one second
 * through myWait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotgunAmmo : MonoBehaviour
{
    public static ShotgunAmmo instance = null;


    Animation animationAmmo;
    /// <summary>
    /// True while a shell may be loaded; each load clears it and myWait sets it again after one
    /// second.
    /// </summary>
    bool delay = true;
    Camera cameraOptions;
    public Transform point;
    public Transform shellPrefab;

    Shot shot;
    static bool isOptions;

    GameObject sliderGm;
    [SerializeField]
    float waitForSoundToPlay = 0.3f;

    void Awake()
    {
        instance = this;
    }

    string sceneName;
    void Start()
    {
        sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        delay = true;
        isOptions = false;
        animationAmmo = GetComponent<Animation>();
        shot = GameObject.Find(sceneName + " parts").GetComponent<Shot>();
        sliderGm = GameObject.FindGameObjectWithTag("slider");
        slider = GameObject.Find(sceneName + " parts").GetComponent<Repertir>();
        reloadButton = GameObject.Find("Reload Button").GetComponent<UnityEngine.UI.Button>();

        shellInSound = GameObject.Find("shell in").GetComponent<AudioSource>();
    }


    AudioSource shellInSound;
    void FixedUpdate()
    {
        if (sliderGm.transform.localPosition.x == slider.RepOffSetX)
        {
            reloadButton.interactable = true;
        }
        else
        {
            reloadButton.interactable = false;
        }
    }

    Repertir slider;
    UnityEngine.UI.Button reloadButton;
    public void TestAnimClone()
    {
        if (sliderGm.transform.localPosition.x == slider.RepOffSetX)
        {
            if (shot.countt < shot.Count)
            {
                if (delay)
                {
                    // Loading into an empty gun sets readyToFire false, so Shoot plays only the
                    // empty sound until it is set true again, and it resets Repertir's
                    // firstTimeRep.
                    if (shot.countt == 0)
                    {
                        shot.readyToFire = false;
                        Repertir.instance.firstTimeRep = false;
                    }
                    delay = false;
                    shot.countt += 1;
                    Transform shell = Instantiate(shellPrefab, point.position, point.rotation) as Transform;
                    shell.GetComponent<Animation>().Play("shotgun ammo in");

                    // The spawned shell is removed 4.03 s after it appears.
                    Destroy(shell.gameObject, 4.03f);
                    StartCoroutine(myWait());
                    shellInSound.PlayDelayed(waitForSoundToPlay);
                    // Once the count reaches capacity, the reload button is hidden.
                    if (shot.countt == shot.Count)
                    {
                        shot.HideReloadButtonAnimator();
                    }
                }
            }
        }
    }


    IEnumerator myWait()
    {
        yield return new WaitForSeconds(1);
        delay = true;
    }

    void DisableTouch(bool setBool)
    {
        isOptions = setBool;
    }
}
