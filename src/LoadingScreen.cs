/*
 * Keeps one loading overlay across scenes. The first instance registers itself, hides its image
 * and survives loads, while later copies destroy themselves. Static show and hide switch the image
 * on or off and do nothing without an instance. Update hides the image whenever no level is
 * loading or level 0 is loaded.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{

    private static LoadingScreen instance;

    public GameObject loadingScreenImage;

    void Awake()
    {
        loadingScreenImage.SetActive(true);
        if (instance)
        {
            Destroy(gameObject);
            hide();
        }
        else
        {
            instance = this;
            instance.loadingScreenImage.SetActive(false);
            DontDestroyOnLoad(this);
        }
    }

    void Update()
    {
        if (!Application.isLoadingLevel || Application.loadedLevel == 0)
        {
            hide();
        }
    }

    public static void show()
    {

        if (!InstanceExists())
        {
            return;
        }

        instance.loadingScreenImage.SetActive(true);

    }

    public static void hide()
    {

        if (!InstanceExists())
        {
            return;
        }

        instance.loadingScreenImage.SetActive(false);
    }

    private static bool InstanceExists()
    {
        // Uses UnityEngine.Object's implicit bool conversion, which is false once the instance is
        // destroyed.
        return instance;
    }
}
