/*
 * While enabled outside build index 0, shifts CameraZoom's resting camera position sideways by a
 * serialized offset and gives it a new resting orthographic size. When disabled, it restores the
 * original values through CameraZoom.BackToNormal. Start waits half a second before reading
 * CameraZoom's startPos and normalSize, and OnEnableCor waits a full second before applying
 * newStartPos, so on the first enable the new values are computed before they are used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class CameraExpand : MonoBehaviour
{
    public static CameraExpand instance;

    [SerializeField]
    private float xPositionValueForNewStartPos;

    public Vector3 newStartPos;
    private Vector3 normalStartPos;

    [SerializeField]
    private float newZoomedSize;
    private float normalSizeOnStart;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            yield return new WaitForSeconds(0.5f);
            normalStartPos = CameraZoom.instance.startPos;
            normalSizeOnStart = CameraZoom.instance.normalSize;
            // Only x moves: startPos (0, 1, -10) with an offset of 2 gives newStartPos (2, 1,
            // -10).
            newStartPos = new Vector3(normalStartPos.x + xPositionValueForNewStartPos, normalStartPos.y, normalStartPos.z);
        }
    }

    void OnEnable()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            StartCoroutine(OnEnableCor());
        }
    }

    IEnumerator OnEnableCor()
    {
        yield return new WaitForSeconds(1f);
        // Animates from the camera's current local position and size to the new ones, then
        // overwrites startPos and normalSize so later zoom toggles use the expanded view as their
        // base.
        CameraZoom.instance.SetZoomCor(newStartPos, CameraZoom.instance.transform.localPosition, CameraZoom.instance.mCamera.orthographicSize, newZoomedSize);
        CameraZoom.instance.startPos = newStartPos;
        CameraZoom.instance.normalSize = newZoomedSize;

    }

    void OnDisable()
    {
        // The null check covers the case where CameraZoom.instance is already gone.
        if (SceneManager.GetActiveScene().buildIndex != 0 && CameraZoom.instance != null)
        {
            CameraZoom.instance.BackToNormal();
        }
    }
}
