/*
 * Checks the brand picker, where taps on colour and icon items set MakeBrand's selection. The
 * Game3d that loads afterwards applies that selection to the hat, station and label materials and
 * to the name texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BrandTests
{
	readonly Host host = new Host ();
	readonly MakeBrand brand = MakeBrand.Instance;

	[Fact]
	public void AChosenColourAndIconBrandTheStation ()
	{
		host.Do ("tap BrandColor2");
		host.Do ("tap BrandIcon1");
		// The brand is read when the location loads, so the taps must come before the load.
		host.Do ("load Location");
		Game3d game = Game3d.Instance;
		Assert.Equal (brand.brandColors[2], game.hatMaterial.color);
		Assert.Equal (brand.brandColors[2], game.gasStationColorMaterial.color);
		Assert.Same (brand.brandIcons[1].texture, game.labelMaterial.mainTexture);
		// With both a colour and an icon chosen, every name text reads "Star Fuel" in white.
		Assert.All (game.gasStationNameTexts, t => Assert.Equal (("Star Fuel", Color.white), (t.text, t.color)));
	}

	[Fact]
	public void AColourAloneLeavesTheStationUnbranded ()
	{
		host.Do ("tap BrandColor1");
		host.Do ("load Location");
		Game3d game = Game3d.Instance;
		// Without an icon the brand does not count, so every material, texture and name keeps its
		// default.
		Assert.False (brand.isBranded);
		Assert.Equal (game.defaultColorHat, game.hatMaterial.color);
		Assert.Equal (game.defaultGasStationColor, game.gasStationColorMaterial.color);
		Assert.Same (game.defaultTextureLabel, game.labelMaterial.mainTexture);
		Assert.All (game.gasStationNameTexts, t => Assert.Equal ("Gas Station", t.text));
	}

	[Fact]
	public void ChoosingAnotherColourMovesTheBacklight ()
	{
		host.Do ("tap BrandColor0");
		host.Do ("tap BrandColor2");
		// Only the last chosen item's backlight stays on, and the selection follows it.
		Assert.Equal (new[] { false, false, true }, brand.brandColorItems.Select (c => c.backlight.activeSelf));
		Assert.Equal (brand.brandColors[2], brand.selectedBrandColor);
	}
}
