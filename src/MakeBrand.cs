using UnityEngine;

/// <summary>
/// The station's brand: a colour and an icon chosen from the lists. The station counts as branded
/// once both are chosen.
/// </summary>
public class MakeBrand : MonoBehaviour {

	public static MakeBrand Instance;

	public string nameOfBrand;
	public Color[] brandColors;
	public Sprite[] brandIcons;
	public BrandColor[] brandColorItems;
	public BrandIcon[] brandIconItems;

	public Color selectedBrandColor;
	public Sprite selectedBrandIcon;
	bool isColorSelected;

	public bool isBranded => isColorSelected && selectedBrandIcon != null;

	void Awake () {
		Instance = this;
	}

	public void SelectCurrentBrandColor (int index) {
		selectedBrandColor = brandColors [index];
		isColorSelected = true;
		foreach (BrandColor item in brandColorItems)
			item.ToggleBrandColorSelection (item.indexOfBrandColor == index);
	}

	public void SelectCurrentBrandIcon (int index) {
		selectedBrandIcon = brandIcons [index];
		foreach (BrandIcon item in brandIconItems)
			item.ToggleBrandIconSelection (item.indexOfBrandIcon == index);
	}
}
