using UnityEngine;

/// <summary>
/// The gyro control; GyroChecker enables it when the player chooses the gyro.
/// </summary>
public class GyroController : MonoBehaviour {

	public void EnableGyro () {
		Input.gyro.enabled = true;
	}

	public void DisableGyro () {
		Input.gyro.enabled = false;
	}
}
