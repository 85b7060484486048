/*
 * Worker bot that serves one assigned hose. SetLevel sets its walk speed, pause length and visible
 * model. Each Update plays the walk animation and counts down a timer; when the timer runs out,
 * UpdateAction picks a destination from the hose state. The Bot_ methods call the hose's steps and
 * then pause the bot for standingTime. BotSetEnable and BotSetDisable claim or release the hose
 * and ask FillingWorker to re-check the cash desk. Update relies on NMA and anim, which are
 * assigned only in SetLevel, so SetLevel must run before the first Update.
 */
using UnityEngine;
using UnityEngine.AI;

public class Bot_FillingWorker : MonoBehaviour
{
    public bool isBotActive; // Данный бот активен?

    public HoseFuel curHose;

    private Animator anim;
    private NavMeshAgent NMA;

    [HideInInspector]
    public HoseFuel hoseFuelForThisBot;

    private Vector3 targetPosition;

    [HideInInspector]
    public Transform smokingPoint;

    [Header("Properties")]
    public int botLevel;
    public float speedWalk;
    public float standingTime;
    public GameObject[] models;
    public float moneyMultiplier;

    private float timer;
    public float timeUpdate = 1f;

    public void SetLevel(int _level)
    {
        if(NMA == null)
        {
            NMA = GetComponent<NavMeshAgent>();
        }

        botLevel = _level;
        // Speed and pause scale linearly with level. At level 2, speed is 1.4 + 0.9 = 2.3 and
        // standingTime is 4 - 1.8 = 2.2 seconds. From level 5 up, standingTime is zero or
        // negative, so the bot acts again on the next frame.
        speedWalk = 1.4f + 0.45f * botLevel;
        NMA.speed = speedWalk;

        standingTime = 4f - 0.9f * botLevel;

        moneyMultiplier = 1f;

        foreach (var item in models)
        {
            item.SetActive(false);
        }
        // _level must be a valid index into models, or this line throws.
        models[_level].SetActive(true);

        // Passing false searches only active children, so this finds the Animator of the model
        // just switched on.
        anim = transform.GetComponentInChildren<Animator>(false);
    }

    // JustStanding:
    private void JustStanding()
    {
        // Delays the next UpdateAction by standingTime. Stopping the agent holds the bot in place
        // until UpdateAction restarts it.
        timer = standingTime;
        NMA.isStopped = true;
    }

    void Update()
    {
        // The bot counts as walking while its squared distance to the path end is at least 0.1,
        // which is about 0.32 units.
        if (!NMA.isStopped)
            anim.SetBool("IsWalk", (NMA.pathEndPosition - transform.position).sqrMagnitude >= 0.1f ? true : false);
        else
            anim.SetBool("IsWalk", false);

        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            // Outside a pause, the destination is chosen again every timeUpdate seconds (1 by
            // default).
            timer = timeUpdate;
            UpdateAction();
        }
    }

    public void UpdateAction()
    {
        // Если бот выключен - навести его в курилку
        if(!isBotActive)
        {
            // An inactive bot ignores its hose and walks to the smoking point.
            NMA.SetDestination(smokingPoint.position);
            NMA.isStopped = false;
            return;
        }

        // A state not matched here leaves targetPosition at its previous value.
        switch (hoseFuelForThisBot.state)
        {
            case StateHoseFuel.WaitCar:
                targetPosition = smokingPoint.position;
                break;
            case StateHoseFuel.WaitTakingOrder:
                targetPosition = hoseFuelForThisBot.transform.position;
                break;
            case StateHoseFuel.WaitHoseIn:
                targetPosition = hoseFuelForThisBot.transform.position;
                break;
            case StateHoseFuel.WaitStartPourGas:
                // While fuel is waiting to be started, the bot goes to the cash desk instead of
                // the hose.
                targetPosition = Kassa.Instance.transform.position;
                break;
            case StateHoseFuel.Filling:
                targetPosition = hoseFuelForThisBot.transform.position;
                break;
            case StateHoseFuel.WaitHoseOut:
                targetPosition = hoseFuelForThisBot.transform.position;
                break;
        }

        NMA.SetDestination(targetPosition);
        NMA.isStopped = false;
    }

    public void SetCurHose(HoseFuel _hoseFuel)
    {
        curHose = _hoseFuel;
    }

    // При касании машины кнопка прибавляется к заправществу, здесь же обработка:
    public void BtnTakeOrderCar_Bot()
    {
        // Creates the order and accepts it in the same call, then pauses the bot.
        hoseFuelForThisBot.GenerateOrder(false);
        hoseFuelForThisBot.OrderAccepted();
        JustStanding();
    }

    public void BtnHoseIn_Bot()
    {
        hoseFuelForThisBot.HoseIn();
        JustStanding();
    }

    public void BtnHoseOut_Bot()
    {
        hoseFuelForThisBot.HoseOut();
        JustStanding();
    }

    public void BtnGiveGas_Bot()
    {
        hoseFuelForThisBot.StartPoutGas();
        JustStanding();
    }

    // Bot включается/выключается в UI, здесь обработка
    [ContextMenu("BotSetEnable")]
    public void BotSetEnable()
    {
        isBotActive = true;
        hoseFuelForThisBot.bot = this; // Чтобы другие боты не пытались занять эту заправку
        // Runs after the ownership change so that the re-check sees the new value of bot.
        FillingWorker.Instance.Check_isNeedGoInKassa();
    }

    [ContextMenu("BotSetDisable")]
    public void BotSetDisable()
    {
        isBotActive = false;
        hoseFuelForThisBot.bot = null; // На эту заправку могут встать другие боты
        FillingWorker.Instance.Check_isNeedGoInKassa();
    }
}
