/*
 * Forwards the magazine's count check and its in and out sound calls to the Reload singleton.
 */
using UnityEngine;

public class Mag : MonoBehaviour {

	public void CheckForCount() {
		Reload.instance.CheckForCount ();
	}

	public void PlaySoundOut () {
		Reload.instance.PlaySoundOut ();
	}

	public void PlaySoundIn() {
		Reload.instance.PlaySoundIn ();
	}
}
