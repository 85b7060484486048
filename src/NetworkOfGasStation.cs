using UnityEngine;

public enum TypeOfWorkPlace {
	Free,
	Busy
}

/// <summary>
/// A workplace of a station; Busy means a worker (bot) of that level is hired there.
/// </summary>
[System.Serializable]
public class WorkPlace {
	public TypeOfWorkPlace slotType;
	public int level;
}

[System.Serializable]
public class GasStation {
	public WorkPlace[] workplaces;
}

public class NetworkOfGasStation : MonoBehaviour {

	public static NetworkOfGasStation Instance;

	public GasStation currentGasStation;

	void Awake () {
		Instance = this;
	}
}
