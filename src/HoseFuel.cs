/*
 * Runs one fuel pump as a state machine that takes a car through ordering, hose insertion, filling
 * and release. A car arrives through CarDrove, and GenerateOrder picks a column, a random volume
 * and a price. OrderAccepted, HoseIn, StartPoutGas and HoseOut each move the state one step, and
 * Update raises curFuel toward maxFuel while Filling. The player triggers steps through UI buttons
 * that OnTriggerStay shows; if a bot is assigned, the player's buttons stay off and the bot is
 * prompted there instead. Each step also advances the tutorial while it is active, and HoseOut
 * dequeues the car and sends it back to driving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;

/// <summary>
/// The steps in the order a pump passes through them; HoseOut returns the pump to WaitCar.
/// </summary>
public enum StateHoseFuel
{
    WaitCar,
    WaitTakingOrder,
    WaitHoseIn,
    WaitStartPourGas,
    Filling,
    WaitHoseOut
}

public class HoseFuel : MonoBehaviour
{
    /// <summary>
    /// Set by Start, by Update (Filling to WaitHoseOut) and by the step methods, and read by Update
    /// and OnTriggerStay to pick prompts and bot actions.
    /// </summary>
    public StateHoseFuel state;
    private GasTypes GasTypesInstance;

    /// <summary>
    /// curFuel starts at 0 in HoseIn and rises toward maxFuel, which GenerateOrder sets; their
    /// ratio drives the fill bar.
    /// </summary>
    private float curFuel, maxFuel;

    /// <summary>
    /// The car being served, or null while waiting; while it is null, Update hides every prompt and
    /// OnTriggerStay offers no hose buttons.
    /// </summary>
    public CarFuelController CFC;

    /// <summary>
    /// Cars waiting for this pump, in arrival order; HoseOut takes the head and only logs an error
    /// if it is not CFC.
    /// </summary>
    [SerializeField]
    public Queue<CarFuelController> carsInQueue = new Queue<CarFuelController>();

    #region Informatization
    [Header("Informatization")]
    public GameObject WaitingTakeOrder_Obj;
    public GameObject WaitingHoseIn_Obj;
    public GameObject WaitingHoseOut_Obj;
    public GameObject Filling_Obj;
    public Image filligImage;
    public WaypointCircuit circuit;
    /// <summary>
    /// One animated hose per column; Init must run before HoseIn or HoseOut because it finds the
    /// end bone and caches the bone's rest pose and tweens.
    /// </summary>
    [Serializable]
    public class Hose
    {
        public Transform hoseEndTr;
        TweenPosition tweenPos;
        TweenRotation tweenRot;
        private Vector3 startPos;
        private Quaternion startRot;

        public void Init()
        {
            // Replaces the assigned transform with its HoseBoneEnd child, so hoseEndTr refers to
            // the end bone from here on.
            hoseEndTr = hoseEndTr.Find("HoseBoneEnd");
            // The rest pose is kept in local space; HoseOut tweens back to it.
            startPos = hoseEndTr.transform.localPosition;
            startRot = hoseEndTr.transform.localRotation;

            tweenPos = hoseEndTr.GetComponent<TweenPosition>();
            tweenRot = hoseEndTr.GetComponent<TweenRotation>();
        }

        public void HoseIn(Transform _tr)
        {
            tweenPos.from = startPos;
            // The target is converted into the bone parent's local space so it matches the local
            // startPos used as the tween's start.
            tweenPos.to = hoseEndTr.parent.InverseTransformPoint(_tr.position);
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();

            // SetParent keeps the world pose, so after reparenting, the point's localRotation is
            // in the same space as startRot for the rotation tween.
            _tr.SetParent(hoseEndTr.parent);

            tweenRot.from = startRot.eulerAngles;
            tweenRot.to = _tr.localRotation.eulerAngles;
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();

            // The car's hose point is destroyed one second later, so each point can be used by
            // HoseIn only once.
            Destroy(_tr.gameObject, 1);
        }

        public void HoseOut()
        {
            // Starts from the bone's current local pose, wherever the insert tween left it, and
            // returns to the cached rest pose.
            tweenPos.from = hoseEndTr.transform.localPosition;
            tweenPos.to = startPos;
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();

            tweenRot.from = hoseEndTr.transform.localRotation.eulerAngles;
            tweenRot.to = startRot.eulerAngles;
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
        }
    }
    /// <summary>
    /// Indexed by currentColumn, which GenerateOrder picks from 0 to 2, so three entries are
    /// needed.
    /// </summary>
    public Hose[] hoses;
    #endregion

    [Header("Bot")]
    public Bot_FillingWorker bot;

    #region Order

    [Header("Order")]
    public int currentColumn;
    /// <summary>
    /// The latest generated order; StartPoutGas reads its cost to pay for bot service.
    /// </summary>
    public Order currentOrder;

    #endregion

    #region Methods
    public void AddCarInQueue(CarFuelController _cfc)
    {
        carsInQueue.Enqueue(_cfc);
    }
    #endregion

    #region Unity
    void Start()
    {
        // Every hose is initialised here so that later HoseIn and HoseOut calls have their tweens.
        state = StateHoseFuel.WaitCar;
        GasTypesInstance = GasTypes.Instance;

        foreach (Hose _hose in hoses)
        {
            _hose.Init();
        }
    }

    /// <summary>
    /// Litres added per second while Filling; at 20, a 35-litre order fills in 1.75 seconds.
    /// </summary>
    public float speedFueling = 20;
    void Update()
    {
        if (CFC != null)
        {
            // Each prompt object is visible only in its matching state.
            WaitingTakeOrder_Obj.SetActive(state == StateHoseFuel.WaitTakingOrder);
            WaitingHoseIn_Obj.SetActive(state == StateHoseFuel.WaitHoseIn);
            WaitingHoseOut_Obj.SetActive(state == StateHoseFuel.WaitHoseOut);

            if (state == StateHoseFuel.Filling)
            {

                // Adding by frame time keeps the fill speed independent of the frame rate.
                curFuel += speedFueling * Time.deltaTime;
                // The first frame that reaches the target switches to WaitHoseOut, which stops
                // further filling, so curFuel can pass maxFuel by at most one frame's amount.
                if (curFuel >= maxFuel)
                {
                    if (TutorialHelpScript.Instance.isTutorialActive)
                    {
                        TutorialHelpScript.Instance.NextFrame();
                    }
                    state = StateHoseFuel.WaitHoseOut;

                    sound_Filling.Stop();
                    StartCoroutine(AudioSourePlay_Cor(sound_FillingEnd, .3f));
                }
                // For example, curFuel 10 out of maxFuel 40 shows a quarter-full bar.
                filligImage.fillAmount = curFuel / maxFuel;

                Filling_Obj.SetActive(true);
            }
            else
            {
                Filling_Obj.SetActive(false);
            }

        }
        else
        {
            // With no car, every prompt is hidden whatever the state.
            WaitingTakeOrder_Obj.SetActive(false);
            WaitingHoseIn_Obj.SetActive(false);
            WaitingHoseOut_Obj.SetActive(false);
            Filling_Obj.SetActive(false);
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // A pump with its own bot is not run by the player; the early return also skips
            // registering with FillingWorker.
            if (bot != null)
            {
                // Выключить кнопки
                Game3d.Instance.BtnHoseInUI.SetActive(false);
                Game3d.Instance.BtnHoseOutUI.SetActive(false);
                return;
            }

            // Re-registers this pump with FillingWorker on each physics step the player stays
            // inside, so the hose buttons act on it.
            FillingWorker.Instance.SetCurHose(this);

            if (CFC != null && state == StateHoseFuel.WaitHoseIn)
            {
                Game3d.Instance.BtnHoseInUI.SetActive(true);
            }
            else
            {
                Game3d.Instance.BtnHoseInUI.SetActive(false);
            }

            if (CFC != null && state == StateHoseFuel.WaitHoseOut)
            {
                Game3d.Instance.BtnHoseOutUI.SetActive(true);
            }
            else
            {
                Game3d.Instance.BtnHoseOutUI.SetActive(false);
            }
        }

        // Only the bot assigned to this pump reacts; other bots passing through are ignored.
        if (col.CompareTag("Bot") && col.GetComponent<Bot_FillingWorker>() == bot)
        {
            bot.SetCurHose(this);

            if (CFC != null)
            {
                // The bot is prompted on every physics step it stays inside; states that need no
                // action at the pump fall through, and WaitStartPourGas is handled at the Kassa.
                switch (state)
                {
                    case StateHoseFuel.WaitCar:
                        break;
                    case StateHoseFuel.WaitTakingOrder:
                        bot.BtnTakeOrderCar_Bot();
                        break;
                    case StateHoseFuel.WaitHoseIn:
                        bot.BtnHoseIn_Bot();
                        break;
                    case StateHoseFuel.WaitStartPourGas:
                        break;
                    case StateHoseFuel.Filling:
                        break;
                    case StateHoseFuel.WaitHoseOut:
                        bot.BtnHoseOut_Bot();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // With a bot assigned, OnTriggerStay never registered this pump for the player, so
            // there is nothing to clear.
            if (bot != null)
            {
                return;
            }

            FillingWorker.Instance.SetCurHose(null);
            Game3d.Instance.BtnHoseInUI.SetActive(false);
            Game3d.Instance.BtnHoseOutUI.SetActive(false);
        }

        if (col.CompareTag("Bot") && col.GetComponent<Bot_FillingWorker>() == bot)
            {
            bot.SetCurHose(null);
        }
    }
    #endregion

    /// <summary>
    /// Makes the arriving car the current CFC and waits for its order to be taken.
    /// </summary>
    public void CarDrove(CarFuelController _cfc)
    {
        if (TutorialHelpScript.Instance.isTutorialActive)
        {
            TutorialHelpScript.Instance.NextFrame();
        }
        state = StateHoseFuel.WaitTakingOrder;
        CFC = _cfc;
    }

    public void GenerateOrder(bool _isPlayer)
    {
        // Integer Random.Range excludes its upper bound, so the column is 0, 1 or 2.
        currentColumn = UnityEngine.Random.Range(0, 3);     // Выбрать случайную колонку на этой АЗС
        // Maps the column to a gas-type index through the current location's number table.
        int _numColumn = GasTypesInstance.numbersForScene[Game3d.Instance.locationNum].numbers[currentColumn];
        // Float Random.Range includes both ends, so volumes lie between 20 and 50 litres.
        maxFuel = UnityEngine.Random.Range(20.0f, 50.0f);
        // Rounds to two decimals: 37.4567 becomes 3745.67, rounds to 3746, then gives 37.46.
        maxFuel = Mathf.Round(maxFuel * 100) / 100;
        float _cost = GasTypesInstance.gasTypes[_numColumn].GenerateCost(maxFuel);
        _cost = Mathf.Round(_cost * 100) / 100;     // Округление до сотых

        Game3d.Instance.randomNumberOrder++;        // Увеличить счетчик порядкового номера
        string _orderNum = "# " + Game3d.Instance.randomNumberOrder.ToString();        // Сформировать номер заказа

        currentOrder = new Order();
        currentOrder.orderNum = _orderNum;
        currentOrder.liters = maxFuel;
        currentOrder.gasName = GasTypesInstance.gasTypes[_numColumn].gasName;
        currentOrder.cost = _cost;

        // Only player orders are written to the kassa window; a bot's order stays only in
        // currentOrder.
        if (_isPlayer)
            Game3d.Instance.WrieInOrder(currentOrder);
    }

    /// <summary>
    /// Sets WaitHoseIn without checking the current state.
    /// </summary>
    public void OrderAccepted()         // Положить шланг
    {
        if (TutorialHelpScript.Instance.isTutorialActive)
        {
            TutorialHelpScript.Instance.NextFrame();
        }
        state = StateHoseFuel.WaitHoseIn;
    }

    /// <summary>
    /// Needs CFC set and a non-empty queue, because Dequeue on an empty queue throws.
    /// </summary>
    public void HoseOut()
    {
        if (TutorialHelpScript.Instance.isTutorialActive)
        {
            TutorialHelpScript.Instance.NextFrame();
        }
        hoses[currentColumn].HoseOut();
        if (CFC.isHaveCap)
        {
            CFC.CloseCap();
        }

        // A head that differs from CFC is only logged; CFC is still the car that gets released.
        CarFuelController _cfc = carsInQueue.Dequeue();
        if(_cfc != CFC)
        {
            Debug.LogError("Error");
        }
        CFC.isFullFuel = true;
        // The CarAIControl sits on the car's parent object, and re-enabling driving sends the car
        // away.
        CFC.transform.parent.GetComponent<CarAIControl>().SetDriving(true);

        WaypointRoute.Instance.RemoveItem(CFC.transform.parent.gameObject);
        // Clearing CFC makes Update hide the prompts and frees the pump for the next CarDrove.
        CFC = null;
        state = StateHoseFuel.WaitCar;

        StartCoroutine(AudioSourePlay_Cor(sound_hoseOut, .3f));
    }

    public void HoseIn()
    {
        if (TutorialHelpScript.Instance.isTutorialActive)
        {
            TutorialHelpScript.Instance.NextFrame();
        }
        // Uses the column chosen in GenerateOrder, so GenerateOrder must have run for this car.
        hoses[currentColumn].HoseIn(CFC.pointForHose);
        if (CFC.isHaveCap)
        {
            CFC.OpenCap();
        }
        // Filling restarts from zero for each car.
        curFuel = 0;
        state = StateHoseFuel.WaitStartPourGas;

        StartCoroutine(AudioSourePlay_Cor(sound_hoseIn, .3f));
    }

    public void StartPoutGas()
    {
        // Acts only in WaitStartPourGas, so repeated calls do nothing.
        if(state == StateHoseFuel.WaitStartPourGas)
        {
            if (TutorialHelpScript.Instance.isTutorialActive)
            {
                TutorialHelpScript.Instance.NextFrame();
            }
            state = StateHoseFuel.Filling;
            StartCoroutine(AudioSourePlay_Cor(sound_Filling, .0f));

            // Pays cost times the bot's multiplier when filling starts; a cost of 45.6 with a
            // multiplier of 1.5 adds (int)68.4, which is 68.
            if (bot != null)
            {
                // начислить деньги
                Game3d.Instance.AddScore((int)(currentOrder.cost * bot.moneyMultiplier));
            }
        }
    }

    #region Sounds
    [Header("Sounds")]
    public AudioSource sound_hoseIn;
    public AudioSource sound_hoseOut;
    public AudioSource sound_Filling;
    public AudioSource sound_FillingEnd;

    /// <summary>
    /// Plays the source after a delay; the callers here use 0.3 s or 0 s.
    /// </summary>
    IEnumerator AudioSourePlay_Cor(AudioSource _as, float _time)
    {
        yield return new WaitForSeconds(_time);
        _as.Play();
    }
    #endregion
}
