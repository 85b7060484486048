/// <summary>
/// The kind of reward a TimeBasedItem asks RewardedVideoController for.
/// </summary>
public enum TypeOfReward {
	Free,
	Video
}
