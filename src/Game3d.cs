/*
 * Runs one gas-station session: it applies branding, starts the countdown when Open is called, and
 * ends the game when time reaches zero. Time.timeScale stays 0 from Awake until Open, so nothing
 * moves before the session starts. It also owns the hose arrays and the order and cash-desk UI
 * that FillingWorker, HoseFuel and bots use. Hose status icons are refreshed on a timer rather
 * than every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game3d : MonoBehaviour {

	public static Game3d Instance;

	[Header("[Main Settings]")]
	public bool isStarted;
	public GameObject player;
	public int locationNum;

	[Header("[TimeLeft Settings]")]
	public UILabel timerLabel;
	public float startLeftTime;
	private float timeInSeconds;
	private int seconds;
	private int minutes;

	[Header("[Reward]")]
	public int currentScore;
	public UILabel scoreLabel;

	[Header("[FillingWorker]")]
	public GameObject BtnOpenWindowTakeOrderUI;
	public GameObject BtnHoseInUI;
	public GameObject BtnHoseOutUI;
	public GameObject BtnKassaBtnUI;
	public SpriteRenderer KassaSprite;
	public HoseFuel[] hoseFuels_Left;
	public HoseFuel[] hoseFuels_Right;
	public HoseFuel[] hoseFuels_All;

	[Header ("WindowTakeOrder")]
	public GameObject windowTakeOrder;
	public UILabel order_orderNumUI;
	public UILabel order_LitersUI;
	public UILabel order_GasName;
	public UILabel order_CostUI;

	[Header ("Bots")]
	public Bot_FillingWorker[] bots;
	public Transform[] smokingPoints;

	[Header ("Kassa")]
	public GameObject kassaUI;
	public GameObject orderInKassaPrefab;
	public Transform ordersGrid;
	public int randomNumberOrder;

	[Header ("HoseInfo")]
	public UI2DSprite[] hoseInfoSpritesUI;
	public Sprite[] infoSprites;
	public float timeUpdateHosesInfo;
	/// <summary>
	/// Starts at 0, so the first started frame refreshes the hose icons at once.
	/// </summary>
	float curTimerUpdateHoseInfo;

	public UI2DSprite[] botInfoSpritesUI;
	public Sprite[] botInfoSprites;

	[Header ("Branding")]
	public Material hatMaterial;
	public Color defaultColorHat;
	public Material labelMaterial;
	public Texture defaultTextureLabel;
	public Text[] gasStationNameTexts;
	public Material gasStationColorMaterial;
	public Color defaultGasStationColor;
	public Texture tex_Test;

	public void SetColorHats(Color _brandColor){
		hatMaterial.color = _brandColor;
	}
	public void SetLabelTexture(Texture _labelTexture){
		labelMaterial.mainTexture = _labelTexture;
	}
	public void SetGasStationName(string _name, Color _colorName){
		foreach (Text txt in gasStationNameTexts) {
			txt.text = _name;
			txt.color = _colorName;
		}
	}
	public void SetGasStationColor(Color _colorStation){
		gasStationColorMaterial.color = _colorStation;
	}

	void Awake () {
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The scene stays paused until Open sets the scale back to 1.
		Time.timeScale = 0;
	}

	void Start(){
		windowTakeOrder.SetActive (false);
		kassaUI.SetActive (false);
		timeInSeconds = startLeftTime;
		scoreLabel.text = "0";
		// The order number base is an int from 1917 to 9499, since the upper bound is exclusive.
		randomNumberOrder = Random.Range (1917, 9500);

		MakeBrand MB = MakeBrand.Instance;
		// Branded sessions use the chosen colour and icon for hats, label, station colour and
		// name; otherwise defaults and the name "Gas Station" are used.
		if (MB.isBranded) {
			SetColorHats (MB.selectedBrandColor);
			SetLabelTexture (MB.selectedBrandIcon.texture);
			SetGasStationName (MB.nameOfBrand, Color.white);
			SetGasStationColor (MB.selectedBrandColor);
		} else {
			SetColorHats (defaultColorHat);
			SetLabelTexture (defaultTextureLabel);
			SetGasStationName ("Gas Station", Color.white);
			SetGasStationColor (defaultGasStationColor);
		}
	}

	void Update () {
		if (!isStarted)
			return;
		timeInSeconds -= Time.deltaTime;
		UpdateTime ();
		if (timeInSeconds <= 0)
			GameOver ();
		curTimerUpdateHoseInfo -= Time.deltaTime;
		// The icon refresh runs at most once per timeUpdateHosesInfo seconds of game time.
		if (curTimerUpdateHoseInfo <= 0) {
			UpdateHosesInfo ();
			curTimerUpdateHoseInfo = timeUpdateHosesInfo;
		}
	}

	public void DestroyMap(){
	}
		
	public void Open(){
		// Main Settings
		locationNum = PlayerPrefs.GetInt("LocationNum", 0);

		// Filling
		int lvl = 0;
		FillingWorker.Instance.SetLevel (lvl);

		GasStation curGS = NetworkOfGasStation.Instance.currentGasStation;
		// Workplaces, bots, hoses, smoking points and bot info sprites are indexed in parallel, so
		// each array must hold at least bots.Length entries.
		for (int i = 0; i < bots.Length; i++) {
			if (curGS.workplaces [i].slotType != TypeOfWorkPlace.Busy) {
				bots[i].gameObject.SetActive (false);

				botInfoSpritesUI[i].gameObject.SetActive (false);
			} else {
				// Workplace levels are stored from 1, while bot levels start at 0, so level 1
				// becomes 0.
				int lvlBot = curGS.workplaces [i].level - 1;
				bots [i].hoseFuelForThisBot = hoseFuels_All [i];
				bots [i].smokingPoint = smokingPoints [i];
				bots [i].SetLevel (lvlBot);
				bots [i].BotSetEnable ();
			}
		}

		GyroChecker.Instance.SetGyroChecker ();
		Time.timeScale = 1;
		isStarted = true;
	}
	
	public void GameOver(){
		Select3d.Instance.ShowGameOver();
		isStarted = false;
		Time.timeScale = 0;
	}

	void UpdateTime(){
		// For 125.7 seconds left this gives seconds 5 and minutes 2, shown as "02:05".
		seconds = (int)(timeInSeconds % 60);
		minutes = (int)(timeInSeconds / 60);
		timerLabel.text = string.Format("{0:00}:{1:00}", minutes,  seconds);
	}

	/// <summary>
	/// A score gain also adds the same amount as currency and is passed to BestScore when one
	/// exists.
	/// </summary>
	public void AddScore(int value){
		currentScore += value;
		scoreLabel.text = currentScore + string.Empty;
		AddReward (value);

		if (BestScore.Instance) {
			BestScore.Instance.SaveRecords (value);
		}
	}
	public void AddReward(int value){
		RewardedVideoController.Instance.AddCurrency (value, -1);
	}

	/// <summary>
	/// Returns the hose on that side with the shortest car queue; because the comparison is strict,
	/// ties go to the lower index. For queue counts 2, 1, 1 the hose at index 1 is chosen.
	/// </summary>
	public HoseFuel GetHoseFuel (DirectionCar dir){
		int minNum = 99;
		int num = 0;
		switch (dir) {
		case DirectionCar.Left:
			for (int i = 0; i < hoseFuels_Left.Length; i++) {
				if (hoseFuels_Left [i].carsInQueue.Count < minNum) {
					minNum = hoseFuels_Left [i].carsInQueue.Count;
					num = i;
				}
			}
			return hoseFuels_Left [num];
		case DirectionCar.Right:
			for (int i = 0; i < hoseFuels_Right.Length; i++) {
				if (hoseFuels_Right [i].carsInQueue.Count < minNum) {
					minNum = hoseFuels_Right [i].carsInQueue.Count;
					num = i;
				}
			}
			return hoseFuels_Right [num];
		default:
			return null;
		}
	}

	public void BtnGiveGas(int numHoseFuel){
		HoseFuel hF = hoseFuels_All[numHoseFuel];
		// Only a hose served by a bot can be started from this button; an unattended one just logs
		// an error.
		if (hF.bot != null) {
			hF.StartPoutGas ();
		} else
			Debug.LogError ("WTF?");
	}
	public void GiveAllCarGas(){
		// Starts pouring at every hose with no bot, whatever its state.
		foreach (HoseFuel hf in hoseFuels_All) {
			if (hf.bot == null)
				hf.StartPoutGas ();
		}
	}

	public void WrieInOrder(Order _order){
		order_orderNumUI.text = _order.orderNum;
		order_LitersUI.text = _order.liters + string.Empty;
		order_GasName.text = _order.gasName;
		order_CostUI.text = _order.cost + string.Empty;
	}
	public void BtnOpenKassa(){
		kassaUI.SetActive (true);
		UpdateKassa ();
		Instance.BtnKassaBtnUI.SetActive (false);
		Select3d.Instance.JoyStick.SetActive (false);
	}
	/// <summary>
	/// After closing, the cash-desk button shows again only if an unattended hose still waits to
	/// start pouring.
	/// </summary>
	public void BtnCloseKassa(){
		kassaUI.SetActive (false);
		FillingWorker.Instance.Check_isNeedGoInKassa ();
		Instance.BtnKassaBtnUI.SetActive (FillingWorker.Instance.isNeedGoInKassa);
		Select3d.Instance.JoyStick.SetActive (true);
	}
	public void UpdateKassa(){
		// The list is rebuilt from scratch, holding one row per unattended hose that is waiting to
		// start pouring; re-enabling UIGrid makes it lay the rows out again.
		NGUITools.DestroyChildren (ordersGrid);
		foreach (HoseFuel h in hoseFuels_All) {
			if (h.bot == null)
				if (h.state == StateHoseFuel.WaitStartPourGas) {
					GameObject g = Instantiate (orderInKassaPrefab, ordersGrid);
					g.GetComponent<OrderInKassa> ().WrieInOrder (h.currentOrder, h);
				}
		}
		ordersGrid.GetComponent<UIGrid> ().enabled = true;
	}
	public void CheckIsLastOrderInKassa(){
		// Closes the cash desk once only one order row remains under the grid.
		if (ordersGrid.childCount == 1) {
			BtnCloseKassa ();
		}
	}

	public void UpdateHosesInfo(){
		for (int i = 0; i < hoseFuels_All.Length; i++) {
			// Each hose state maps to a fixed icon index from 0 to 5, so infoSprites needs six
			// entries; any other state leaves the icon unchanged.
			switch (hoseFuels_All [i].state) {
			case StateHoseFuel.WaitCar:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [0];
				break;
			case StateHoseFuel.WaitTakingOrder:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [1];
				break;
			case StateHoseFuel.WaitHoseIn:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [2];
				break;
			case StateHoseFuel.WaitStartPourGas:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [3];
				break;
			case StateHoseFuel.Filling:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [4];
				break;
			case StateHoseFuel.WaitHoseOut:
				hoseInfoSpritesUI [i].sprite2D = infoSprites [5];
				break;
			}
		}
	}

	public void BtnBot(int _numBot){
		if (bots [_numBot].isBotActive) {
			bots [_numBot].BotSetDisable ();
		} else {
			bots [_numBot].BotSetEnable ();
		}
		// After toggling, icon 0 marks an active bot and icon 1 an inactive one.
		botInfoSpritesUI [_numBot].sprite2D = botInfoSprites [bots[_numBot].isBotActive? 0 : 1];
	}
}
