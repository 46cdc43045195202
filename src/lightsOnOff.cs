/*
 * Toggles a clickable light switch in every scene except build index 0. A left click whose raycast
 * hits this object flips the light, but only when the scene's Shot component says options are
 * closed and no 0.4 second click cooldown is running. Depending on the translate flag, it either
 * swaps which of the button and the light image are active, or slides the button between two local
 * positions while showing or hiding the light.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class lightsOnOff : MonoBehaviour
{
    public bool isOn;

    [SerializeField]
    GameObject button;
    [SerializeField]
    GameObject imgLight;
    AudioSource sound;

    bool disableM;

    public bool inverseButton;
    Shot shot;
    GameObject secondButton;

    [Header("Rotate Object")]
    public bool rotate;
    public float animationValue;

    [Header("Translate Object")]
    public bool translate;

    public Vector3 EndPosT;
    public Vector3 startPosT;

    [Header("Scale Object")]
    public bool scale;
    public float scaleValue;

    [Header("Disable Enable GM")]
    public bool OnOff;
    public bool onOffValue;
    public bool InverseOnOff;

    string sceneName;

    /// <summary>
    /// Hides the light image even in scene 0, where Start returns before doing any setup.
    /// </summary>
    private void Awake()
    {
        imgLight.SetActive(false);
    }

    void Start()
    {
        
        // In build index 0, shot and sound stay null, and Update also returns early there.
        if (SceneManager.GetActiveScene().buildIndex == 0) return;
        sceneName = SceneManager.GetActiveScene().name;
        // GameObject.Find returns null when no object is named after the scene plus " parts", and
        // the GetComponent call on that null then throws.
        shot = GameObject.Find(sceneName + " parts").GetComponent<Shot>();

        isOn = false;
        disableM = false;

        // Records the resting position as the slide start, overwriting any startPosT set in the
        // Inspector.
        startPosT = button.transform.localPosition;

        sound = GameObject.Find("light sound").GetComponent<AudioSource>();
        imgLight.SetActive(false);
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0) return;
        // Only hits within 100 units of the camera count.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.transform == transform)
                {
                    if (shot.isOptions == false && disableM == false)
                    {
                        if (secondButton == null) TurnLight();
                        else SecondButton();

                        // Blocks further clicks for 0.4 seconds, so a fast double click toggles
                        // only once.
                        StartCoroutine(DisableClick(0.4f));
                    }
                }
            }
        }
    }

    void TurnLight()
    {
        // Slide mode replaces the show and hide toggling of the button completely.
        if (translate)
        {
            Move();
            return;
        }

        if (isOn == false)
        {
            isOn = !isOn;
           
            // With inverseButton set, the button is hidden while the light is on and shown while
            // it is off.
            if (inverseButton == false) button.SetActive(true);
            else button.SetActive(false);

            imgLight.SetActive(true);
            sound.Play();

        }
        else if (isOn == true)
        {
            isOn = !isOn;

            if (inverseButton == false) button.SetActive(false);
            else button.SetActive(true);

            imgLight.SetActive(false);
            sound.Play();
        }
     }

    void SecondButton()
    {
        secondButton.SetActive(!secondButton.activeSelf);
        button.SetActive(!button.activeSelf);

        imgLight.SetActive(!imgLight.activeSelf);
    }

    void Move()
    {        
        // When on, slides the button back from EndPosT to startPosT and hides the light; otherwise
        // it does the reverse.
        if (isOn == true)
        {
            imgLight.SetActive(false);
            StartCoroutine(Translate(button.transform, EndPosT, startPosT, 0.1f));
        }
        else
        {
            imgLight.SetActive(true);
            StartCoroutine(Translate(button.transform, startPosT, EndPosT, 0.1f));
        }
        isOn = !isOn;
    }

    IEnumerator Translate(Transform gm, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        // rate makes i reach 1 after time seconds; for example, time 0.1 gives rate 10, which is
        // about six frames at 60 fps.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            // Lerp clamps i to 1, so the last frame lands exactly on endPos even if i overshoots.
            gm.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return 0;
        }
    }

    IEnumerator DisableClick(float time)
    {
        disableM = true;
        yield return new WaitForSeconds(time);
        disableM = false;
    }
}
