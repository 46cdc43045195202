using UnityEngine;

public static class StateSaveManager
{
	/// <summary>
	/// Saves the scene's gun parts after a kept part changes.
	/// </summary>
	public static void NotifyStateChanged()
	{
		SaveAndRestore saveAndRestore = (SaveAndRestore)Object.FindObjectOfType(typeof(SaveAndRestore));
		if (saveAndRestore != null)
		{
			saveAndRestore.Refresh(false);
		}
	}
}
