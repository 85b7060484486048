/*
 * Coordinates the player's refuelling actions: UI buttons call its methods, and these drive the
 * selected HoseFuel through order, hose-in and hose-out steps. It also keeps the cash-desk prompt
 * in step with whether any unattended hose is waiting to be paid. The static Instance is set in
 * Awake, so other scripts must reach it only after that.
 */
using UnityEngine;

public class FillingWorker : MonoBehaviour {
    public static FillingWorker Instance;

	public HoseFuel curHose;
	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;

	public bool isNeedGoInKassa;

	void Awake(){
		Instance = this;
	}
	void Start () {
		UpdateKassa ();
	}

	public void UpdateKassa(){
		// The cash-desk sprite is drawn fully opaque and the desk enabled when a visit is needed;
		// otherwise it is half transparent and disabled.
		if(isNeedGoInKassa){
			Game3d.Instance.KassaSprite.color = new Color (1, 1, 1, 1f);
			Kassa.Instance.isKassaEnable = true;
		}else{
			Game3d.Instance.KassaSprite.color = new Color (1, 1, 1, 0.5f);
			Kassa.Instance.isKassaEnable = false;
		}
	}

	public void SetCurHose(HoseFuel _hoseFuel){
		curHose = _hoseFuel;
		// A null hose means the player left every hose, so its action buttons are hidden.
		if (curHose == null) {
			Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive (false);
			Game3d.Instance.BtnHoseOutUI.SetActive (false);
		}
	}

	public void BtnOpenWindowTakeOrder(){
		Game3d.Instance.windowTakeOrder.SetActive (true);
		Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive (false);
		Select3d.Instance.JoyStick.SetActive (false);
		// The Btn methods dereference curHose, so a hose must be set before these buttons can be
		// used.
		curHose.GenerateOrder (true);
	}
	public void BtnTakeOrderCar(){
		Game3d.Instance.windowTakeOrder.SetActive (false);
		Select3d.Instance.JoyStick.SetActive (true);
		curHose.OrderAccepted ();
	}

	public void BtnHoseIn(){
		// Inserting the hose marks the cash desk as needed before the hose changes state.
		isNeedGoInKassa = true;
		UpdateKassa ();
		curHose.HoseIn ();
	}
	public void BtnHoseOut(){
		curHose.HoseOut ();
	}

	public void Check_isNeedGoInKassa(){
		// A visit is needed if any hose without a bot is waiting to start pouring; the first such
		// hose ends the search.
		foreach (HoseFuel h in Game3d.Instance.hoseFuels_All) {
			if (h.bot == null)
				if (h.state == StateHoseFuel.WaitStartPourGas) {
					isNeedGoInKassa = true;
					UpdateKassa ();
					return;
				}
		}
		isNeedGoInKassa = false;
		UpdateKassa ();
	}

	void SetSpeed (float _speed){
		FPS.m_WalkSpeed = _speed;
		FPS.m_RunSpeed = _speed;
	}
	public void SetLevel(int _level){
		// Walk and run speed are set to the same value: level 0 gives 4, level 3 gives 7.
		SetSpeed (4 + 1f * _level);
	}
}
