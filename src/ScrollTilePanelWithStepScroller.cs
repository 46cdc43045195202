using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal list of tiles that steps one tile at a time. The centred tile is shown; a tap on it
/// keeps it as the selection, and a locked tile is kept only after a rewarded video unlocks it.
/// </summary>
public abstract class ScrollTilePanelWithStepScroller<T> : MonoBehaviour, IShowHideable where T : class, ILockChangable
{
	[SerializeField] GameObject tilePrefab;
	[SerializeField] ConfirmationPopUp confirmationPopUp;

	/// <summary>
	/// The kept choice.
	/// </summary>
	protected int selectionIndex;
	/// <summary>
	/// The tile centred in the view.
	/// </summary>
	protected int currentIndex;

	public bool isShowing {get; private set;}

	ScrollRect scrollRect;
	T[] tiles;
	List<IPageTile> pageTiles = new List<IPageTile>();

	protected abstract T[] TilesForScroll();

	protected virtual void SetSelectedIndexAtStart()
	{
	}

	void Start()
	{
		scrollRect = GetComponent<ScrollRect>();
		tiles = TilesForScroll();
		foreach (T tile in tiles)
		{
			GameObject go = Instantiate(tilePrefab, scrollRect.content);
			go.GetComponent<IInitUI<T>>().Init(tile, OnCentredTileClicked);
			IPageTile pageTile = go.GetComponent<IPageTile>();
			pageTile.OnClickedForNavigation += OnTileClickedForNavigation;
			pageTiles.Add(pageTile);
		}
		SetSelectedIndexAtStart();
		StepTo(selectionIndex);
	}

	/// <summary>
	/// Centres the tile at index; it becomes the only active tile. The content is padded so that
	/// the first and last tiles can be centred too.
	/// </summary>
	void StepTo(int index)
	{
		currentIndex = index;
		for (int i = 0; i < pageTiles.Count; i++)
		{
			pageTiles[i].isActive = i == index;
		}
		scrollRect.horizontalNormalizedPosition = pageTiles.Count > 1 ? (float)index / (pageTiles.Count - 1) : 0f;
	}

	void OnTileClickedForNavigation(IPageTile tile)
	{
		OnSelectionChanged(pageTiles.IndexOf(tile));
	}

	protected virtual void OnSelectionChanged(int index)
	{
		StepTo(index);
	}

	/// <summary>
	/// Keeps currentIndex as the selection and says whether that changed it.
	/// </summary>
	protected virtual bool CommitSelection()
	{
		bool changed = selectionIndex != currentIndex;
		selectionIndex = currentIndex;
		return changed;
	}

	void OnCentredTileClicked()
	{
		int index = currentIndex;
		T tile = tiles[index];
		if (!tile.locked)
		{
			CommitSelection();
			return;
		}

		confirmationPopUp.Init(new ConfirmationPopUp.PopUpDetails
		{
			topHeader = "Locked",
			message = "Watch a video to unlock " + tile.name + "?",
			OnResult = watch =>
			{
				confirmationPopUp.gameObject.SetActive(false);
				if (watch)
				{
					AdsManager.ShowVideoAds(watched => OnVideoResult(index, watched));
				}
			}
		});
	}

	void OnVideoResult(int index, bool watched)
	{
		if (!watched)
		{
			confirmationPopUp.Init(new ConfirmationPopUp.PopUpDetails
			{
				topHeader = "Sorry",
				message = "No video is ready, try again later.",
				onlyOk = true,
				OnResult = ok => confirmationPopUp.gameObject.SetActive(false)
			});
			return;
		}

		GlobalHandler.SetItemLocked(tiles[index]);
		tiles[index].locked = false;
		IRefreshable refreshable = pageTiles[index].rectTransform.GetComponent<IRefreshable>();
		if (refreshable != null)
		{
			refreshable.Refresh();
		}
		currentIndex = index;
		CommitSelection();
	}

	public virtual void OnShow()
	{
		isShowing = true;
		StepTo(selectionIndex);
	}

	public virtual void OnHide()
	{
		isShowing = false;
	}
}
