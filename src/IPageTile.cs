/*
 * Navigable page tile: settable active flag, self-passing click event, and RectTransform.
 */
using System;
using UnityEngine;

public interface IPageTile
{
    bool isActive { get; set; }
    event Action<IPageTile> OnClickedForNavigation;
    RectTransform rectTransform { get; }
}
