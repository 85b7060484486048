using UnityEngine;

[System.Serializable]
public class ListItem {
	/// <summary>
	/// Item that this entry locks.
	/// </summary>
	public LockItem lockItem;

	public bool useMultiplier = true;
	/// <summary>
	/// Reward multiplier for this entry.
	/// </summary>
	public float multiplier;

	public int price;
}
