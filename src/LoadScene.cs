/*
 * Shows the persistent loading overlay, then loads the named scene synchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
	
	public void myLoadLevel(string name){	
		LoadingScreen.show();
		SceneManager.LoadScene(name);
	}

}
