/*
 * When enabled, waits for Shot.instance and then timeToYield seconds, then moves the gun's smoke
 * to pos and sets suppressed firing from isSilencer.
 */
using UnityEngine;
using System.Collections;

public class Silencer : MonoBehaviour {

	[SerializeField]
	Transform pos;

	[SerializeField]
	bool isSilencer = true;

	[SerializeField]
	float timeToYield = 0.1f;

	void OnEnable () {
		StartCoroutine(OnEnableCor());
	}

	IEnumerator OnEnableCor()
	{
		while (Shot.instance == null)
		{
			yield return null;
		}

		yield return new WaitForSeconds(timeToYield);

		Shot.instance.UpdateSmokePosition(pos);
		Shot.instance.isSuppressor = isSilencer;
	}
}
