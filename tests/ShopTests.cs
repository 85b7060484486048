/*
 * Checks the shop in RewardedVideoController: how lock items are numbered and priced, buying with
 * currency, unlocking by video, rewards, and saving to PlayerPrefs. Reload makes a new host that
 * keeps PlayerPrefs and reads the singleton again, so a test can check what survives a restart.
 * The fields are not readonly because Reload replaces them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	Host host = new Host ();
	RewardedVideoController shop = RewardedVideoController.Instance;

	/// <summary>
	/// Item returns the LockItem at position n of list number list.
	/// </summary>
	LockItem Item (int list, int n) => shop.lockItems[list].listItems[n].lockItem;

	void Reload ()
	{
		host = new Host (keepPrefs: true);
		shop = RewardedVideoController.Instance;
	}

	[Fact]
	public void TheShopNumbersItsItemsPricesThemAndGrantsTheStartCurrencyOnce ()
	{
		// Item indices run 1 to 7, then 12 to 16. The saved key is "lockitem_" plus the index, so
		// Item(0, 1), index 2, is saved as lockitem_2.
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6, 7, 12, 13, 14, 15, 16 }, shop.lockItems.SelectMany (l => l.listItems).Select (i => i.lockItem.itemIndex));
		Assert.Equal (shop.itemsRewardMultiplier.Take (5), shop.lockItems[1].listItems.Select (i => i.multiplier));
		// Odd places are shop items: 1000 x place among shop items x multiplier, plus 500 for each earlier one; shorter lists start a place later.
		Assert.Equal (new[] { 1250, 4500, 13000, 3000, 7000 }, shop.lockItems.SelectMany (l => l.listItems).Where (i => i.lockItem.typeLock == TypeOfLock.Shop).Select (i => i.lockItem.price));
		Assert.Equal (2000, shop.currency);
		Assert.Equal (2000, shop.videoRewardAmount);
		// A saved unlock of item 4 and a saved currency of 10 are read on reload, and the video
		// reward rises from 2000 to 2500.
		PlayerPrefs.SetInt ("lockitem_4", 1);
		PlayerPrefs.SetInt ("shopcurrency", 10);
		Reload ();
		Assert.Equal (10, shop.currency);
		Assert.Equal (2500, shop.videoRewardAmount);
	}

	[Fact]
	public void BuyingTakesThePriceUnlocksAndRaisesTheVideoRewardUnlessItIsTooDear ()
	{
		host.Do ("tap Item03");
		Assert.Equal ("4500", shop.currentLockItemPriceLabel.text);
		host.Do ("tap BtnShopYes");
		// At a price of 4500 against 2000 in currency, the dialog stays open and nothing is
		// bought.
		Assert.True (shop.shopLockDialogUI.activeSelf && !Item (0, 3).available);
		Assert.Equal (2000, shop.currency);
		host.Do ("tap Item01");
		host.Do ("tap BtnShopYes");
		// Item01 costs 1250, so 2000 - 1250 leaves 750.
		Assert.Equal (750, shop.currency);
		Assert.True (Item (0, 1).available);
		Assert.Equal (1, PlayerPrefs.GetInt ("lockitem_2"));
		Assert.False (Item (0, 1).localLockUI.activeSelf || shop.shopLockDialogUI.activeSelf);
		// The purchase raises the video reward to 2500.
		Assert.Equal (2500, shop.videoRewardAmount);
	}

	[Fact]
	public void AShownVideoUnlocksASimpleItemAndNoVideoLeavesItLocked ()
	{
		AdMob.Instance.isVideoLoaded = false;
		host.Do ("tap Item02");
		host.Do ("tap BtnSimpleYes");
		// With no video loaded, confirming closes the dialog and the item stays locked.
		Assert.False (shop.simpleLockDialogUI.activeSelf || Item (0, 2).available);
		AdMob.Instance.isVideoLoaded = true;
		host.Do ("tap Item02");
		Assert.True (shop.simpleLockDialogUI.activeSelf);
		host.Do ("tap BtnSimpleYes");
		Assert.False (shop.simpleLockDialogUI.activeSelf || Item (0, 2).localLockUI.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("lockitem_3"));
		// Unlocking item 2 does not unlock item 4.
		Assert.False (Item (0, 4).available);
	}

	[Fact]
	public void RewardsAddTheirAmountToTheSavedCurrency ()
	{
		host.Do ("tap BtnFreeReward");
		Assert.Equal ("+500", shop.rewardAmountLabelFree.text);
		// The free reward adds 500 (2000 to 2500) and the video reward adds 2000 (to 4500); the
		// total is saved as shopcurrency.
		host.Do ("tap BtnFreeRewardYes");
		Assert.Equal ("2500", shop.currencyLabel.text);
		host.Do ("tap BtnVideoReward");
		Assert.Equal ("+2000", shop.rewardAmountLabel.text);
		host.Do ("tap BtnRewardYes");
		Assert.Equal ("4500", shop.currencyLabel.text);
		Assert.Equal (4500, PlayerPrefs.GetInt ("shopcurrency"));
		Assert.False (shop.rewardDialogUI.activeSelf || shop.rewardDialogUIFree.activeSelf);
	}

	[Fact]
	public void MultipliersTimeTextAndLocksAcrossAReload ()
	{
		// AddCurrency returns the amount it added, 200 here, which raises 2000 to 2200.
		Assert.Equal (200, shop.AddCurrency (100, 3));
		Assert.Equal (2200, shop.currency);
		// 3725 seconds is 1 h 2 m 5 s and shows as hours and minutes; 125 seconds shows as minutes
		// and seconds.
		Assert.Equal ("1h:02m", RewardedVideoController.SecondsToTime (3725));
		Assert.Equal ("2m:05s", RewardedVideoController.SecondsToTime (125));
		Reload ();
		// After the reload, item (0, 3) is still locked and item (0, 0) is available.
		Assert.True (Item (0, 3).localLockUI.activeSelf && !Item (0, 3).available);
		Assert.True (Item (0, 0).available);
	}
}
