using System;
using UnityEngine;
using Xunit;

static class Play
{
	/// <summary>A shift, by default with the tutorial already seen; without bots every workplace is free.</summary>
	public static Host Shift (bool bots = true, bool tutorial = false)
	{
		var host = new Host ();
		UnityEngine.Random.InitState (1);
		PlayerPrefs.SetInt ("IsNeedTutorial", tutorial ? 1 : 0);
		if (!bots)
			foreach (WorkPlace w in NetworkOfGasStation.Instance.currentGasStation.workplaces)
				w.slotType = TypeOfWorkPlace.Free;
		host.Do ("load Location");
		return host;
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until (Func<bool> condition, float seconds = 60)
	{
		for (int i = 0; i < seconds * 60 && !condition (); i++)
			Engine.Step ();
		Assert.True (condition ());
	}
}
