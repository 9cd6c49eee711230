/*
 * Holds the display state of one mission slot of a fixed kind: the Mission, its step index, the
 * remaining time and the explanation text. Clear returns the slot to its initial state.
 * MissionNotifyUIChange carries a kind together with a clear flag.
 */
using UnityEngine;
public class UI_Mission
{
    public EMission mMissionStage;

    /// <summary> 動標解釋文字 </summary>
    public string ExplainString;
    /// <summary> 實際當前步驟 </summary>
    public int Step;
    /// <summary> 實際當前步驟所剩時間(只有Country任務有用) </summary>
    public ushort Time;
    /// <summary> 世界動標 </summary>
    public Mission Mission;


    public UI_Mission(EMission Kind)
    {
        // Clear does not touch the kind, so the kind is set after it.
        Clear();
        mMissionStage = Kind;
    }

    /// <summary> 當前動標是否為最終步驟 </summary>
    public bool isFinalStep
    {
        // With three steps, Step 2 is final. A slot with no mission is never final.
        get { return Mission == null ? false : Step == Mission.StepAy.Length - 1; }
    }

    public bool isEmpty
    {
        get { return Mission == null; }
    }

	public bool isDefault
	{
		get { return CheckDefault(); }
	}

	private bool CheckDefault()
	{
		switch (mMissionStage)
		{
			case EMission.Country:
				// Only Country slots can be default. They are default when the mission's flag id
				// equals the fixed id written here.
				return Mission == null ? false : Mission.conditionData.FlagID == 12001;
			default: 
				return false;
		}
	}

    /// <summary> 清除並恢復到初始化時的狀態 </summary>
    public void Clear()
    {
        Mission = null;
        ExplainString = GText.Get(980093);
        Step = 0;
        Time = 0;
    }

	/// <summary>
	/// 得到當前所顯示的任務ID( 當前任務)
	/// </summary>
	public ushort GetFlagID()
	{
		// 0 means the slot holds no mission.
		return Mission != null ? Mission.conditionData.FlagID : (ushort)0;
	}
}

/// <summary>
/// 這個方法是為了在不修改到後端程式的情況下 用來判斷是誰移除的 方便後端程式呼叫
/// </summary>
public class MissionNotifyUIChange
{
	public EMission Kind;
	public bool Clear;

	public MissionNotifyUIChange(EMission kind, bool clear)
	{
		Kind = kind;
		Clear = clear;
	}

	public void SetData(EMission kind, bool clear)
	{
		Kind = kind;
		Clear = clear;
	}
}
