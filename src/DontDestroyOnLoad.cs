/*
 * Keeps its GameObject alive across scene loads, starting from its first Start call rather than
 * Awake.
 */
using UnityEngine;
 public class DontDestroyOnLoad : MonoBehaviour {

	void Start()
	{
		DontDestroyOnLoad (this.gameObject);
	}
}
