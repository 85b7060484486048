/*
 * Stores whether the player picked gyroscope or touch control and applies that choice when the
 * game opens. On devices without a gyroscope, it shows a label and disables the gyro option's
 * collider at start.
 */
using UnityEngine;

public class GyroChecker : MonoBehaviour {

	public static GyroChecker Instance;
	Game3d GS;

	public GyroController gyroScript;
	public GameObject joystick2;

	public GameObject gyroObject;
	public GameObject gyroLabel;

	bool isGyro = false;

	void Awake () {
		Instance = this;
	}
	void Start () {
		GS = Game3d.Instance;
		CheckSystem ();
	}

	void CheckSystem(){
		// Gyroscope
		if (!SystemInfo.supportsGyroscope) {
			gyroLabel.SetActive (true);
			gyroObject.GetComponent<Collider> ().enabled = false;
		}
	}

	public void SelectGyro(){
		isGyro = true;
		gyroScript.EnableGyro();
	}
	public void SelectTouch(){
		isGyro = false;
	}

	/// <summary>
	/// Called from Game3d.Open: gyro mode enables the gyro script and hides the second joystick,
	/// while touch mode shows it.
	/// </summary>
	public void SetGyroChecker(){
		if (isGyro) {
			gyroScript.enabled = true;
			joystick2.SetActive (false);
		}
		else {
			joystick2.SetActive (true);
		}
	}

	void OnApplicationQuit(){
		// The gyro is disabled on quit only if it was selected.
		if(isGyro)
			gyroScript.DisableGyro ();
	}

	public bool IsGyro(){
		return isGyro;
	}
}
