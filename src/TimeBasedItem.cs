using UnityEngine;

/// <summary>
/// A reward button's item: RewardedVideoController calls OnVideoShown when its reward is due.
/// </summary>
public class TimeBasedItem : MonoBehaviour {

	public TypeOfReward typeOfReward;

	public void OnVideoShown () {
		if (typeOfReward == TypeOfReward.Free)
			RewardedVideoController.Instance.FreeReward ();
		else
			RewardedVideoController.Instance.VideoReward ();
	}
}
