/*
 * Caches the ScreenManager found by name and lets CallLoadingMenager route a scene change through
 * its GoLoading method, falling back to loading build index 0 directly when no object with that
 * name exists.
 */
using UnityEngine;

public class ExitToMainMenuSendMessage : MonoBehaviour {
private ScreenManager screenManager;

	void Awake()
	{
		if (GameObject.Find("ScreenManager") != null)
		{
			screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();
		}
	}

	private void CallLoadingMenager(int i)
	{
		if (GameObject.Find ("ScreenManager") != null) {
			screenManager.GoLoading (i);
		} else {
			Application.LoadLevel (0);
		}
	}
}
