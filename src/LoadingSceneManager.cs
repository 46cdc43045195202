/*
 * A singleton component whose static UnloadLoadingScene destroys the GameObject of the current
 * Singleton<LoadingSceneManager> instance.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class LoadingSceneManager : Singleton<LoadingSceneManager>
{
    static Camera cameraOptions;
    static Animator statusAnimator;
    void Start()
    {

    }

    public static void UnloadLoadingScene()
    {
        Destroy(instance.gameObject);
    }
}
