/*
 * A brand-icon tile: SelectThisBrandColor sends its index to MakeBrand.SelectCurrentBrandIcon, and
 * its highlight backlight can be toggled.
 */
using UnityEngine;

public class BrandIcon : MonoBehaviour
{
    public int indexOfBrandIcon;
    public GameObject backlight;

    public void SelectThisBrandColor()
    {
        MakeBrand.Instance.SelectCurrentBrandIcon(indexOfBrandIcon);
    }

    public void ToggleBrandIconSelection(bool flag)
    {
        backlight.SetActive(flag);
    }
}
