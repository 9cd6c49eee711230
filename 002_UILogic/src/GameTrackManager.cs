/*
 * Builds analytics messages and passes each one straight to NotifyManager.Notify. Game_Init stores
 * the AppID in mMessage's base data. Every event method then calls NewMessage, which starts a
 * fresh message with the action name, mMessage's ChannelID and that AppID, and then adds the
 * event's own fields as dynamic data, each with an explicit JSON type. Game_Init has to run before
 * any event for AppID to carry a value.
 */
using System.Collections.Generic;

/// <summary>
/// Game event tracking: each call becomes a GameTrackMessageBase (base fields shared by every
/// event, dynamic fields of the event itself) and waits in the outgoing queue.
/// </summary>
public class GameTrackManager : MonoSingleton<GameTrackManager>
{
    /// <summary>
    /// Holds only the shared base fields; it is never sent itself, and NewMessage only copies from
    /// it.
    /// </summary>
    private GameTrackMessageBase mMessage = new GameTrackMessageBase();

    public void Game_Init(string appID)
    {
        // Replacing the message drops base data pushed by an earlier Game_Init, so calling it
        // twice keeps only the latest AppID.
        mMessage = new GameTrackMessageBase();
        mMessage.PushDataBase("AppID", appID, GameTrackJson.JsonType.String);
    }

    /// <summary>
    /// A named event; key and data are optional extra fields.
    /// </summary>
    public void Game_Event(string roleID, string eventName, string key, object data = null)
    {
        GameTrackMessageBase msg = NewMessage("Event");
        msg.PushDataDynamic("RoleID", roleID, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("EventName", eventName, GameTrackJson.JsonType.String);
        // With a null key no extra field is added and data is ignored; otherwise data is added
        // under that key, typed as Object.
        if (key != null)
        {
            msg.PushDataDynamic(key, data, GameTrackJson.JsonType.Object);
        }
        Singleton<NotifyManager>.Inst.Notify(msg);
    }

    /// <summary>
    /// status 0 quest taken, 1 finished, 2 given up (GameTrackEnum.QuestStatus).
    /// </summary>
    public void Game_Quest(string questID, string questName, int status, EMission kind)
    {
        GameTrackMessageBase msg = NewMessage("Quest");
        msg.PushDataDynamic("QuestID", questID, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("QuestName", questName, GameTrackJson.JsonType.String);
        // Casting and then calling ToString gives the QuestStatus member name; a status with no
        // member, such as 7, is written as the text "7".
        msg.PushDataDynamic("QuestStatus", ((GameTrackEnum.QuestStatus)status).ToString(), GameTrackJson.JsonType.String);
        msg.PushDataDynamic("QuestType", kind.ToString(), GameTrackJson.JsonType.String);
        Singleton<NotifyManager>.Inst.Notify(msg);
    }

    public void Game_Economy(string itemID, string itemName, int num, string currencyKind, int currencyNumber)
    {
        GameTrackMessageBase msg = NewMessage("Economy");
        msg.PushDataDynamic("ItemID", itemID, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("ItemName", itemName, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("ItemAmount", num, GameTrackJson.JsonType.Int);
        msg.PushDataDynamic("CurrencyType", currencyKind, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("CurrencyAmount", currencyNumber, GameTrackJson.JsonType.Int);
        Singleton<NotifyManager>.Inst.Notify(msg);
    }

    /// <summary>
    /// Purchases reported by the cash flow channels.
    /// </summary>
    public void CashFlowTrackCallBack(sCashFlowTrackInfo info)
    {
        // Every field here, the amounts included, is pushed with JsonType.String, while
        // Game_Economy pushes its amounts as Int.
        GameTrackMessageBase msg = NewMessage("Purchase");
        msg.PushDataDynamic("ProductID", info.ProductID, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("PaymentType", info.PaymentType, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("CurrencyType", info.CurrencyType, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("CurrencyAmount", info.CurrencyAmount, GameTrackJson.JsonType.String);
        msg.PushDataDynamic("VirtualCoinAmount", info.VirtualCoinAmount, GameTrackJson.JsonType.String);
        Singleton<NotifyManager>.Inst.Notify(msg);
    }

    /// <summary>
    /// A new message is made on each call, so events never share dynamic fields; only ChannelID and
    /// AppID are carried over from mMessage.
    /// </summary>
    private GameTrackMessageBase NewMessage(string action)
    {
        GameTrackMessageBase msg = new GameTrackMessageBase();
        msg.Action = action;
        msg.ChannelID = mMessage.ChannelID;
        msg.PushDataBase("AppID", mMessage.GetDataBase("AppID"), GameTrackJson.JsonType.String);
        return msg;
    }
}
