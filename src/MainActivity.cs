/*
 * Main menu controller that restores and saves a scrollbar position in PlayerPrefs under "scroll".
 * It sends Escape and back presses to the quit alert, and builds store URLs from packageName for
 * rating and publisher search.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainActivity : MonoBehaviour {

	public static MainActivity instance;

	[SerializeField]
		private Scrollbar scrollBar;

	private string DeveloperName;

	[SerializeField]
	public string packageName;

	void Awake () {
		instance = this;
	}

	void Start () {
		// Defaults to 0 when nothing has been saved.
		scrollBar.value = PlayerPrefs.GetFloat ("scroll", 0);
		DeveloperName = "Sample Dev Studio";
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			AndroidPlugins.instance.alert ();
		}
	}

	public void RateApp() {
        Application.OpenURL("market://details?id=" + packageName);
	}

	public void ShareApp(){
		AndroidPlugins.instance.openShareIntent ();
	}

	public void MoreApps() {
		Application.OpenURL ("market://search?q=pub:" + DeveloperName);
	}

	public void SaveScroll () {
		PlayerPrefs.SetFloat ("scroll", scrollBar.value);
	}

	public void OnBackPressed() {
		AndroidPlugins.instance.alert ();
	}
}
