/*
 * Plain data for one tile, used by reference as a dictionary key.
 */
using UnityEngine;

public class GunPartTile : ILockChangable, ILockableItem, IItem
{
	public string name {get;set;}
	public Sprite sprite {get;set;}
	public bool locked {get;set;}
	public string id {get; set;}
}
