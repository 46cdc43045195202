/*
 * Builds string ids for objects and sprites, and checks lock state through stored preferences.
 */
using UnityEngine;

public static class GlobalHandler
{
	public static string GetUniqueID(GameObject gameObject)
	{
		return gameObject.transform.GetFullPath();
	}

	public static string GetUniqueID(Sprite sprite)
	{
		// Joins the texture's string form with the sprite name.
		return sprite.texture + sprite.name;
	}

	public static void SetItemLocked(ILockableItem item, bool locked = false)
	{
		PrefManager.SetLocked(item.id, locked);
	}

	public static bool IsItemLocked(ILockableItem item)
	{
		// An item counts as locked only when it is marked locked and the stored flag still says
		// locked.
		return item.locked && PrefManager.IsLocked(item.id);
	}

	/// <summary>
	/// The names from the root down, "a/b/c".
	/// </summary>
	public static string GetFullPath(this Transform transform)
	{
		return transform.parent == null ? transform.name : transform.parent.GetFullPath() + "/" + transform.name;
	}
}
