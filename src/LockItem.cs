using UnityEngine;

#pragma warning disable 0414

/// <summary>
/// Unlock state is saved in PlayerPrefs under "lockitem_" plus itemIndex, so two items that share
/// an index share one saved state.
/// </summary>
public class LockItem : MonoBehaviour {

	public TypeOfLock typeLock;

	public bool useGlobalLock = true;

	/// <summary>
	/// Lock that on start.
	/// </summary>
	public bool lockOnStart;

	/// <summary>
	/// The available automatically setted. If false - item is locked.
	/// </summary>
	public bool available;

	/// <summary>
	/// The item unique index. Attach to Global Controller prefab!
	/// </summary>
	public int itemIndex;

	/// <summary>
	/// Price for this item, need if type of lock is Shop
	/// </summary>
	public int price = 100;

	/// <summary>
	/// The local lock UI item.
	/// </summary>
	public GameObject localLockUI;

	/// <summary>
	/// The rewarded video controller. Attach Global Controller prefab!
	/// </summary>
	public RewardedVideoController RVC;

	/// <summary>
	/// For to init after PlayerPrefs.
	/// </summary>
	[HideInInspector]
	public bool isInitialized;

	public delegate void LockItemUnlock();

	/// <summary>
	/// Occurs when on item unlock event.
	/// </summary>
	public static event LockItemUnlock OnLockItemUnlock;

	private void OnEnable() {
		InitLockItem ();
		if(useGlobalLock) {
			// Re-reads the saved state after each rewarded video, because a Simple item's Unlock
			// may have run for that video.
			AdMob.OnRewardedVideoShown += InitLockItem;
		}
	}

	private void OnDisable() {
		RVC.CloseLockUI (typeLock);
		RVC.ClearLockItem ();
		if(useGlobalLock) {
			AdMob.OnRewardedVideoShown -= InitLockItem;
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void  InitLockItem() {
		RVC = RewardedVideoController.Instance;
		// A stored 1 means unlocked. A missing key reads as 0, so the item counts as locked.
		available = PlayerPrefs.GetInt ("lockitem_" + itemIndex, 0) == 1 ? true : false;

		// Not in Awake!
		// For to init after PlayerPrefs and on reloading state
		if(isInitialized) {
			// Set as default Lock Object for RVC, except parallel use multilpe lock
			// For multiple lock uses this after InitLockItem, parallel LockObjects
			// and UpdateLockUI methods
			if(useGlobalLock) {
				RVC.SetLockItem (this);
			}
			// When lock on start & item unavailable
			if(lockOnStart && !available) {
				Lock ();
			} else if(!lockOnStart) {
				// Items without lockOnStart are unlocked and saved as unlocked on every init. A
				// lockOnStart item that is already available is left unchanged.
				Unlock ();
			}
		} else {
			isInitialized = true;
		}
	}

	// When levelserializer, etc - reload items
	private void UpdateLockUI(bool flag) {
		if(useGlobalLock) {
			if(RVC != null) {
				RVC.UpdateLockUI (typeLock, flag);
			}
		} else {
			if(localLockUI != null) {
				// The local overlay is shown while the flag is false, meaning locked.
				localLockUI.SetActive (!flag);
			} else {
				Debug.LogWarning ("Item's local LockUI not found!");
			}
		}
	}

	/// <summary>
	/// Shows the lock dialog.
	/// In RVC use events triggers so dont mind to setting lock UI object there
	/// except this flow!
	/// </summary>
	public void ShowLockDialog() {
		if(RVC != null) {
			RVC.SetLockItem (this);
			if(typeLock == TypeOfLock.Simple) {
				RVC.ShowSimpleLockDialog ();
			} else if(typeLock == TypeOfLock.Shop) {
				RVC.ShowShopLockDialog ();
			}
		}
	}

	/// <summary>
	/// Unlock item.
	/// </summary>
	public void Unlock() {
		available = true;
		PlayerPrefs.SetInt ("lockitem_" + itemIndex, 1);
		UpdateLockUI (available);

		// Removes the handler that SetLockItem added, so one subscription unlocks only once.
		AdMob.OnRewardedVideoShown -= Unlock;

		if (OnLockItemUnlock != null) {
			OnLockItemUnlock ();
		}
	}

	/// <summary>
	/// Lock item.
	/// </summary>
	public void Lock() {
		available = false;
		PlayerPrefs.SetInt ("lockitem_" + itemIndex, 0);
		UpdateLockUI (available);
	}

	/// <summary>
	/// Buy this LockItem.
	/// </summary>
	public virtual void Buy() {
		// With no itemIndex, AddCurrency applies no multiplier, so exactly the price is taken.
		if(RVC.CanBuy (price)) {
			RVC.AddCurrency (-price);
			Unlock ();
		}
	}
}
