using UnityEngine;

/// <summary>
/// Adds each gain to the shift's total and keeps the best total in PlayerPrefs "BestScore".
/// </summary>
public class BestScore : MonoBehaviour {

	public static BestScore Instance;

	public int shiftScore;
	Game3d shift;

	void Awake () {
		Instance = this;
	}

	public void SaveRecords (int value) {
		// A new Game3d is a new shift, so its total starts again.
		if (shift != Game3d.Instance) {
			shift = Game3d.Instance;
			shiftScore = 0;
		}
		shiftScore += value;
		if (shiftScore > PlayerPrefs.GetInt ("BestScore", 0))
			PlayerPrefs.SetInt ("BestScore", shiftScore);
	}
}
