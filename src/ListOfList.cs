using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wrapper that lets a list of ListItem entries be serialized.
/// </summary>
[System.Serializable]
public class ListOfList {
	public List<ListItem> listItems = new List<ListItem>();
}
