// The engine host's part (what the Unity editor and player do for the game): registers the scenes,
// loads the Menu and runs typed commands, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Object = UnityEngine.Object;

/// <summary>
/// A button's inspector wiring (NGUI's On Click list): forwards OnClick to a method of the target,
/// with an optional argument or object reference.
/// </summary>
public class ClickWire : MonoBehaviour
{
	/// <summary>
	/// The component whose method OnClick calls, looked up by name on its runtime type each time
	/// the button is clicked.
	/// </summary>
	public MonoBehaviour target;
	public string method;
	public string argument;
	public Object reference;

	void OnClick ()
	{
		// GetMethod with no binding flags finds only public methods, so the method named in the
		// wiring must be public on the target.
		MethodInfo m = target.GetType ().GetMethod (method);
		// Only the first parameter takes a wired value, and reference wins over argument. Enum
		// parameters are parsed by name, for example "Video" for ShowRewardDialog. Other types are
		// converted with the invariant culture, so "false" becomes a bool and "2" an int. Later
		// parameters, and every parameter when neither is set, get their declared default values.
		object[] args = m.GetParameters ().Select ((p, i) =>
			i > 0 || argument == null && reference == null ? p.DefaultValue
			: reference != null ? reference
			: p.ParameterType.IsEnum ? Enum.Parse (p.ParameterType, argument)
			: Convert.ChangeType (argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
		m.Invoke (target, args);
	}
}

public class Host
{
	/// <summary>A fresh start: nothing loaded, PlayerPrefs cleared unless kept, then the Menu.</summary>
	public Host (bool keepPrefs = false)
	{
		// Sets the threads' default culture to the invariant one, so numbers in the printed screen
		// don't depend on the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset ();
		// With keepPrefs the saved values survive into the new run, for example the BestScore that
		// Screen prints once its key exists.
		if (!keepPrefs)
			PlayerPrefs.DeleteAll ();
		// Scenes are registered before the first load, since "load Menu" names a scene that
		// Scenes.Register gave to the engine.
		Scenes.Register ();
		Do ("load Menu");
	}

	public static void Main ()
	{
		var host = new Host ();
		Console.WriteLine (host.Screen ());
		string line;
		// The loop echoes each line after "> ", then prints its result, and stops at the end of
		// input.
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Console.WriteLine (host.Do (line));
			// quit still goes through Do first, so every object gets OnApplicationQuit before the
			// loop ends.
			if (line.Trim () == "quit")
				break;
		}
	}

	public static void Wait (float seconds)
	{
		// Seconds become frames at 60 per second, rounded. Half a second is 30 Engine.Step calls
		// and 3/60f is 3, while zero or a negative value steps nothing.
		for (int i = 0; i < Math.Round (seconds * 60); i++)
			Engine.Step ();
	}

	/// <summary>Runs one typed command and returns the screen, or a message when it can't be done.</summary>
	public string Do (string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "  tap
		// BtnMute " gives two words. An empty line leaves cmd as "" and ends in the
		// unknown-command message.
		string[] w = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w.Length > 0 ? w[0] : "";
		// GameObject.Find returns only active objects, so a hidden button counts as not shown.
		GameObject target = w.Length > 1 ? GameObject.Find (w[1]) : null;
		float seconds = 0;
		// A wait with a wrong word count or a number that won't parse falls through to the
		// unknown-command message.
		if (cmd == "wait" && w.Length == 2 && float.TryParse (w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Wait (seconds);
		} else if (cmd == "load" && w.Length == 2) {
			UnityEngine.SceneManagement.SceneManager.LoadScene (w[1]);
			// Three frames: the new scene's Starts, what they load in turn, and the first frame of
			// the game that opened in them.
			Wait (3 / 60f);
		} else if (cmd == "quit") {
			// SendMessage reaches every MonoBehaviour on an object, so each object is taken once.
			// The list is copied to an array before any message is sent.
			foreach (GameObject g in Object.FindObjectsOfType (typeof (MonoBehaviour)).Select (c => ((Component)c).gameObject).Distinct ().ToArray ())
				g.SendMessage ("OnApplicationQuit");
			return "Bye.";
		} else if ((cmd == "go" || cmd == "tap") && w.Length == 2 || cmd == "hold" && w.Length == 3
			&& float.TryParse (w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			// && binds tighter than ||, so this branch takes go or tap with two words, or hold
			// with three words whose last one parses as seconds.
			if (target == null)
				return "Nothing named '" + w[1] + "' is shown here.";
			if (cmd == "go") {
				// Unity's bool test on Game3d.Instance also fails for a destroyed instance.
				if (!Game3d.Instance || !Game3d.Instance.player.activeInHierarchy)
					return "There is no player here: load Location first.";
				// go moves the player straight onto the target's position, with no collider check,
				// unlike tap and hold.
				Game3d.Instance.player.transform.position = target.transform.position;
			} else if (target.GetComponent<Collider> () is Collider c && !c.enabled) {
				return w[1] + " can't be touched.";
			} else if (cmd == "tap") {
				target.SendMessage ("OnClick");
			} else {
				// hold presses, lets the given seconds pass in frames, then releases: "hold
				// BtnGyro 0.5" runs 30 steps between the two messages.
				target.SendMessage ("OnPress", true);
				Wait (seconds);
				target.SendMessage ("OnPress", false);
			}
			// One more frame runs after each go, tap or hold, so the returned screen shows what it
			// caused.
			Engine.Step ();
		} else {
			return "Unknown command '" + line.Trim () + "'. Commands: load SCENE, wait SECONDS, go NAME, tap NAME, hold NAME SECONDS, quit.";
		}
		return Screen ();
	}

	/// <summary>
	/// These flags include non-public methods, since ClickWire's OnClick is private.
	/// </summary>
	const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// FindObjectsOfType leaves out inactive objects, so every list on the screen holds only what
	/// is active.
	/// </summary>
	static T[] Shown<T> () where T : Object => (T[])Object.FindObjectsOfType (typeof (T));

	public string Screen ()
	{
		var s = new StringBuilder ();
		s.AppendFormat (CultureInfo.InvariantCulture, "== screen at {0:F1} s, time scale {1} ==\n", Time.time, Time.timeScale);
		// A single object can carry several handlers, such as a reward button with two ClickWires,
		// so the names are de-duplicated.
		var buttons = Shown<Behaviour> ().Where (b => b.GetType ().GetMethod ("OnClick", AnyMethod) != null || b.GetType ().GetMethod ("OnPress", AnyMethod) != null);
		s.Append ("Buttons: " + string.Join (", ", buttons.Select (b => b.name).Distinct ()) + "\n");
		LockItem[] locked = Shown<LockItem> ().Where (i => !i.available).ToArray ();
		if (locked.Length > 0)
			s.Append ("Locked: " + string.Join (", ", locked.Select (i => i.name)) + "\n");
		foreach (UILabel l in Shown<UILabel> ())
			s.Append ("  " + l.name + ": " + l.text + "\n");
		foreach (UnityEngine.UI.Text t in Shown<UnityEngine.UI.Text> ())
			s.Append ("  " + t.name + ": " + t.text + " in " + t.color + "\n");
		Select3d select = Select3d.Instance;
		// The selected item's name is shown only while the select container is active; itemIndex
		// indexes selectItems.
		if (select && select.selectContainer.activeInHierarchy)
			s.Append ("Selected: " + select.selectItems[select.itemIndex].name + "\n");
		// Lists the colour and icon items whose backlight object is active.
		Line (s, "Brand: ", Shown<BrandColor> ().Where (b => b.backlight.activeSelf).Cast<Component> ()
			.Concat (Shown<BrandIcon> ().Where (b => b.backlight.activeSelf)).Select (b => b.name));
		if (PlayerPrefs.HasKey ("BestScore"))
			s.Append ("Best score: " + PlayerPrefs.GetInt ("BestScore") + "\n");
		Line (s, "Sounds: ", Shown<AudioSource> ().Where (a => a.isPlaying).Select (a => (a.clip ?? a.oneShotClip).name + (a.mute ? " (muted)" : "")));
		Game3d game = Game3d.Instance;
		// A scene without a Game3d, such as the Menu, ends the screen here.
		if (!game)
			return s.ToString ();
		s.Append ("Station: hats " + game.hatMaterial.color + ", label " + game.labelMaterial.mainTexture + ", colour " + game.gasStationColorMaterial.color + "\n");
		// Index i pairs each pump with hoseInfoSpritesUI[i]; both arrays are built with four
		// entries.
		for (int i = 0; i < game.hoseFuels_All.Length; i++) {
			HoseFuel h = game.hoseFuels_All[i];
			s.Append ("  " + h.name + ": " + h.state + ", queue " + h.carsInQueue.Count + ", icon " + game.hoseInfoSpritesUI[i].sprite2D
				+ (h.bot ? ", bot " + h.bot.name : ", player's") + "\n");
		}
		foreach (Bot_FillingWorker b in Shown<Bot_FillingWorker> ())
			s.Append ("  " + b.name + " (level " + b.botLevel + (b.isBotActive ? "" : ", off") + ") at " + Place (b.transform.position) + "\n");
		Line (s, "Bot icons: ", game.botInfoSpritesUI.Where (b => b.gameObject.activeInHierarchy && b.sprite2D).Select (b => b.name + " " + b.sprite2D.name));
		foreach (CarAIControl car in Shown<CarAIControl> ()) {
			bool frozen = (car.GetComponent<Rigidbody> ().constraints & RigidbodyConstraints.FreezePosition) != 0;
			// A car made in this frame has no colour until its Start.
			Material paint = car.GetComponentInChildren<CarFuelController> ().coloredParts[0].sharedMaterial;
			// The paint name is left out while it is null. A frozen position wins over canDrive.
			s.Append ("  " + car.name + ": " + (paint ? paint.name + ", " : "") + (frozen ? "frozen" : car.canDrive ? "drives" : "stands")
				+ " at " + Place (car.transform.position) + "\n");
		}
		Line (s, "Parked: ", Shown<CarParking> ().Where (p => p.car).Select (p => p.car.name));
		s.Append ("  Player at " + Place (game.player.transform.position) + "\n");
		return s.ToString ();
	}

	/// <summary>One line of the given names after its heading, or none when there are none.</summary>
	static void Line (StringBuilder s, string heading, IEnumerable<string> names)
	{
		string joined = string.Join (", ", names);
		// An empty join means no names, and then no heading is written.
		if (joined != "")
			s.Append (heading + joined + "\n");
	}

	static string Place (Vector3 p)
	{
		// Returns the name of the first pump, then till, then smoking point within 2 units;
		// otherwise it returns raw coordinates. After "go Pump1" the player stands at (0, 0, 4),
		// distance 0 from Pump1, so it prints "Pump1".
		Component near = Shown<HoseFuel> ().Cast<Component> ().Concat (Shown<Kassa> ()).Concat (Game3d.Instance.smokingPoints)
			.FirstOrDefault (c => Vector3.Distance (c.transform.position, p) < 2);
		return near ? near.name : p.ToString ();
	}
}
