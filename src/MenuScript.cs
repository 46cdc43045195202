/*
 * Toggles an animated menu canvas and, while the menu is open, blocks touch input on the weapon's
 * shot and reload components. Awake publishes the instance so Reload can read isOn. Start finds
 * the scene's parts object and caches the Shot, Reload, Repertir and RotateOk components from it.
 * Update keeps each item's UI button on its scene item while the animator's CanvasInt is 3, and
 * ShowHideMenu flips CanvasInt between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MenuScript : MonoBehaviour
{
    #region vars

    #region mainVars
    /// <summary>
    /// Assigned in Awake, ahead of any Start, so Reload.Update can read instance.isOn from its
    /// first frame.
    /// </summary>
    public static MenuScript instance;
    private Shot shot;
    private Reload reload;
    private Repertir repertir;
    private FireRate firerate;
    
    private RotateOk rotateOk;

    /// <summary>
    /// True while the menu canvas is shown; ShowHideMenu is the only code here that changes it
    /// after Start.
    /// </summary>
    public bool isOn;

 
    
    private bool  isDialogShowed;

    private GameObject partsGm;
    private GameObject magazineGm;
    private GameObject sliderGm;
    private GameObject triggerGm;

    public Animator canvasAnimator;

    /// <summary>
    /// Pairs a scene transform with the UI button that Update moves onto it.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public Transform itemPos;
        public Transform UiButton;
    }

    [SerializeField]
    public Item[] items;
    #endregion

    #region OtherStuff
    private string sceneName;
 
    #endregion 

    #endregion

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        sceneName = SceneManager.GetActiveScene().name;

        // The parts object must be named after the active scene plus " parts"; if none exists,
        // partsGm is null and the GetComponent calls below fail.
        partsGm = GameObject.Find(sceneName + " parts");
        magazineGm = GameObject.FindGameObjectWithTag("magazin");
        sliderGm = GameObject.FindGameObjectWithTag("slider");
        triggerGm = GameObject.FindGameObjectWithTag("tr");

        isOn = false;
        isDialogShowed = false;
        canvasAnimator = this.GetComponent<Animator>();
        shot = partsGm.GetComponent<Shot>();

        // Revolvers and shotguns get no Reload reference, so reload stays null and the toggle
        // below skips it.
        if (shot.isRevolver != true && shot.isShotgun != true && GameObject.FindGameObjectWithTag("magazin") != null)
        {
            reload = partsGm.GetComponent<Reload>();
        }

        if (GameObject.FindGameObjectWithTag("slider") != null)
        {
            repertir = partsGm.GetComponent<Repertir>();
        }

        rotateOk = partsGm.GetComponent<RotateOk>();

    }

    void Update()
    {
        // CanvasInt is never set to 3 in this script, so this branch runs only when something else
        // drives the animator there.
        if (canvasAnimator.GetInteger("CanvasInt") == 3)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Copies the world position every frame, so a button keeps following an item that
                // moves.
                items[i].UiButton.position = items[i].itemPos.position;
            }
        }
    }


    /// <summary>
    /// Opening passes true to DisableTouch, which in Reload sets isReloading and stops its click
    /// handling; closing passes false. Shotguns, and weapons with no cached Reload, touch only
    /// Shot.
    /// </summary>
    public void ShowHideMenu()
    {
            if (isOn)
            {
                canvasAnimator.SetInteger("CanvasInt", 0);
                isOn = false;

                if(shot.isShotgun != true && reload != null)
                {
                    reload.DisableTouch(false);
                }

                shot.DisableTouch(false);
            }
            else
            {
                canvasAnimator.SetInteger("CanvasInt", 1);
                isOn = true;

                if (shot.isShotgun != true && reload != null)
                {
                    reload.DisableTouch(true);
                }

                shot.DisableTouch(true);
            }
    }
}
