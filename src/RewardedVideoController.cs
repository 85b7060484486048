using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Instance is set in Awake, and a later instance overwrites it.
/// </summary>
public class RewardedVideoController : MonoBehaviour {

	public static RewardedVideoController Instance;

	[Header("Clear All Player Prefs")]
	public bool clearPrefsOnStart;
	public bool debug;

	[Header("LockItem Settings")]
	public bool noLockItems;
	public LockItem currentLockItem;

	[Header("Shop Settings")]
	public bool autogenerateShopPrices;
	public bool useCustomCurrency;
	public int currency;
	public bool dontUseMultipliers;
	public UILabel multiplierLabel;
	public UILabel currencyLabel;
	public UILabel currentLockItemPriceLabel;
	public UILabel buyPriceLabel;

	[Header("Simple Lock UI")]
	public GameObject simpleLockUI;
	public GameObject simpleLockDialogUI;

	[Header("Shop Lock UI")]
	public GameObject shopLockUI;
	public GameObject shopLockDialogUI;

	[Header("Reward Settings")]
	public GameObject rewardDialogUI;
	public UILabel rewardAmountLabel;
	public GameObject rewardDialogUIFree;
	public UILabel rewardAmountLabelFree;

	private TimeBasedItem currentTimeBasedItem;

	[Header("Audio Settings")]
	public AudioClip successSound;
	public AudioClip denySound;

	private AudioSource aSource;

	public List<ListOfList> lockItems = new List<ListOfList>();
	/// <summary>
	/// Indexed by an item's position inside its list. Lists longer than this log an error, and
	/// their extra items keep their inspector multiplier.
	/// </summary>
	public float[] itemsRewardMultiplier = new float[7] { 1.0f, 1.25f, 1.25f, 2.0f, 3.0f, 4.0f, 5.0f };

	public int videoRewardAmount = 2000;
	public int freeRewardAmount = 500;

	private int startVideoRewardAmount;
	private TypeOfReward currentRewardType;
	private List<LockItem> shopItems = new List<LockItem>();

	private int startCurrency;

	public delegate void RVLoadedEvent();
	public static event RVLoadedEvent OnRewardedVideoControllerLoad;

	public void FreeReward() {
		AddCurrency (freeRewardAmount);
	}

	public void VideoReward() {
		AddCurrency (videoRewardAmount);
	}

	private void OnEnable() {
		// Reward Dialog
		AdMob.OnRewardedVideoShown += PlaySuccess;
		AdMob.OnRewardedVideoShown += CloseRewardDialog;
		AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
		AdMob.OnRewardedVideoShown += CloseShopLockDialog;

		// Not Res Check Only
		AdMob.OnRewardedVideoNotShown += PlayDeny;
		AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
		AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
		AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;
	}

	private void OnDisable() {
		// Reward Dialog
		AdMob.OnRewardedVideoShown -= PlaySuccess;
		AdMob.OnRewardedVideoShown -= CloseRewardDialog;
		AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
		AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

		// Not Res Check Only
		AdMob.OnRewardedVideoNotShown -= PlayDeny;
		AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
		AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
		AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
	}

	private void Awake() {
		Instance = this;
		// Base amount captured before CheckForVideoRewardIncrease adds bonuses. Prices and bonus
		// steps are derived from it.
		startVideoRewardAmount = videoRewardAmount;
		UpdateRewardLabel ();

		// May deactivate this object when AdMob has reward video turned off. The rest of Awake
		// still runs.
		CheckForVideoAds ();

		InitAudioSource();
		InitListItems();
		InitLockItems ();

		startCurrency = currency;
		// The inspector value is kept in startCurrency. currency becomes the saved value, or 0
		// when nothing is saved.
		currency = PlayerPrefs.GetInt ("shopcurrency", 0);
		// This grant also saves the key, so the startCurrency grant below is skipped in debug
		// mode.
		if(debug && currency == 0) {
			AddCurrency (100000);
		}

		if(useCustomCurrency && !PlayerPrefs.HasKey("shopcurrency")) {
			AddCurrency (startCurrency);
		}

		UpdateCurrencyUI ();

		if(dontUseMultipliers && multiplierLabel) {
			multiplierLabel.transform.parent.gameObject.SetActive (false);
		}
	}

	private void Start() {
		if(OnRewardedVideoControllerLoad != null) {
			OnRewardedVideoControllerLoad ();
		}
	}

	private void CheckForVideoAds() {
		if(AdMob.Instance != null && !AdMob.Instance.useRewardBasedVideo) {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Inits the list items.
	/// </summary>
	private void InitListItems() {
		for(int i = 0; i < lockItems.Count; i ++) {
			int j = 0;

			foreach(ListItem t in lockItems[i].listItems) {
				t.useMultiplier = !dontUseMultipliers;

				if(j < itemsRewardMultiplier.Length) {
					t.multiplier = itemsRewardMultiplier[j];
					j ++;
				} else {
					Debug.LogError ("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
				}
			}
		}
	}

	/// <summary>
	/// Inits the lock items.
	/// </summary>
	private void InitLockItems() {
		if(!noLockItems) {
			if(lockItems.Count == 0) {
				Debug.LogError("Lock items array is empty!");
			} else {
				for(int i = 0; i < lockItems.Count; i ++) {
					int multiplierIndex = 1;

					// LockItem index syns with unique for id count
					// so item with index 0, will be id by 1:0
					// cause first item shouldnt be locked, so skip indexing
					int itemIndexCounter = 1;
					// Lists shorter than the multiplier array start both counters at 2. For
					// example, list 2 with 5 items gets indices 22 to 26, and a full list 2 gets
					// 21 to 27.
					if(lockItems[i].listItems.Count < itemsRewardMultiplier.Length) {
						multiplierIndex ++;
						itemIndexCounter ++;
					}

					foreach(ListItem li in lockItems[i].listItems) {
						LockItem lockItem = li.lockItem;

						// Indices stay distinct across lists only while itemIndexCounter stays
						// below 10.
						lockItem.itemIndex = i * 10 + itemIndexCounter;
						lockItem.InitLockItem ();

						if(lockItem.typeLock == TypeOfLock.Shop) {
							// Logic for autoegenerated list prices with multipliers
							// and puting them to shop list
							if(autogenerateShopPrices) {
								float multiplier = 1.0f;
								if(li.useMultiplier) {
									multiplier = li.multiplier;
								}

								// Example with free 500 and video 2000. multiplierIndex 1 with
								// multiplier 1.0 gives 0 + 1000 = 1000. Index 2 with multiplier
								// 1.25 gives 500 + 2500 = 3000. The division by 2 is integer
								// division.
								li.price = lockItem.price = freeRewardAmount * (multiplierIndex - 1) + (int)(startVideoRewardAmount / 2 * (multiplierIndex * multiplier));
							}

							shopItems.Add (lockItem);
							// Counts Shop items only, so Simple items do not raise later prices.
							multiplierIndex ++;
						}

						itemIndexCounter ++;
					}
				}
			}

			// Runs after every InitLockItem call, so the available flags are already loaded.
			CheckForVideoRewardIncrease ();
		}
	}

	/// <summary>
	/// Inits the audio source.
	/// </summary>
	private void InitAudioSource() {
		aSource = gameObject.AddComponent<AudioSource>();
		aSource.spatialBlend = 0.0f;
	}

	/// <summary>
	/// Sets the lock item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void SetLockItem(LockItem item) {
		// When using global lock item - simple dont set new local item
		if(currentLockItem != null && currentLockItem.useGlobalLock) {
			ClearLockItem ();
		} else {
			currentLockItem = item;
			if(currentLockItem.typeLock == TypeOfLock.Simple) {
				// The item unlocks on the next rewarded video shown, and Unlock then removes this
				// handler.
				AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
			} else if(currentLockItem.typeLock == TypeOfLock.Shop) {
				currentLockItemPriceLabel.text = currentLockItem.price.ToString ();
				buyPriceLabel.text = "-" + currentLockItem.price.ToString ();
			}

			if(!dontUseMultipliers && item.itemIndex != 1 && multiplierLabel) {
				// itemIndex - 1 is used as the multiplier index, so only indices 2 up to the array
				// length show the label.
				if(item.itemIndex - 1 > 0 && item.itemIndex - 1 < itemsRewardMultiplier.Length) {
					multiplierLabel.text = itemsRewardMultiplier [item.itemIndex - 1].ToString ();
					multiplierLabel.transform.parent.gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Clears the lock item.
	/// </summary>
	public void ClearLockItem() {
		if(currentLockItem != null) {
			AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
			currentLockItem = null;
		}
	}

	/// <summary>
	/// Sets the time based item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void SetTimeBasedItem(TimeBasedItem item) {
		currentTimeBasedItem = item;
		AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
	}

	/// <summary>
	/// Clears the time based item.
	/// </summary>
	private void ClearTimeBasedItem() {
		if(currentTimeBasedItem != null) {
			AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
			currentTimeBasedItem = null;
		}
	}

	/// <summary>
	/// Shows the video banner.
	/// </summary>
	public void ShowVideoBanner() {
		if(AdMob.Instance) {
			AdMob.Instance.ShowVideoBanner ();
		} else {
			Debug.Log ("Video Show");
		}
	}

	/// <summary>
	/// Checks for video reward increase. Mechanics of uncover things
	/// made video reward coins bigger (but with step beetwen - so cool:),
	/// by summing of FreeReward constant.
	/// </summary>
	private void CheckForVideoRewardIncrease() {
		int incrementor = 0;

		// Rounds the bonus step down to a multiple of 100, or of 10 when the base is below 100.
		int increaseChecker = 100;
		if(startVideoRewardAmount < increaseChecker) {
			increaseChecker = increaseChecker / 10;
		}

		foreach(LockItem li in shopItems) {
			if(li.available) {
				// Example: base 2000 gives a step of 500 per available shop item, so two bought
				// items make 3000. Base 50 gives a step of 10.
				incrementor += (startVideoRewardAmount / 4 / increaseChecker) * increaseChecker;
			}
		}

		videoRewardAmount = startVideoRewardAmount + incrementor;
		UpdateRewardLabel ();
	}

	/// <summary>
	/// Updates the reward label.
	/// </summary>
	/// <param name="value">Value.</param>
	private void UpdateRewardLabel(int value = -1) {
		// -1 means show the current videoRewardAmount.
		if(value == -1) {
			rewardAmountLabel.text = "+" + videoRewardAmount.ToString ();
		} else {
			rewardAmountLabel.text = "+" + value.ToString ();
		}
	}

	/// <summary>
	/// Updates the reward label free.
	/// </summary>
	/// <param name="value">Value.</param>
	private void UpdateRewardLabelFree(int value = -1) {
		if(value == -1) {
			rewardAmountLabelFree.text = "+" + freeRewardAmount.ToString ();
		} else {
			rewardAmountLabelFree.text = "+" + value.ToString ();
		}
	}

	/// <summary>
	/// Updates LockItem local locks
	/// </summary>
	/// <param name="typeLock">Type lock.</param>
	/// <param name="flag">If set to <c>false</c> flag.</param>
	public void UpdateLockUI(TypeOfLock typeLock, bool flag) {
		if(typeLock == TypeOfLock.Simple) {
			simpleLockUI.SetActive (!flag);
		} else if(typeLock == TypeOfLock.Shop) {
			shopLockUI.SetActive (!flag);
		}
	}

	/// <summary>
	/// Close local lock by type of lock.
	/// </summary>
	/// <param name="typeLock">Type lock.</param>
	public void CloseLockUI(TypeOfLock typeLock) {
		if(typeLock == TypeOfLock.Simple) {
			simpleLockUI.SetActive (false);
		} else if(typeLock == TypeOfLock.Shop) {
			shopLockUI.SetActive (false);
		}

		if(multiplierLabel) {
			multiplierLabel.transform.parent.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the simple lock dialog.
	/// </summary>
	public void ShowSimpleLockDialog() {
		simpleLockDialogUI.SetActive (true);
	}

	/// <summary>
	/// Closes the simple lock dialog.
	/// </summary>
	public void CloseSimpleLockDialog() {
		simpleLockDialogUI.SetActive (false);

		// Only non-global items are released here. A global item stays bound to the video event.
		if(currentLockItem != null && !currentLockItem.useGlobalLock) {
			ClearLockItem ();
		}

		ClearTimeBasedItem ();
	}

	/// <summary>
	/// Buttons action on Simple Lock Dialog
	/// </summary>
	public void SimpleLockDialogYes() {
		ClearTimeBasedItem ();
		ShowVideoBanner ();
	}

	/// <summary>
	/// Shows the shop lock dialog.
	/// </summary>
	public void ShowShopLockDialog() {
		shopLockDialogUI.SetActive (true);
	}

	/// <summary>
	/// Closes the shop lock dialog.
	/// </summary>
	public void CloseShopLockDialog() {
		shopLockDialogUI.SetActive (false);
	}

	/// <summary>
	/// Buttons action on Shop Lock Dialog
	/// </summary>
	public void ShopLockDialogYes() {
		if(CanBuy (currentLockItem.price)) {
			CloseShopLockDialog ();
			currentLockItem.Buy ();
			UpdateCurrencyUI ();
			// Recomputed after a purchase, because one more shop item is now available.
			CheckForVideoRewardIncrease ();
			PlaySound (successSound);
		} else {
			PlaySound (denySound);
		}
	}

	/// <summary>
	/// Shows the reward dialog.
	/// </summary>
	/// <param name="rewardType">Reward type.</param>
	public void ShowRewardDialog(TypeOfReward rewardType) {
		currentRewardType = rewardType;

		if(rewardType == TypeOfReward.Free) {
			UpdateRewardLabelFree (freeRewardAmount);
			rewardDialogUIFree.SetActive (true);
		} else if(rewardType == TypeOfReward.Video) {
			UpdateRewardLabel(videoRewardAmount);
			rewardDialogUI.SetActive (true);
		}
	}

	/// <summary>
	/// Closes the reward dialog.
	/// </summary>
	public void CloseRewardDialog() {
		ClearTimeBasedItem ();
		rewardDialogUI.SetActive (false);
		rewardDialogUIFree.SetActive (false);
	}

	/// <summary>
	/// Buttons action on Reward Dialog
	/// </summary>
	public void RewardDialogYes() {
		// The item is kept so it can be restored. Only the Free path restores it, and the Video
		// path leaves no current item.
		LockItem temp = currentLockItem;
		ClearLockItem ();

		if(currentRewardType == TypeOfReward.Video) {
			ShowVideoBanner ();
		} else if(currentRewardType == TypeOfReward.Free) {
			// Needs SetTimeBasedItem called beforehand. CloseRewardDialog then clears that item.
			currentTimeBasedItem.OnVideoShown ();
			CloseRewardDialog ();

			// Manual play success, cause free video AdMob empty
			PlaySuccess ();
			currentLockItem = temp;
		}
	}

	/// <summary>
	/// Plaies the sound.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void PlaySound(AudioClip clip) {
		aSource.PlayOneShot (clip);
	}

	public void PlayDeny() {
		PlaySound (denySound);
	}

	public void PlaySuccess() {
		PlaySound (successSound);
	}

	static string result = string.Empty;
	static int secs;
	static int mins;
	static int hours;
	static float microsecs;
	/// <summary>
	/// Example: 3725 gives "1h:02m" and 125 gives "2m:05s". Exactly 3600 falls to the second branch
	/// and gives "60m:00s".
	/// </summary>
	public static string SecondsToTime(float seconds) {
		microsecs = seconds - (int)seconds;
		if(seconds > 3600) {
			hours = (int)seconds / 3600;
			mins = (((int)seconds / 60) - (hours * 60));

			result = String.Format ("{0:0}h:{1:00}m", hours, mins); 
		} else {
			secs = (int)seconds % 60;
			mins = (int)seconds / 60;

			result = String.Format ("{0:0}m:{1:00}s", mins, secs);
		}

		return result;
	}

	public int AddCurrency(int value, int itemIndex = -1) {
		float multiplier = 1.0f;
		// Example: value 100 with itemIndex 3 adds 200. With an index of -1 or out of range, the
		// raw value is added.
		if(!dontUseMultipliers && itemIndex != -1 && itemIndex < itemsRewardMultiplier.Length) {
			multiplier = itemsRewardMultiplier [itemIndex];
		}

		currency += (int)(value * multiplier);
		SaveCurrency ();
		UpdateCurrencyUI ();

		if(itemIndex != -1) {
			return (int)(value * multiplier);
		} else {
			return value;
		}
	}

	public int GetItemRewardMultiplierByIndex(int itemIndex) {
		// The cast truncates, so 1.25 returns 1.
		return (int)itemsRewardMultiplier[itemIndex];
	}

	public bool CanBuy(int price) {
		// A price of zero or less always passes.
		if(currency >= price) {
			return true;
		}

		return false;
	}

	public void UpdateCurrencyUI() {
		currencyLabel.text = currency.ToString ();
	}

	public void SaveCurrency() {
		PlayerPrefs.SetInt ("shopcurrency", currency);
	}
}
