/*
 * Shows a message popup with either a single OK button or Yes and No buttons, and passes the
 * choice to the result callback in the details it was given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPopUp : MonoBehaviour, IInitUI<ConfirmationPopUp.PopUpDetails>, IUnityObject
{
	[SerializeField] Text messageTxt;

	[SerializeField] Text topHeaderTxt;

	[SerializeField] GameObject yesButton;

	[SerializeField] GameObject noButton;

	[SerializeField] GameObject okButton;

	public PopUpDetails tile {get; private set;}

	public void Init(PopUpDetails t,Action clicked = null) 
	{
		tile = t;
		messageTxt.text = t.message;
		topHeaderTxt.text = t.topHeader;
		gameObject.SetActive(true);
		// onlyOk hides Yes and No; otherwise OK is hidden.
		if(t.onlyOk)
		{
			okButton.SetActive(true);
			noButton.SetActive(false);
			yesButton.SetActive(false);
		}
		else
		{
			okButton.SetActive(false);
			noButton.SetActive(true);
			yesButton.SetActive(true);
		}
	}

	public void OnClickPositive()
	{
		// The popup does not close itself here, and a null OnResult makes the click do nothing.
		if(tile.OnResult != null)
		{
			tile.OnResult(true);
		}
	}

	public void OnClickNegative()
	{
		if(tile.OnResult != null)
		{
			tile.OnResult(false);
		}
	}

	public struct PopUpDetails
	{
		public string message;
		public string topHeader;
		public Action<bool> OnResult;
		public bool onlyOk;
	}
}
