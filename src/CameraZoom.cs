/*
 * Animates the main camera between a resting view (startPos, normalSize) and a zoomed view
 * (endPos, zoomedSize), toggled by mZoom, and updates the zoom button label to match. SetZoom runs
 * a general position and size tween that other scripts use to change the resting view, and
 * BackToNormal restores the values captured in Awake. disableM blocks a new toggle for 0.25 s
 * after any tween starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraZoom : MonoBehaviour {

	[HideInInspector]
	public bool isZoomed;

	public static CameraZoom instance;

	[HideInInspector]
	public Camera mCamera;
	[HideInInspector]
	public float normalSize;
	[SerializeField]
	private float zoomValue = 1.5f;
	private float zoomedSize;
	private float duration = .25f;
	[HideInInspector]
	public Vector3 startPos;
	[SerializeField]
	public Vector3 endPos;

	Text text;

	private bool disableM;

	public Vector3 startPosOld;
	private float normalSizeOld;

	void Awake() {
		instance = this;
		mCamera = Camera.main;
		normalSize = mCamera.orthographicSize;
		normalSizeOld = normalSize;
		startPos = transform.position;
		// endPos keeps its inspector x and y but takes the camera's z, so the zoom lerp never
		// changes depth.
		endPos = new Vector3 (endPos.x, endPos.y, startPos.z);
		startPosOld = startPos;
	}

	void Start() {
		text = GameObject.Find ("Zoom Button").GetComponentInChildren<Text>();

		disableM = false;
		// Computed once from the Awake size: a size of 5 and a zoomValue of 1.5 give 3.5. Later
		// changes to normalSize by other scripts do not update it.
		zoomedSize = normalSize - zoomValue;
	}

	public void mZoom() {
		StartCoroutine (zoom ());
	}

	IEnumerator DisableClick() {
		disableM = true;
		yield return new WaitForSeconds (.25f);
		disableM = false;
	}

	public IEnumerator zoom() {
		if (!disableM) {
			if (!isZoomed) {
				// isZoomed flips before the animation, so a call made after disableM clears
				// already takes the other branch.
				isZoomed = true;
				float i = 0.0f;
				// Dividing duration by 3 makes each toggle about 0.083 s: rate = 1 / 0.0833 = 12,
				// so at 60 fps i reaches 1 after about 5 frames.
				float rate = 1.0f / (duration / 3f);
				StartCoroutine (DisableClick ());
				while (i < 1.0f) {
					i += Time.deltaTime * rate;
					mCamera.orthographicSize = Mathf.Lerp (normalSize, zoomedSize, i);
					// i can pass 1 on the last frame, but Mathf.Lerp and Vector3.Lerp clamp it, so
					// the camera ends exactly on the target.
					mCamera.transform.position = Vector3.Lerp (startPos, endPos, i);
					yield return null;
				}
				text.text = "ZOOM OUT";
			} else {
				isZoomed = false;
				float i = 0.0f;
				float rate = 1.0f / (duration / 3f);
				StartCoroutine (DisableClick ());
				while (i < 1.0f) {
					i += Time.deltaTime * rate;
					mCamera.orthographicSize = Mathf.Lerp (zoomedSize, normalSize, i);
					mCamera.transform.position = Vector3.Lerp (endPos, startPos, i);
					yield return null;
				}
				text.text = "ZOOM";
			}
		}
	}

	public void SetZoomCor(Vector3 newPos, Vector3 curPos, float startZoom, float endZoom)
	{
		StartCoroutine(SetZoom(newPos, curPos, startZoom, endZoom));
	}

    public IEnumerator SetZoom(Vector3 newPos, Vector3 curPos, float startZoom, float endZoom)
    {
        float i = 0.0f;
        // A fixed 0.5 s tween (rate 2), independent of duration.
        float rate = 1.0f / 0.5f;
        StartCoroutine(DisableClick());
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            mCamera.orthographicSize = Mathf.Lerp(startZoom, endZoom, i);
            mCamera.transform.position = Vector3.Lerp(curPos, newPos, i);
            yield return null;
        }
        // Always ends in the unzoomed state and label, because this tween moves the resting view.
        text.text = "ZOOM";
        isZoomed = false;
    }

	public void BackToNormal()
	{
		// Restores the resting view captured in Awake and animates to it from the current local
		// position and size.
		startPos = startPosOld;
		normalSize = normalSizeOld;
		SetZoomCor (startPos, transform.localPosition, mCamera.orthographicSize, normalSize);
	}
}
