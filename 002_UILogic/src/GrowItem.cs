/*
 * Handles the grow-item screen's buttons: it checks requirements through GrowItemSys, then asks it
 * to send the grow request either once or as a continuous run. The right button sends a single
 * request and disables both buttons. The left button starts a continuous run, or cancels one that
 * is already running. GrowItemTime, ContinuousFlag and SelectUseGrowValue live in the shared
 * GrowItemSys singleton, so the mode is set before GrowItemProtocal is called.
 */
using UnityEngine;
using UnityEngine.Events;

///<summary>成長道具</summary>
public class GrowItem : IGrowItem
{

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, each with its own hint: level
    /// cap, money, grow value (only when SelectUseGrowValue is set), then ticket. A missing ticket
    /// shows no hint; it calls UseGoldMoneyGrowItem and still returns false, so the caller sends
    /// nothing itself.
    /// </summary>
    private bool ConditionEnough()
    {
        if (!Singleton<GrowItemSys>.Inst.CheckGrowLvLimit())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Text, GText.Get(21163));
            return false;
        }
        if (!Singleton<GrowItemSys>.Inst.CheckMoneyEnough())
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
            return false;
        }
        if (Singleton<GrowItemSys>.Inst.SelectUseGrowValue && !Singleton<GrowItemSys>.Inst.CheckGrowValueEnough())
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.GrowValue_42);
            return false;
        }


        if (!Singleton<GrowItemSys>.Inst.CheckTicketEnough(Singleton<GrowItemSys>.Inst.TicketKind))
        {
            Singleton<GrowItemSys>.Inst.UseGoldMoneyGrowItem();
            return false;
        }

        return true;
    }

    public void CloseUI()
    {
        Singleton<GrowItemSys>.Inst.UI.CancelContinuous();
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        Singleton<GrowItemSys>.Inst.CancelEffect();
    }

    public void ReturnPage()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }


    public void RightButton()
    {
        if (!Singleton<GrowItemSys>.Inst.ContinuousFlag)
        {
            Singleton<GrowItemSys>.Inst.GrowItemTime = GrowItemSys.eGrowItemTime.One;
            Singleton<GrowItemSys>.Inst.ContinuousFlag = false;
            if (ConditionEnough())
            {
                Singleton<GrowItemSys>.Inst.GrowItemProtocal();
                Singleton<GrowItemSys>.Inst.UI.SetLeftBtnInteractable(false);
                Singleton<GrowItemSys>.Inst.UI.SetRightBtnInteractable(false);
            }
        }
    }

    public void LeftButton()
    {
        // Works as a toggle: a press while ContinuousFlag is set only cancels the running series.
        Singleton<GrowItemSys>.Inst.GrowItemTime = GrowItemSys.eGrowItemTime.Continuous;
        if (!Singleton<GrowItemSys>.Inst.ContinuousFlag)
        {
            if (ConditionEnough())
            {
                if (Singleton<GrowItemSys>.Inst.SelectUseGrowValue)
                {
                    Singleton<GrowItemSys>.Inst.UI.StartContinuous();
                    Singleton<GrowItemSys>.Inst.GrowItemProtocal();
                }
                else
                {
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20134),
                        GText.Get(20854),
                        null, 0, Sned, 0, string.Empty, TextAnchor.MiddleCenter);
                }
            }
        }
        else
            Singleton<GrowItemSys>.Inst.UI.CancelContinuous();
    }

    private void Sned(GameObject Obj, int Num)
    {
        Singleton<GrowItemSys>.Inst.UI.StartContinuous();
        Singleton<GrowItemSys>.Inst.GrowItemProtocal();
    }

    public void InitData()
    {
        Singleton<GrowItemSys>.Inst.UI.SetTitle(20134);
        Singleton<GrowItemSys>.Inst.UI.ResetAllBtn();
        Singleton<GrowItemSys>.Inst.UI.InitData();
    }

}
