/*
 * Clicking forwards this bot's numBot to Game3d.BtnBot.
 */
using UnityEngine;

public class BotInfoUI : MonoBehaviour
{
    public int numBot;

    void OnClick()
    {
        Game3d.Instance.BtnBot(numBot);
    }
}
