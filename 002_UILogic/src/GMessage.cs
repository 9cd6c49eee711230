/*
 * Routes the game's message boxes (UI component 1) and messages (UI component 5) through one
 * singleton facade. Each call fetches the component from the UGUIManager singleton and casts it.
 * The Show methods return quietly when that cast yields null. They register button callbacks by
 * slot index (0 for close, 1 and 2 for the actions), then pick a layout and pass in the text. In
 * every Show method the callbacks are registered before the info call. Closing sets a flag on the
 * component rather than acting here.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GMessage : Singleton<GMessage>
{
    #region System
    /// <summary>
    /// Left empty because the facade keeps no fields, so there is nothing to set up when the
    /// singleton is created.
    /// </summary>
    protected override void Init()
    {
    }
    #endregion


    #region Property
    /// <summary>
    /// Looked up again on every access rather than cached, so a method that touches it several
    /// times performs several lookups. The as-cast yields null when component 1 is missing or of
    /// another type, and that null is what the guards below test.
    /// </summary>
    public UI001_PublicInquiry uiMessageBox
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(1) as UI001_PublicInquiry; }
    }
    /// <summary>
    /// Same lookup for component 5. Only the ShowMessage overloads and ClearTemporaryMessage use
    /// it.
    /// </summary>
    public UI005_AllMessage uiMessage
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(5) as UI005_AllMessage; }
    }
    #endregion

    #region 메시지 박스 전용
    // 닫기 버튼 숨김
    public void InquiryUICloseBtnHide()
    {
        // Precondition: component 1 must resolve, since the call is made on it directly with no
        // null check.
        uiMessageBox.InquiryUICloseBtnHide();
    }

    // 출력전용 메시지 박스
    public void ShowMessageBoxByOneBtn
    (
        string title,
        string message,

        OnClickEvent3 CloseEvent = null,
        int closeValue = 0,
        OnClickEvent3 FuncEvent = null,
        int FuncValue = 0,
        string FuncName = "",

        TextAnchor TextAnchor = TextAnchor.MiddleCenter
    )
    {
        // Slot 1 is never set here; only close slot 0 and action slot 2 are registered. The first
        // CheckInquiryUI flag is true, the same value the need-value and prompt boxes pass when
        // their first action is null.
        if (uiMessageBox == null) return;

        uiMessageBox.SetInquiryClickEvent(0, CloseEvent, closeValue, string.Empty);
        uiMessageBox.SetInquiryClickEvent(2, FuncEvent, FuncValue, FuncName);
        uiMessageBox.CheckInquiryUI(true, false, false);
        uiMessageBox.SetInquiryInfo(title, message, TextAnchor, string.Empty, 0, 0);
    }

    // 확인 || 취소 전용 메시지 박스
    public void ShowMessageBox
    (       
        string title,
        string message,

        OnClickEvent3 closeEvent =null,
        int closeValue = 0,
        OnClickEvent3 FuncEvent_1 = null,
        int FuncValue_1 = 0,
        string FuncName_1 = "",

        OnClickEvent3 FuncEvent_2 = null,
        int FuncValue_2 = 0,
        string FuncName_2 = "",

        TextAnchor TextAnchor = TextAnchor.MiddleCenter
    )
    {
        if (uiMessageBox == null) return;

        // Close goes to slot 0 with an empty name, and the two actions go to slots 1 and 2, each
        // paired with its own integer value and name.
        uiMessageBox.SetInquiryClickEvent(0, closeEvent, closeValue, string.Empty);
        uiMessageBox.SetInquiryClickEvent(1, FuncEvent_1, FuncValue_1, FuncName_1);
        uiMessageBox.SetInquiryClickEvent(2, FuncEvent_2, FuncValue_2, FuncName_2);

        // All three flags false selects the plain two-action layout. The trailing empty string and
        // 0, 0 are the slots the timed variants fill with TimeText, Addmin and AddSec.
        uiMessageBox.CheckInquiryUI(false, false, false);
        uiMessageBox.SetInquiryInfo(title, message, TextAnchor, string.Empty, 0, 0);
    }

    // 재화 구입용 메시지 박스
    public void ShowMessageBoxByNeedValue
	(
        string title,
        string message,

        string needTitle_1, 
		Sprite needIcon_1,
		string needValue_1,

		string needTitle_2 = "", 
		Sprite needIcon_2 = null,
		string needValue_2 = "",

        OnClickEvent3 closeEvent = null,
        int closeValue = 0,

		OnClickEvent3 FuncEvent_1 = null,
        int FuncValue_1 = 0,
        string FuncName_1 = "",

        OnClickEvent3 FuncEvent_2 = null,
        int FuncValue_2 = 0,
        string FuncName_2 = ""
    )
    {
        if (uiMessageBox == null) return;

        // Uses the shop variant of the event setter, which pairs with SetInquiryInfoShop below.
        uiMessageBox.SetInquiryShopClickEvent(0,	closeEvent,	 closeValue, string.Empty);
        uiMessageBox.SetInquiryShopClickEvent(1,	FuncEvent_1, FuncValue_1, FuncName_1);
        uiMessageBox.SetInquiryShopClickEvent(2,	FuncEvent_2, FuncValue_2, FuncName_2);

        // The first flag is derived from FuncEvent_1: omitting it (null) gives true, the
        // one-button value, while passing it gives false. The second flag is true only in this
        // box. The second cost row is optional and defaults to an empty title, a null icon and an
        // empty value.
        uiMessageBox.CheckInquiryUI(FuncEvent_1 == null, true, false);
        uiMessageBox.SetInquiryInfoShop(title, message, needTitle_1, needIcon_1, needValue_1, needTitle_2, needIcon_2, needValue_2);
    }

    // 수량체크 메시지 박스
    public void ShowMessageBoxByCheckValue
	(
        string title, 
		string message,

		int min   = 0, 
		int max   = 1, 
		int now   = 0,

        OnClickEvent3 closeClickEvent = null, 
		OnClickEvent3 funcClickEvent = null,

        string FuncName = ""
	)
    {
        if (uiMessageBox == null) return;

        // This box has no per-button integer values, and only close and a single action are
        // registered.
        uiMessageBox.SetCheckValueClickEvent(0, closeClickEvent, string.Empty);
        uiMessageBox.SetCheckValueClickEvent(1, funcClickEvent, FuncName);
        // min, max and now are forwarded unchanged; with the defaults the range is 0 to 1,
        // starting at 0.
        uiMessageBox.SetCheckValueInfo(title, message, min, max, now);
    }

    //  수량체크 메시지 박스[NEED 재화 포함]
    public void ShowMessageBoxByCheckValue
    (
        string title,
        string message,

        int min,
        int max,
        int now = 0,

        string needTitle_1 = "",
        string needTitle_2 = "",
        Sprite needIcon_1 = null,
        Sprite needIcon_2 = null,

        string needValue_1 = "",
        string needValue_2 = "",

        OnClickEvent3 closeClickEvent = null,
        OnClickEvent3 funcClickEvent = null,

        string FuncName = "",

        OnClickEvent3 updateCallbackEvent = null
    )
    {
        if (uiMessageBox == null) return;

        // A call that passes a string as the sixth argument can only bind to this overload, since
        // the other overload takes a click event there. Slot 2 holds updateCallbackEvent rather
        // than a second action.
        uiMessageBox.SetCheckValueShopClickEvent(0,  closeClickEvent, string.Empty);
        uiMessageBox.SetCheckValueShopClickEvent(1,   funcClickEvent, FuncName);
        uiMessageBox.SetCheckValueShopClickEvent(2, updateCallbackEvent, string.Empty);
        // Unlike ShowMessageBoxByNeedValue, these arguments are grouped by field (both titles,
        // then both icons, then both values), not by cost row.
        uiMessageBox.SetCheckValueShopInfo(title, message, min, max , now, needTitle_1, needTitle_2, needIcon_1, needIcon_2,  needValue_1,  needValue_2);
    }

    public void UpdateCheckValueShopNeedInfo(string needValue_1, string needValue_2 = "")
    {
        // Forwards new need values straight to component 1 with no null check, so the component
        // must resolve.
        uiMessageBox.UpdateCheckValueShopNeedInfo(needValue_1 , needValue_2);
    }

    // 시간설정 메시지 박스
    public void ShowMessageTimeWaitBox
    (
        string title,
        string message,

        int Addmin = 0,
        OnClickEvent3 closeEvent = null,
        int closeValue = 0,

		OnClickEvent3 FuncEvent_1 = null,
        int FuncValue_1 = 0,
        string FuncName_1 = "",

        OnClickEvent3 FuncEvent_2 = null,
        int FuncValue_2 = 0,
        string FuncName_2 = "",
        string TimeText = "",
        int TimeUPRunEvent = 0,

        TextAnchor TextAnchor = TextAnchor.MiddleCenter
    )
    {
        if (uiMessageBox == null) return;

        uiMessageBox.SetInquiryClickEvent(0, closeEvent, closeValue, string.Empty);
        uiMessageBox.SetInquiryClickEvent(1, FuncEvent_1, FuncValue_1, FuncName_1);
        uiMessageBox.SetInquiryClickEvent(2, FuncEvent_2, FuncValue_2, FuncName_2);
        uiMessageBox.CheckInquiryUI(false, false, false);
        // TimeUPRunEvent is an index handed to the box; the one-button variant below fixes it at
        // 2.
        uiMessageBox.SetTimeUP_RunEvent(TimeUPRunEvent);
        // Only minutes are forwarded and seconds are fixed at 0, whereas
        // ShowMessageTimeWaitByOneBtn forwards AddSec.
        uiMessageBox.SetInquiryInfo(title, message, TextAnchor, TimeText, Addmin, 0);
    }

    // 시간설정 확인용 메시지박스
    public void ShowMessageTimeWaitByOneBtn
    (
        string title,
        string message,

        int Addmin                  = 0,
        int AddSec                  = 0,
        OnClickEvent3 closeEvent 	= null,
        int closeValue              = 0,

        OnClickEvent3 FuncEvent     = null,
        int FuncValue               = 0,
        string FuncName             = "",
        string TimeText             = "",

        TextAnchor TextAnchor       = TextAnchor.MiddleCenter
    )
    {
        if (uiMessageBox == null) return;

        uiMessageBox.SetInquiryClickEvent(0,	closeEvent, closeValue, string.Empty);
        uiMessageBox.SetInquiryClickEvent(2, FuncEvent, FuncValue, FuncName);
        uiMessageBox.CheckInquiryUI(true, false, false);
        // 2 is the same slot index the single action is registered under just above.
        uiMessageBox.SetTimeUP_RunEvent(2);
        uiMessageBox.SetInquiryInfo(title, message, TextAnchor, TimeText, Addmin, AddSec);
    }

    // 구조물 구입 메시지
    public void ShowPromptMessageBox
    (
        string title,
        string message,
        string needTitle,
        Sprite needIcon,
        string needValue,
        string checkTitle,

        OnClickEvent3 CloseEvent = null,
        int CloseValue = 0,

        OnClickEvent3 FuncEvent_1 = null,
        int FuncValue_1 = 0,
        string FuncName_1 = "",

        OnClickEvent3 FuncEvent_2 = null,
        int FuncValue_2 = 0,
        string FuncName_2 = ""
    )
    {
        if (uiMessageBox == null) return;

        // The prompt layout has its own event setter and info call, with checkTitle as extra text.
        uiMessageBox.SetPromptInquiryShopClickEvent(0, CloseEvent, CloseValue, string.Empty);
        uiMessageBox.SetPromptInquiryShopClickEvent(1, FuncEvent_1, FuncValue_1, FuncName_1);
        uiMessageBox.SetPromptInquiryShopClickEvent(2, FuncEvent_2, FuncValue_2, FuncName_2);

        // The third flag true marks this layout. As in the need-value box, the first flag becomes
        // true when FuncEvent_1 is omitted.
        uiMessageBox.CheckInquiryUI(FuncEvent_1 == null, false, true);
        uiMessageBox.SetPromptInquiryShop(title, message, needTitle, needIcon, needValue, checkTitle);
    }

    // 공지용 메시지 박스
    public void ShowEditAnnounceMessageBox
    (
         string title,
		 string editPlaceholder,

		 string precautions          = "",
		 string editInfo             = "",
		 int characterLimit          = 0,

		 OnClickEvent4 CloseEvent    = null,
		 int CloseValue              = 0,
		
		 OnClickEvent4 FuncEvent     = null,
		 int FuncValue               = 0,
		 string FuncName             = ""
	)
    {
        if (uiMessageBox == null) return;
        
        // Takes OnClickEvent4 instead of OnClickEvent3 and sets only slots 0 and 1. No
        // CheckInquiryUI call is made for this layout.
        uiMessageBox.SetEditAnnounceClickEvent(0, CloseEvent, CloseValue, string.Empty);
        uiMessageBox.SetEditAnnounceClickEvent(1, FuncEvent, FuncValue, FuncName);
        // The arguments are reordered relative to this method's signature: editInfo and
        // characterLimit come before editPlaceholder and precautions. characterLimit defaults to
        // 0.
        uiMessageBox.SetEditAnnounce(title, editInfo, characterLimit, editPlaceholder, precautions);
    }
    #endregion

    #region 메시지
    // 기본적인 메시지
    public void ShowMessage(EMessageType mType, string strText)
    {
        if (uiMessage == null) return;

        // All three overloads forward to the same call and fill what they lack with 0 for the hero
        // ID and false for the pressing flag.
        uiMessage.SetMessageAndShow(mType, strText, 0, false);
    }

    // 꾹 눌러 진행하는 경우
    public void ShowMessage(EMessageType mType, string strText, ushort usHeroID)
    {
        if (uiMessage == null) return;

        uiMessage.SetMessageAndShow(mType, strText, usHeroID, false);
    }

    // 출력하지 않고, 움직이지 않는 메시지
    public void ShowMessage(EMessageType mType, string strText,bool IsPressing)
    {
        if (uiMessage == null) return;

        // A bool third argument binds here, while a small integer constant binds to the ushort
        // overload instead.
        uiMessage.SetMessageAndShow(mType, strText, 0, IsPressing);
    }
    #endregion

    #region Contorl
    // 마퀴 큐 데이터 초기화
    public void ClearTemporaryMessage()
    {
        if (uiMessage == null) return;
        uiMessage.ClearTemporaryMarquee();
    }

    // 출력중인 메시지 창 닫기
    public void CloseMessageBox()
    {
        // Visibility is checked by index 1, the same component uiMessageBox reads; when it is not
        // visible, the call does nothing.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(1))
        {
            // Nothing is closed directly; this method only sets ClearAllReady on the component.
            uiMessageBox.ClearAllReady = true;
        }
    }
    #endregion
}
