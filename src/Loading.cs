/*
 * Pressing Escape starts an asynchronous load of levelToLoad. It reveals a hidden background,
 * percentage text and progress bar, and updates them each frame until the load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public string levelToLoad;
	public GameObject background;
	public Text text;
	public RectTransform progressBar;

	int loadProgress = 0;

	void Start () {
		background.SetActive (false);
		text.enabled = false;
		progressBar.gameObject.SetActive (false);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			StartCoroutine (DisplayLoadingScreen (levelToLoad));
		}
	}

	IEnumerator DisplayLoadingScreen(string lvl)
	{
		background.SetActive (true);
		text.enabled = true;
		progressBar.gameObject.SetActive(true);
		// The bar's width is the percentage itself, so it spans 0 to 100 units whatever its
		// parent's size; progress 0.45 gives a width of 45.
		progressBar.sizeDelta = new Vector2 (loadProgress, progressBar.rect.height);
		text.text = "Loading " + loadProgress + "%";
		AsyncOperation async = Application.LoadLevelAsync (lvl);

		while (!async.isDone) {
			loadProgress = (int)(async.progress * 100);
			text.text = "Loading " + loadProgress + "%";
			progressBar.sizeDelta = new Vector2 (loadProgress, progressBar.rect.height);
			yield return null;
		}
	}
}
