// Stand-in for the AdMob ad service (not its code): no ads exist here. Showing a rewarded video
// raises OnRewardedVideoShown when a video is loaded and OnRewardedVideoNotShown when none is.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
	public static AdMob Instance;
	public static event Action OnRewardedVideoShown;
	public static event Action OnRewardedVideoNotShown;

	public bool useRewardBasedVideo = true;
	/// <summary>Whether a rewarded video is loaded and can be shown.</summary>
	public bool isVideoLoaded = true;

	void Awake ()
	{
		Instance = this;
	}

	public void ShowVideoBanner ()
	{
		if (isVideoLoaded)
			OnRewardedVideoShown?.Invoke ();
		else
			OnRewardedVideoNotShown?.Invoke ();
	}
}
