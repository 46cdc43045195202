/*
 * Draws one GunPartTile as an icon, a name and a lock badge. Clicks go to the callback given in
 * Init when the tile is active, and otherwise to a navigation event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GunPartTileUI : MonoBehaviour, IInitUI<GunPartTile>, IPageTile, IRefreshable, IUnityObject
{
	[SerializeField] Image iconImage;
	[SerializeField] GameObject lockGo;
	[SerializeField] Text nameTxt;
	[SerializeField] Button button;

	public bool isActive {get;set;}

	public RectTransform rectTransform
	{
		get
		{
			return transform as RectTransform;
		}
	}

	public GunPartTile tile {get; private set;}

	Action callback;

	public event Action<IPageTile> OnClickedForNavigation;

	void Awake()
	{
		button.onClick.AddListener(OnButtonClicked);
	}

	public void Init(GunPartTile t, Action clicked = null) 
	{
		SetTile(t);
		callback = clicked;
	}

	void SetTile(GunPartTile tile)
	{
		this.tile = tile;

		iconImage.sprite = tile.sprite;
		nameTxt.text = tile.name;
		lockGo.SetActive(tile.locked);
	}

	public void OnButtonClicked()
	{
		// An active tile with no callback falls through to the navigation event.
		if(isActive && callback != null)
		{
			callback();
		}
		else if (OnClickedForNavigation != null)
		{
			OnClickedForNavigation(this);
		}
	}

	/// <summary>
	/// Redraws from the same tile object, so changes made to it, such as its locked flag, show up.
	/// </summary>
	public void Refresh()
	{
		SetTile(tile);
	}
}
