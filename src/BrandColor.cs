/*
 * A clickable brand-color swatch that sends its index to MakeBrand and shows or hides its
 * highlight backlight.
 */
using UnityEngine;

public class BrandColor : MonoBehaviour
{
    public int indexOfBrandColor;
    public GameObject backlight;

    public void SelectThisBrandColor()
    {
        MakeBrand.Instance.SelectCurrentBrandColor(indexOfBrandColor);
    }

    public void ToggleBrandColorSelection(bool flag)
    {
        backlight.SetActive(flag);
    }
}
