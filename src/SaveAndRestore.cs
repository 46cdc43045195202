using UnityEngine;

/// <summary>
/// Keeps which of the gun's part objects are active, in DataManager under each part's unique ID.
/// </summary>
public class SaveAndRestore : MonoBehaviour
{
	[SerializeField] GameObject[] parts;

	/// <summary>
	/// Puts the saved parts back before any panel's Start reads which part is active.
	/// </summary>
	void Awake()
	{
		Refresh(true);
	}

	/// <summary>
	/// True puts the parts back to the last saved state; false saves the current state.
	/// </summary>
	public void Refresh(bool restore)
	{
		foreach (GameObject part in parts)
		{
			string id = GlobalHandler.GetUniqueID(part);
			if (!restore)
			{
				DataManager.SetInt(id, part.activeSelf ? 1 : 0);
			}
			else if (DataManager.HasKey(id))
			{
				part.SetActive(DataManager.GetInt(id) == 1);
			}
		}
	}
}
