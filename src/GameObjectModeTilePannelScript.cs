/*
 * Lets the player pick one of a fixed set of scene objects from a scrolling tile panel, where the
 * picked object is the only active one. One tile is built per item and mapped back to that item,
 * and moving the scroller while the panel is showing swaps which object is active. Items may carry
 * extra button objects that are shown with the item while the panel is visible. Their buttons are
 * interactable only when the scrolled-to item is the selected one, and committing a selection
 * reports a state change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameObjectModeTilePannelScript : ScrollTilePanelWithStepScroller<GunPartTile>
{
	[System.Serializable]
	public class Item : ILockableItem, IItem
	{
		public GameObject gameObject;
		public Sprite _icon;
		public string _name;
		public bool _preLocked;

		public Sprite icon
		{
			get
			{
				// Falls back to the object's SpriteRenderer sprite when no icon is set.
				return _icon == null ? gameObject.GetComponent<SpriteRenderer>().sprite : _icon;
			}
		}

		public string name
		{
			get 
			{
				return string.IsNullOrEmpty(_name) ? gameObject.name : _name;
			}
		}

		public bool locked
		{
			get 
			{
				return _preLocked;
			}
		}

		/// <summary>
		/// The hierarchy path, so the id stays the same between runs as long as the object names
		/// do.
		/// </summary>
		public string id
		{
			get
			{
				return GlobalHandler.GetUniqueID(this.gameObject);
			}
		}

		public GameObject[] extraButtonGos = new GameObject[0];

		public bool hasExtra
		{
			get
			{
				return extraButtonGos != null && extraButtonGos.Length > 0;
			}
		}
	}

	[SerializeField] Item[] items;

	Dictionary<GunPartTile, Item> gunTileToItemDict = new Dictionary<GunPartTile, Item>();

	protected override void SetSelectedIndexAtStart()
	{
		Item selectedItem = GetSelectedItem();
		for (int i = 0; i < items.Length; i++)
		{
			// When a match is found the method returns here, so currentIndex is assigned only if
			// no item matches.
			if (selectedItem.gameObject == items[i].gameObject)
			{
				selectionIndex = i;
				return;
			}
		}

		currentIndex = selectionIndex;
	}

	protected override GunPartTile[] TilesForScroll()
	{
		GunPartTile[] gunTiles = new GunPartTile[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			Item item = items[i];
			gunTiles[i] = new GunPartTile{ id = item.id, name = item.name , sprite = item.icon, locked = GlobalHandler.IsItemLocked(item)};
			// Tiles are dictionary keys by reference, so lookups need these same instances.
			gunTileToItemDict.Add(gunTiles[i], item);
		}

		return gunTiles;
	}

	protected override void OnSelectionChanged(int index)
	{
				// While the panel is hidden, scrolling changes nothing in the scene.
				if(!isShowing)
					return;

		base.OnSelectionChanged(index);
		SetItemToGun(GetGunPartTileForIndex(index));
	}

	GunPartTile GetGunPartTileForIndex(int index)
	{
		Item item = items[index];
		foreach (var kvp in gunTileToItemDict)
		{
			if (item == kvp.Value)
				return kvp.Key;
		}
		return null;
	}

	void SetItemToGun(GunPartTile tile)
	{
		// The active object is hidden before the tile's object is shown, so only one stays active.
		Item previousItem = GetSelectedItem();
		HideItem(previousItem);
		if (gunTileToItemDict.ContainsKey(tile))
		{
			Item item = gunTileToItemDict[tile];
			
			// Extras are interactable only when the scrolled-to index equals the selection index.
			ShowItem(item, currentIndex == selectionIndex);
		}
	}

	public override void OnHide()
	{
		base.OnHide();

		if(items[currentIndex].hasExtra)
		{
			HideExtras(items[currentIndex]);
		}
	}

	void ShowExtras(Item item, bool enabled = true)
	{
		if (!item.hasExtra)
			return;

		foreach (GameObject go in item.extraButtonGos)
		{	
			go.SetActive(true);
			var buttons = go.GetComponentsInChildren<Button>();
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].interactable = enabled;
			}
		}
	}

	void HideExtras(Item item)
	{
		if (item.extraButtonGos.Length == 0)
			return;

		foreach (GameObject go in item.extraButtonGos)
			go.SetActive(false);
	}

	void HideItem(Item item)
	{
		item.gameObject.SetActive(false);
		if (isShowing && item.hasExtra)
		{
			HideExtras(item);
		}
	}

	void ShowItem(Item item, bool isActive)
	{
		item.gameObject.SetActive(true);
		if (isShowing && item.hasExtra)
		{
			ShowExtras(item, isActive);
		}
	}

	public override void OnShow()
	{
		base.OnShow();

		if (items[selectionIndex].hasExtra)
		{
			ShowExtras(items[selectionIndex]);
		}
	}

	protected override bool CommitSelection()
	{
		if (base.CommitSelection())
		{
			StateSaveManager.NotifyStateChanged();
		}
		// Extras are shown for the selection even when the base reports no commit.
		ShowExtras(items[selectionIndex]);
		return true;
	}

	Item GetSelectedItem()
	{
		foreach (Item item in items)
		{
			// The first active object is taken as the selection.
			if (item.gameObject.activeSelf)
				return item;
		}
		return null;
	}
}
