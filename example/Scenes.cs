// The host's scenes: what the Unity editor's scene files hold, built in code. Menu (the global
// objects, branding, shop and sound buttons), Location (loads GAME3D) and GAME3D (the station).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// The brand also serves as the marker that the globals exist: Menu builds them only while it
	/// is unset or its object is gone.
	/// </summary>
	static MakeBrand brand;
	static SoundPlayer sounds;
	/// <summary>
	/// Holds every asset in the Resources "Sounds" folder. Clip picks from them by name.
	/// </summary>
	static Object[] clips;

	public static void Register ()
	{
		// Clips are loaded before any scene builder runs, because Menu and Pump look them up while
		// building.
		clips = Resources.LoadAll ("Sounds");
		Engine.RegisterScene ("Menu", Menu);
		Engine.RegisterScene ("Location", () => Make ("Location").AddComponent<LocationScript> ().LocationNum = 0);
		Engine.RegisterScene ("GAME3D", Game3D);
	}

	/// <summary>
	/// Places objects on the ground plane: y is always 0, and x and z are local to the parent when
	/// one is given.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		var g = new GameObject (name);
		if (parent != null)
			g.transform.SetParent (parent.transform, false);
		g.transform.localPosition = new Vector3 (x, 0, z);
		// Activation comes last, after parenting and placement. An inactive object also keeps all
		// of its children inactive.
		g.SetActive (active);
		return g;
	}

	static UILabel Label (string name, GameObject parent, string text = "")
	{
		UILabel l = Make (name, parent).AddComponent<UILabel> ();
		l.text = text;
		return l;
	}

	/// <summary>
	/// One object can be wired more than once. The reward buttons get two ClickWires, and each one
	/// receives the same OnClick.
	/// </summary>
	static GameObject Wire (GameObject g, MonoBehaviour target, string method, string argument = null, Object reference = null)
	{
		ClickWire w = g.AddComponent<ClickWire> ();
		w.target = target;
		w.method = method;
		w.argument = argument;
		w.reference = reference;
		return g;
	}

	static GameObject Button (string name, GameObject parent, MonoBehaviour target, string method, string argument = null, bool active = true) =>
		Wire (Make (name, parent, active: active), target, method, argument);

	/// <summary>
	/// The sphere is a trigger unless false is passed; the player, the bots and the car body use
	/// solid spheres.
	/// </summary>
	static SphereCollider Sphere (GameObject g, float radius, bool isTrigger = true)
	{
		SphereCollider c = g.AddComponent<SphereCollider> ();
		c.radius = radius;
		c.isTrigger = isTrigger;
		return c;
	}

	/// <summary>
	/// A placeholder sprite whose texture has the same name. The screen prints these names, so they
	/// stand in for the images.
	/// </summary>
	static Sprite Blank (string name) => new Sprite { name = name, texture = new Texture2D (4, 4) { name = name } };

	/// <summary>
	/// The name must belong to one of the loaded clips, or First throws.
	/// </summary>
	static AudioClip Clip (string name) => (AudioClip)clips.First (c => c.name == name);

	static T Tween<T> (GameObject g, Vector3 from, Vector3 to) where T : UITweener
	{
		T t = g.AddComponent<T> ();
		// The tween is added disabled, so it waits until a script turns it on.
		t.enabled = false;
		t.from = from;
		t.to = to;
		return t;
	}

	static GameObject Keep (string name)
	{
		GameObject g = Make (name);
		// Only a root object survives scene loads this way; Make with no parent gives a root.
		Object.DontDestroyOnLoad (g);
		return g;
	}

	/// <summary>The objects that live through every scene, made once.</summary>
	static void Globals ()
	{
		WorkPlace Place (TypeOfWorkPlace type, int level) => new WorkPlace { slotType = type, level = level };
		// Four workplaces: hired workers of level 1 and 3 in the first and third, and the second
		// and fourth free.
		Keep ("NetworkOfGasStation").AddComponent<NetworkOfGasStation> ().currentGasStation = new GasStation {
			workplaces = new[] { Place (TypeOfWorkPlace.Busy, 1), Place (TypeOfWorkPlace.Free, 0), Place (TypeOfWorkPlace.Busy, 3), Place (TypeOfWorkPlace.Free, 0) }
		};
		brand = Keep ("MakeBrand").AddComponent<MakeBrand> ();
		brand.nameOfBrand = "Star Fuel";
		// Menu makes one icon item for each colour, so brandIcons needs at least as many entries
		// as brandColors. Here both have three.
		brand.brandColors = new[] { new Color (1, 0, 0), new Color (0, 0.6f, 0), new Color (0, 0, 1) };
		brand.brandIcons = new[] { Blank ("StarIcon"), Blank ("DropIcon"), Blank ("WheelIcon") };
		Keep ("AdMob").AddComponent<AdMob> ();
		Keep ("BestScore").AddComponent<BestScore> ();
		GameObject sound = Keep ("SoundPlayer");
		sounds = sound.AddComponent<SoundPlayer> ();
		sounds.oneShotSoundsSource = Make ("OneShotSource", sound).AddComponent<AudioSource> ();
		sounds.loopSoundSource = Make ("LoopSource", sound).AddComponent<AudioSource> ();
		// sources lists both players, the one-shot one and the loop one.
		sounds.sources = new[] { sounds.oneShotSoundsSource, sounds.loopSoundSource };
	}

	static void Menu ()
	{
		if (!brand)
			Globals ();
		// The Menu's UI sits 1000 units along -z, the same offset as GAME3D's UI Root.
		GameObject ui = Make ("MenuUI", null, 0, -1000);

		// Branding: a row of colours and a row of icons, each with its backlight.
		brand.brandColorItems = new BrandColor[brand.brandColors.Length];
		// The item arrays are rebuilt on every Menu load, so they point at this load's objects.
		brand.brandIconItems = new BrandIcon[brand.brandIcons.Length];
		for (int i = 0; i < brand.brandColors.Length; i++) {
			// Each colour item keeps its index, gets an inactive Backlight child, and is wired to
			// its own SelectThisBrandColor.
			BrandColor c = (brand.brandColorItems[i] = Make ("BrandColor" + i, ui).AddComponent<BrandColor> ());
			c.indexOfBrandColor = i;
			c.backlight = Make ("Backlight", c.gameObject, active: false);
			Wire (c.gameObject, c, "SelectThisBrandColor");
			BrandIcon b = (brand.brandIconItems[i] = Make ("BrandIcon" + i, ui).AddComponent<BrandIcon> ());
			b.indexOfBrandIcon = i;
			b.backlight = Make ("Backlight", b.gameObject, active: false);
			Wire (b.gameObject, b, "SelectThisBrandColor");
		}

		// Shop: the controller with its labels and dialogs, two lists of lock items, two rewards.
		GameObject shop = Make ("Shop", ui);
		RewardedVideoController rvc = shop.AddComponent<RewardedVideoController> ();
		rvc.autogenerateShopPrices = true;
		rvc.useCustomCurrency = true;
		rvc.currency = 2000;
		rvc.currencyLabel = Label ("CurrencyLabel", shop);
		// The multiplier label lives inside an inactive panel.
		rvc.multiplierLabel = Label ("MultiplierLabel", Make ("MultiplierPanel", shop, active: false));
		rvc.simpleLockUI = Make ("SimpleLockUI", shop, active: false);
		rvc.shopLockUI = Make ("ShopLockUI", shop, active: false);
		// Every dialog starts hidden, with its Yes button inside it.
		rvc.simpleLockDialogUI = Make ("SimpleLockDialog", shop, active: false);
		Button ("BtnSimpleYes", rvc.simpleLockDialogUI, rvc, "SimpleLockDialogYes");
		rvc.shopLockDialogUI = Make ("ShopLockDialog", shop, active: false);
		rvc.currentLockItemPriceLabel = Label ("PriceLabel", rvc.shopLockDialogUI);
		rvc.buyPriceLabel = Label ("BuyPriceLabel", rvc.shopLockDialogUI);
		Button ("BtnShopYes", rvc.shopLockDialogUI, rvc, "ShopLockDialogYes");
		rvc.rewardDialogUI = Make ("RewardDialog", shop, active: false);
		rvc.rewardAmountLabel = Label ("RewardAmountLabel", rvc.rewardDialogUI);
		Button ("BtnRewardYes", rvc.rewardDialogUI, rvc, "RewardDialogYes");
		rvc.rewardDialogUIFree = Make ("FreeRewardDialog", shop, active: false);
		rvc.rewardAmountLabelFree = Label ("FreeRewardAmountLabel", rvc.rewardDialogUIFree);
		// The free dialog's Yes calls the same RewardDialogYes as the video dialog.
		Button ("BtnFreeRewardYes", rvc.rewardDialogUIFree, rvc, "RewardDialogYes");
		rvc.successSound = Clip ("success");
		rvc.denySound = Clip ("deny");
		// The first item of a list is open; odd places are sold in the shop, even ones unlock by video.
		foreach (int count in new[] { 7, 5 }) {
			var list = new ListOfList ();
			for (int n = 0; n < count; n++) {
				// The name joins the number of lists added so far with the item's place. The first
				// list gives Item00 to Item06, and the second gives Item10 to Item14.
				LockItem item = Make ("Item" + rvc.lockItems.Count + n, shop).AddComponent<LockItem> ();
				item.typeLock = n % 2 == 1 ? TypeOfLock.Shop : TypeOfLock.Simple;
				item.useGlobalLock = false;
				item.lockOnStart = n > 0;
				// Each item gets an active Lock child as its own lock display, because the global
				// lock is turned off on the line above.
				item.localLockUI = Make ("Lock", item.gameObject);
				Wire (item.gameObject, item, "ShowLockDialog");
				list.listItems.Add (new ListItem { lockItem = item });
			}
			rvc.lockItems.Add (list);
		}
		foreach (TypeOfReward type in new[] { TypeOfReward.Free, TypeOfReward.Video }) {
			GameObject button = Make ("Btn" + type + "Reward", shop);
			TimeBasedItem item = button.AddComponent<TimeBasedItem> ();
			item.typeOfReward = type;
			// The first wire hands the TimeBasedItem to SetTimeBasedItem as a reference. The
			// second passes the reward type's name, which ClickWire parses when the parameter is
			// that enum, so "Free" or "Video".
			Wire (button, rvc, "SetTimeBasedItem", null, item);
			Wire (button, rvc, "ShowRewardDialog", type.ToString ());
		}

		// Sounds
		Wire (Make ("BtnPlaySound", ui), sounds, "PlaySound", null, Clip ("click"));
		Wire (Make ("BtnLoopSound", ui), sounds, "PlayLoopSound", null, Clip ("music"));
		Button ("BtnStopLoop", ui, sounds, "StopLoopSound");
		// ClickWire converts "true" and "false" to bools for MuteSounds when that parameter is a
		// bool.
		Button ("BtnMute", ui, sounds, "MuteSounds", "true");
		Button ("BtnUnmute", ui, sounds, "MuteSounds", "false");
	}

	static WaypointCircuit Circuit (string name, params float[] xz)
	{
		WaypointCircuit c = Make (name).AddComponent<WaypointCircuit> ();
		// The numbers are read as x, z pairs, and an odd last number is ignored.
		// Circuit("RouteLeft", -80, 11, -40, 11) gives Waypoint0 at (-80, 0, 11) and Waypoint1 at
		// (-40, 0, 11). The circuit object sits at the origin, so local positions equal world
		// ones.
		c.waypoints = Enumerable.Range (0, xz.Length / 2).Select (i => Make ("Waypoint" + i, c.gameObject, xz[2 * i], xz[2 * i + 1]).transform).ToArray ();
		return c;
	}

	/// <summary>A pump at (0, z) beside its lane at laneZ, cars driving along x in direction dir.</summary>
	static HoseFuel Pump (int number, float z, float laneZ, float dir)
	{
		GameObject p = Make ("Pump" + number, null, 0, z);
		// The pump's own trigger has radius 2, and the AreaTakeOrder child's has radius 1.
		p.tag = "TriggerStay";
		Sphere (p, 2);
		HoseFuel h = p.AddComponent<HoseFuel> ();
		GameObject area = Make ("AreaTakeOrder", p);
		Sphere (area, 1);
		area.AddComponent<AreaTakeOrder> ();
		// The four state markers start hidden.
		h.WaitingTakeOrder_Obj = Make ("WaitingTakeOrder", p, active: false);
		h.WaitingHoseIn_Obj = Make ("WaitingHoseIn", p, active: false);
		h.WaitingHoseOut_Obj = Make ("WaitingHoseOut", p, active: false);
		h.Filling_Obj = Make ("Filling", p, active: false);
		h.filligImage = h.Filling_Obj.AddComponent<Image> ();
		h.hoses = new HoseFuel.Hose[3];
		for (int i = 0; i < 3; i++) {
			// Hoses stand at x -1, 0 and 1, moved a quarter of the way toward the lane. For Pump1,
			// z is 4 and laneZ is 6, so the local z is 0.5.
			GameObject hose = Make ("Hose" + i, p, i - 1, (laneZ - z) / 4);
			GameObject end = Make ("HoseBoneEnd", hose);
			Tween<TweenPosition> (end, Vector3.zero, Vector3.zero);
			Tween<TweenRotation> (end, Vector3.zero, Vector3.zero);
			h.hoses[i] = new HoseFuel.Hose { hoseEndTr = hose.transform };
		}
		// The lane runs x -30, 0, 30 and 90, times dir. For Pump3, with dir -1, that is 30, 0, -30
		// and -90 at z -6.
		h.circuit = Circuit ("Lane" + number, -30 * dir, laneZ, 0, laneZ, 30 * dir, laneZ, 90 * dir, laneZ);
		// The speed-up trigger sits on the lane at x 25 times dir, past the pump.
		Sphere (Make ("SpeedUp" + number, null, 25 * dir, laneZ), 1).gameObject.AddComponent<TriggerSpeedUp> ();
		// Each sound is a separate AudioSource on the pump. Hose in and hose out share the "hose"
		// clip.
		AudioSource Sound (string clip)
		{
			AudioSource a = p.AddComponent<AudioSource> ();
			a.clip = Clip (clip);
			return a;
		}
		h.sound_hoseIn = Sound ("hose");
		h.sound_hoseOut = Sound ("hose");
		h.sound_Filling = Sound ("filling");
		h.sound_FillingEnd = Sound ("click");
		return h;
	}

	static GameObject Car (GameObject prefabs)
	{
		// The car is made under the inactive Prefabs root, so this copy stays a template and the
		// spawner instantiates it.
		GameObject car = Make ("Car", prefabs);
		car.AddComponent<Rigidbody> ();
		Sphere (car, 1);
		car.AddComponent<CarController> ();
		car.AddComponent<WaypointProgressTracker> ();
		car.AddComponent<CarAIControl> ();
		car.AddComponent<CarMustDontMoveIfCollisionWithPlayer> ();
		GameObject body = Make ("Body", car);
		// The body has a solid sphere, while the car root keeps a trigger sphere of radius 1.
		Sphere (body, 0.5f, false);
		CarFuelController cfc = body.AddComponent<CarFuelController> ();
		cfc.pointForHose = Make ("FuelPoint", body, -1, 0).transform;
		// The coloured parts get renderers with no material. The four car materials are bare,
		// named materials.
		cfc.coloredParts = new[] { "Roof", "Doors", "Hood" }.Select (n => Make (n, body).AddComponent<MeshRenderer> ()).ToArray ();
		cfc.carMaterials = new[] { "Red", "White", "Black", "Silver" }.Select (n => new Material { name = n }).ToArray ();
		cfc.isHaveCap = true;
		// The cap sits at the fuel point, x -1, and its tween turns it 90 degrees about y.
		cfc.tweenRot = Tween<TweenRotation> (Make ("Cap", body, -1, 0), Vector3.zero, new Vector3 (0, 90, 0));
		return car;
	}

	static void Game3D ()
	{
		// Objects under an inactive root never run: they are the prefabs.
		GameObject prefabs = Make ("Prefabs", active: false);
		Game3d game = Make ("Game3d").AddComponent<Game3d> ();
		Select3d select = Make ("Select3d").AddComponent<Select3d> ();
		GyroChecker gyro = Make ("GyroChecker").AddComponent<GyroChecker> ();
		FillingWorker filling = Make ("FillingWorker").AddComponent<FillingWorker> ();
		TutorialHelpScript tutorial = Make ("TutorialHelpScript").AddComponent<TutorialHelpScript> ();
		GasTypes gas = Make ("GasTypes").AddComponent<GasTypes> ();
		WaypointRoute route = Make ("WaypointRoute").AddComponent<WaypointRoute> ();

		// Screens, far below the station so that their colliders touch nothing there.
		GameObject ui = Make ("UI Root", null, 0, -1000);
		// Each assignment both fills the Select3d field and keeps a local name for building the
		// children.
		GameObject selectC = select.selectContainer = Make ("SelectContainer", ui);
		GameObject gameC = select.gameContainer = Make ("GameContainer", ui);
		GameObject endC = select.endGameContainer = Make ("EndGameContainer", ui, active: false);
		GameObject controlC = select.controlContainer = Make ("ControlContainer", ui);
		// The seven select items all start inactive.
		select.selectItems = Enumerable.Range (0, 7).Select (i => Make ("SelectItem" + i, selectC, active: false)).ToArray ();
		Button ("BtnPrevItem", selectC, select, "SwitchLeft");
		Button ("BtnNextItem", selectC, select, "SwitchRight");
		Button ("BtnControls", selectC, select, "ShowSelectControls");
		Label ("GameOverLabel", endC, "Time is up!");
		gyro.gyroObject = Button ("BtnGyro", controlC, gyro, "SelectGyro");
		// Host's tap and hold refuse this button while its collider is disabled.
		Sphere (gyro.gyroObject, 1);
		gyro.gyroLabel = Label ("GyroLabel", controlC, "No gyroscope here").gameObject;
		gyro.gyroLabel.SetActive (false);
		Button ("BtnTouch", controlC, gyro, "SelectTouch");
		Button ("BtnPlay", controlC, select, "LoadGame");
		// GyroController is made disabled.
		gyro.gyroScript = Make ("Gyro").AddComponent<GyroController> ();
		gyro.gyroScript.enabled = false;
		gyro.joystick2 = Make ("Joystick2", gameC, active: false);
		select.JoyStick = Make ("JoyStick", gameC);
		// Each touch button drives one axis with a fixed value; TouchLeft sets Horizontal to -1.
		foreach (var (name, axis, value) in new[] { ("TouchForward", "Vertical", 1), ("TouchBack", "Vertical", -1), ("TouchLeft", "Horizontal", -1), ("TouchRight", "Horizontal", 1) }) {
			AxisTouchButtonNGUI b = Make (name, select.JoyStick).AddComponent<AxisTouchButtonNGUI> ();
			b.axisName = axis;
			b.axisValue = value;
		}

		// 300 seconds is 18000 frames at Host's 60 steps per second.
		game.startLeftTime = 300;
		game.scoreLabel = Label ("ScoreLabel", gameC);
		game.timerLabel = Label ("TimerLabel", gameC);
		Button ("BtnSelect", gameC, select, "ShowSelect");
		// The four action buttons start hidden.
		game.BtnOpenWindowTakeOrderUI = Button ("BtnTakeOrder", gameC, filling, "BtnOpenWindowTakeOrder", active: false);
		game.BtnHoseInUI = Button ("BtnHoseIn", gameC, filling, "BtnHoseIn", active: false);
		game.BtnHoseOutUI = Button ("BtnHoseOut", gameC, filling, "BtnHoseOut", active: false);
		game.BtnKassaBtnUI = Button ("BtnKassa", gameC, game, "BtnOpenKassa", active: false);
		GameObject window = game.windowTakeOrder = Make ("WindowTakeOrder", gameC);
		game.order_orderNumUI = Label ("OrderNumLabel", window);
		game.order_LitersUI = Label ("OrderLitersLabel", window);
		game.order_GasName = Label ("OrderGasLabel", window);
		game.order_CostUI = Label ("OrderCostLabel", window);
		Button ("BtnAcceptOrder", window, filling, "BtnTakeOrderCar");
		game.kassaUI = Make ("KassaWindow", gameC);
		GameObject grid = Make ("OrdersGrid", game.kassaUI);
		grid.AddComponent<UIGrid> ();
		grid.AddComponent<UICenterOnClick> ();
		game.ordersGrid = grid.transform;
		Button ("BtnCloseKassa", game.kassaUI, game, "BtnCloseKassa");
		Button ("BtnGiveAllGas", game.kassaUI, game, "GiveAllCarGas");
		// The order entry template lives under the inactive Prefabs root with its four labels.
		// Wire returns the entry itself, so orderInKassaPrefab is that object, and its click calls
		// BtnClick.
		GameObject entry = Make ("OrderInKassa", prefabs);
		OrderInKassa order = entry.AddComponent<OrderInKassa> ();
		order.order_orderNumUI = Label ("EntryNum", entry);
		order.order_LitersUI = Label ("EntryLiters", entry);
		order.order_GasName = Label ("EntryGas", entry);
		order.order_CostUI = Label ("EntryCost", entry);
		game.orderInKassaPrefab = Wire (entry, order, "BtnClick");
		// One blank sprite per StateHoseFuel name, in enum order, so each sprite is named after a
		// state.
		game.infoSprites = Enum.GetNames (typeof (StateHoseFuel)).Select (Blank).ToArray ();
		game.timeUpdateHosesInfo = 0.5f;
		// HoseInfo1 to HoseInfo4 call BtnGiveGas with a zero-based index, so HoseInfo1 passes "0".
		// That index matches hoseFuels_All, where Pump1 is first.
		game.hoseInfoSpritesUI = Enumerable.Range (1, 4).Select (i => Wire (Make ("HoseInfo" + i, gameC), game, "BtnGiveGas", (i - 1).ToString ()).AddComponent<UI2DSprite> ()).ToArray ();
		game.botInfoSprites = new[] { Blank ("BotHired"), Blank ("BotOff") };
		// BotInfo1 to BotInfo4 carry numBot 0 to 3.
		game.botInfoSpritesUI = Enumerable.Range (0, 4).Select (i => {
			GameObject info = Make ("BotInfo" + (i + 1), gameC);
			info.AddComponent<BotInfoUI> ().numBot = i;
			return info.AddComponent<UI2DSprite> ();
		}).ToArray ();

		tutorial.tutorialContainer = Make ("TutorialPanel", gameC, active: false);
		// The open tween moves the panel from y -200 to 0, and the close tween reverses it.
		tutorial.tween_Open = Tween<TweenPosition> (tutorial.tutorialContainer, new Vector3 (0, -200, 0), Vector3.zero);
		tutorial.tween_Close = Tween<TweenPosition> (tutorial.tutorialContainer, Vector3.zero, new Vector3 (0, -200, 0));
		tutorial.label = Label ("TutorialLabel", tutorial.tutorialContainer);
		tutorial.texts = new[] { "Wait at a pump for a car", "A car is here: take its order", "Order taken: put the hose in",
			"Hose in: pay at the till", "Fuel is pouring", "Tank full: take the hose out", "Hose out: the car drives off. Well done!" };

		game.hatMaterial = new Material { name = "Hat" };
		game.labelMaterial = new Material { name = "Label" };
		game.gasStationColorMaterial = new Material { name = "StationColor" };
		game.defaultColorHat = new Color (1, 0.5f, 0);
		game.defaultTextureLabel = new Texture2D (4, 4) { name = "DefaultLabel" };
		game.defaultGasStationColor = new Color (0.8f, 0.8f, 0.8f);
		// Both station name Text objects are printed by Screen with their text and colour.
		game.gasStationNameTexts = new[] { "StationName", "RoofName" }.Select (n => Make (n, gameC).AddComponent<Text> ()).ToArray ();

		gas.gasTypes = new[] { ("A-92", 1.45f), ("A-95", 1.55f), ("A-98", 1.7f), ("Diesel", 1.5f) }
			.Select (t => new GasTypes.GasType { gasName = t.Item1, costForLiter = t.Item2 }).ToList ();
		// Each entry lists indices into gasTypes: {0, 1, 3} is A-92, A-95 and Diesel, and {1, 2,
		// 3} is A-95, A-98 and Diesel.
		gas.numbersForScene = new[] { new[] { 0, 1, 3 }, new[] { 1, 2, 3 } }.Select (n => new GasTypes.NumbersForScene { numbers = n }).ToList ();

		// The station: cars on the left drive along +x, on the right along -x; the till between.
		GameObject player = game.player = Make ("Player", null, -5, 0);
		player.tag = "Player";
		Sphere (player, 0.5f, false);
		filling.FPS = player.AddComponent<FirstPersonController> ();
		TP tp = player.AddComponent<TP> ();
		tp.player = player;
		tp.respawn = Make ("Respawn", null, -5, 0);
		Sphere (Make ("TriggerTP", null, 0, 30), 1.5f).tag = "TriggerTP";
		GameObject kassa = Make ("Kassa", null, -8, 0);
		Sphere (kassa, 1.5f);
		kassa.AddComponent<Kassa> ();
		game.KassaSprite = kassa.AddComponent<SpriteRenderer> ();

		// Pumps 1 and 2 stand at z 4 and 14 with dir +1, and pumps 3 and 4 at z -4 and -14 with
		// dir -1. The Take and Skip below depend on this order.
		game.hoseFuels_All = new[] { Pump (1, 4, 6, 1), Pump (2, 14, 16, 1), Pump (3, -4, -6, -1), Pump (4, -14, -16, -1) };
		game.hoseFuels_Left = game.hoseFuels_All.Take (2).ToArray ();
		game.hoseFuels_Right = game.hoseFuels_All.Skip (2).ToArray ();
		// Left cars start at (-80, 0, 11) and right cars at (80, 0, -11), each route's first
		// waypoint. The choice triggers below sit on each route's second waypoint.
		route.routes = new[] {
			new WaypointRoute.Route { circuit = Circuit ("RouteLeft", -80, 11, -40, 11), direction = DirectionCar.Left },
			new WaypointRoute.Route { circuit = Circuit ("RouteRight", 80, -11, 40, -11), direction = DirectionCar.Right }
		};
		Sphere (Make ("ChoiceLeft", null, -40, 11), 1).gameObject.AddComponent<TriggerChoiceRoute> ();
		Sphere (Make ("ChoiceRight", null, 40, -11), 1).gameObject.AddComponent<TriggerChoiceRoute> ();
		route.itemPrefab = Car (prefabs);

		// Smoking points stand at x 10 and the bots at x 4, both at z -3, -1, 1 and 3.
		game.smokingPoints = Enumerable.Range (0, 4).Select (i => Make ("SmokingPoint" + (i + 1), null, 10, 2 * i - 3).transform).ToArray ();
		game.bots = Enumerable.Range (0, 4).Select (i => {
			GameObject b = Make ("Bot" + (i + 1), null, 4, 2 * i - 3);
			b.tag = "Bot";
			Sphere (b, 0.5f, false);
			b.AddComponent<NavMeshAgent> ();
			Bot_FillingWorker bot = b.AddComponent<Bot_FillingWorker> ();
			// Each bot gets four models, each with its own Animator.
			bot.models = Enumerable.Range (0, 4).Select (l => Make ("Model" + l, b)).ToArray ();
			foreach (GameObject model in bot.models)
				model.AddComponent<Animator> ();
			return bot;
		}).ToArray ();

		foreach (var (name, x, z) in new[] { ("Parking1", -20f, -30f), ("Parking2", 20f, 30f) }) {
			CarParking parking = Make (name, null, x, z).AddComponent<CarParking> ();
			// Slots are 4 apart along z: Parking1's A, B and C stand at z -30, -26 and -22.
			parking.cars = new[] { "A", "B", "C" }.Select ((n, i) => Make (name + n, parking.gameObject, 0, 4 * i)).ToArray ();
		}
	}
}
