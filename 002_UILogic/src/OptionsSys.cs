/*
 * Holds helpers for the Options UI. It opens the panel at a page index taken from eOptionsUI and
 * remembers a ticket kind before paging. It also rebuilds a list of excluded grow kinds from GData
 * and appends name and action pairs to caller lists.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class OptionsSys : Singleton<OptionsSys>
{
    // 30-2-K19 排除前景楓彩的項目
    public List<byte> Disable = new List<byte>();
    public GrowItemSys.eTicketKind TicketKind = GrowItemSys.eTicketKind.Tiger;

    public enum eOptionsUI
    {
        /// <summary>
        /// Enum values are cast to int and passed as the page index.
        /// </summary>
        GrowItem = 0,   // 前景楓彩
        GrowItemTicket, // 虎之楓彩
    };

    public UI126_Options UI
    {
        get
        {
            // Looked up again on each access; the result is null when the component is missing or
            // not a UI126_Options.
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Options) as UI126_Options;
        }
    }

    public void OpenNextPage(eOptionsUI Kind)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Options, (int)Kind);
    }

    public void OpenUI(eOptionsUI Kind)
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Options, (int)Kind);
    }

    public void OpenNextPage(eOptionsUI Kind, GrowItemSys.eTicketKind ticketKind)
    {
        // Stored before navigating so the ticket kind is already set when the page opens.
        TicketKind = ticketKind;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Options, (int)Kind);
    }

    /// <summary>
    /// 排除前景楓彩的項目
    /// </summary>
    public void InitDisableData()
    {
        // A null grow list returns early and leaves the previous Disable contents in place.
        if (Singleton<GData>.Inst.GetGrowItemAy() == null)
            return;

        Disable.Clear();

        for (int i = 0; i < Singleton<GData>.Inst.GetGrowItemAy().Count; i++)
        {
            // Zero means no exclusion. Duplicate kinds are kept, which does not affect isDisable.
            if (Singleton<GData>.Inst.GetGrowItemAy()[i].unGrowKind > 0)
            {
                Disable.Add(Singleton<GData>.Inst.GetGrowItemAy()[i].unGrowKind);
            }
        }
    }

    /// <summary>
    /// 判斷此ITEM是否含有Dis Item
    /// </summary>
    public bool isDisable(byte Kind)
    {
        // Returns false when Kind is in Disable and true otherwise, e.g. with Disable {2, 5}, Kind
        // 5 gives false.
        for (int i = 0; i < Disable.Count; i++)
        {
            if (Disable[i] == Kind)
                return false;
        }

        return true;
    }

    /// <summary>
    /// 資料結構
    /// </summary>
    public struct sOptionsData
    {
        public string Name;
        public UnityAction Action;
    }

    public void Add(ref List<sOptionsData> List, sOptionsData Data)
    {
        List.Add(Data);
    }

    public void Add(ref List<sOptionsData> List, List<sOptionsData> dataList)
    {
        List.AddRange(dataList);
    }

    public void Add(ref List<sOptionsData> List, uint name, UnityAction Action)
    {
        sOptionsData Data;

        Data = new sOptionsData();

        // The text id is resolved through GText.Get when the entry is added, not when it is shown.
        Data.Name = GText.Get(name);
        Data.Action = Action;

        List.Add(Data);
    }

    public void Add(ref List<sOptionsData> List, string name, UnityAction Action)
    {
        sOptionsData Data;

        Data = new sOptionsData();

        Data.Name = name;
        Data.Action = Action;

        List.Add(Data);
    }
}
