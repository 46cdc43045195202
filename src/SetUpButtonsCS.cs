/*
 * At scene start, finds the scene's UI controls by object name and wires their click, value-change
 * and pointer events to gameplay components in the same scene. The weapon components come from an
 * object named after the active scene plus " parts", so which handlers get attached depends on the
 * loaded scene. Reload, zoom, option and menu wiring is each skipped when its target is missing.
 * The fire-mode button is hidden when no "rate_of_fire" object exists, and the back button returns
 * to the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SetUpButtonsCS : MonoBehaviour
{
    Button buttonFire;
    Button buttonReload;
    Button buttonRep;
    Button buttonRateFire;
    Button buttonZoom;
    Button buttonClose;

    Shot shot;
    Reload reload;
    Repertir repertir;
    FireRate rateOfFire;

    CameraZoom cameraZoom;
    MenuScript menuScript;
    BuildController buildController;
    Toggle buttonAmmo;
    Slider buttonSlowMotion;
    Toggle buttonSmokeEffect;
    Toggle buttonVibration;
    Button bOptions;
    Button buttonBack;

    Button buttonBuild;
    Button buttonBuildFinish;

    string sceneName;

    // Use this for initialization
    void Start()
    {
        // The scene name is combined with " parts" below, so a scene named A looks for an object
        // called "A parts".
        sceneName = SceneManager.GetActiveScene().name;

        buttonBuild = GameObject.Find("Build Button").GetComponent<Button>();
        buttonBuildFinish = GameObject.Find("Finish Button").GetComponent<Button>();
        menuScript = GameObject.Find("Canvas new").GetComponent<MenuScript>();
        buildController = GameObject.Find("Build Controller").GetComponent<BuildController>();

        bOptions = GameObject.Find("Options Button").GetComponent<Button>();
        buttonAmmo = GameObject.Find("Unlimited Toggle").GetComponent<Toggle>();
        buttonSlowMotion = GameObject.Find("Slider UI").GetComponent<Slider>();
        buttonSmokeEffect = GameObject.Find("Smoke Toggle").GetComponent<Toggle>();
        buttonVibration = GameObject.Find("Vibration Toggle").GetComponent<Toggle>();

        buttonFire = GameObject.Find("Fire Button").GetComponent<Button>();
        buttonReload = GameObject.Find("Reload Button").GetComponent<Button>();
        buttonBack = GameObject.Find("Back Button").GetComponent<Button>();
        buttonRateFire = GameObject.Find("Fire Mode Button").GetComponent<Button>();
        buttonZoom = GameObject.Find("Zoom Button").GetComponent<Button>();
        buttonClose = GameObject.Find("Close Button").GetComponent<Button>();
 

        if (GameObject.Find(sceneName + " parts") != null)
        {
            shot = GameObject.Find(sceneName + " parts").GetComponent<Shot>();
            reload = GameObject.Find(sceneName + " parts").GetComponent<Reload>();
        }

        cameraZoom = Camera.main.GetComponent<CameraZoom>();

        // A Reload component takes priority. The shotgun handler is attached only when there is no
        // Reload, a Shot exists and is not a revolver, and a "shotgun ammo" object is present.
        if (reload != null)
        {
            buttonReload.onClick.AddListener(reload.magazineClick);
        }
        else if (shot != null && (!shot.isRevolver) && (GameObject.Find("shotgun ammo") != null))
        {
            ShotgunAmmo shotgunAmmo = GameObject.Find("shotgun ammo").GetComponent<ShotgunAmmo>();
            buttonReload.onClick.AddListener(shotgunAmmo.TestAnimClone);
        }

        if (cameraZoom != null)
        {
            buttonZoom.onClick.AddListener(cameraZoom.mZoom);
        }

        if (shot != null)
        {
            // Each listener discards the new toggle or slider value, so Shot receives only the
            // fact that the control changed.
            buttonAmmo.onValueChanged.AddListener(delegate (bool i) { shot.SetOptionAmmo(); });
            buttonSlowMotion.onValueChanged.AddListener(delegate (float i) { shot.SetTime(); });
            buttonSmokeEffect.onValueChanged.AddListener(delegate (bool i) { shot.SetOptionSmoke(); });
            buttonVibration.onValueChanged.AddListener(delegate (bool i) { shot.SetOptionVibrate(); });
        }

        if (GameObject.Find("rate_of_fire") != null)
        {
            // The "rate_of_fire" object only decides whether the button is shown. The FireRate
            // component itself is read from the Shot's object.
            rateOfFire = shot.gameObject.GetComponent<FireRate>();
            buttonRateFire.onClick.AddListener(rateOfFire.SetModeClick);
        }
        else
        {
            buttonRateFire.gameObject.SetActive(false);
        }


        if (menuScript != null)
        {
            // The open and close buttons of each panel call the same method, so one handler serves
            // both actions.
            bOptions.onClick.AddListener(menuScript.ShowHideMenu);
            buttonClose.onClick.AddListener(menuScript.ShowHideMenu);
            buttonBuild.onClick.AddListener(buildController.ShowHideBuild);
            buttonBuildFinish.onClick.AddListener(buildController.ShowHideBuild);
        }

        buttonBack.onClick.AddListener(Back);

        // onClick fires only after release. Separate PointerDown and PointerUp entries let Shot
        // react to the press and the release of the fire button independently.
        EventTrigger trigger = buttonFire.GetComponentInParent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((eventData) => { shot.PointerDown(); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.PointerUp;
        entry1.callback.AddListener((eventData) => { shot.PointerUp(); });
        trigger.triggers.Add(entry1);
    }

    public void Back()
    {
        // The loading screen is shown first, then build index 0 loads asynchronously in Single
        // mode, which replaces the current scene.
        LoadingScreen.show();
        SceneManager.LoadSceneAsync(0, LoadSceneMode.Single);

    }
}
