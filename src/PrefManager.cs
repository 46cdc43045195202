/*
 * Stores a lock flag per item id in DataManager, where 0 means locked and 1 unlocked.
 */
using UnityEngine;

public static class PrefManager
{
	const string LOCKED_PREFIX = "locked_";
    public static void SetLocked(string itemUniqueId, bool locked = false)
    {
        DataManager.SetInt(LOCKED_PREFIX + itemUniqueId, locked ? 0 : 1);
    }

    public static bool IsLocked(string itemUniqueID)
    {
        // A key that was never set reads 0, so an item counts as locked until it is unlocked.
        return DataManager.GetInt(LOCKED_PREFIX + itemUniqueID, 0) == 0;
    }
}
