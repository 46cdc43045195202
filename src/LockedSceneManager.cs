/*
 * Loads the gun scene named in the inspector, showing the loading overlay first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LockedSceneManager : MonoBehaviour
{
    [SerializeField]
    private string gunSceneName;

    public void LoadLevel()
    {
        LoadingScreen.show();
        SceneManager.LoadScene(gunSceneName);
    }
}
