/*
 * Switches scenes through a loading scene. GoLoading runs LoadSceneAsync, which loads
 * LoadingScreen and then starts the target scene with activation held back. It keeps the loading
 * scene up for at least m_minDuration seconds, then activates the target and, half a second later,
 * has LoadingSceneManager unload the loading scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{
    [SerializeField] private float m_minDuration = 1.5f;
    public void GoLoading(int num)
    {

        StartCoroutine(LoadSceneAsync(num));
    }



    public IEnumerator LoadSceneAsync(int sceneIndex)
    {
        yield return Application.LoadLevelAsync("LoadingScreen"); //LoadingScene

        AsyncOperation async = Application.LoadLevelAsync(sceneIndex);
        async.allowSceneActivation = false;

        if (!async.isDone)
        {
            yield return null;
        }

        // Wait for the minimum time
        float endTime = Time.time + m_minDuration;
        while (Time.time < endTime)
        {
            yield return null;
        }

        // Allow scene activation
        async.allowSceneActivation = true;
        yield return new WaitForSeconds(0.5f);

        // Unload the loading scene
        LoadingSceneManager.UnloadLoadingScene();
    }
}
