/*
 * Drives one prefab that holds six modal dialogs: a yes/no inquiry with an optional countdown, a
 * quantity picker, a shop cost prompt, a shop quantity picker with costs, a prompt with a
 * checkbox, and a text-entry box. Callers first fill a dialog through its Set*Info method, which
 * shows only that panel through ShowWindows and opens the Middle UI layer, then register callbacks
 * per button slot. A button press runs the stored callback and raises m_bClearAllReady. On the
 * next Update every dialog's callbacks and state are wiped and the Middle layer is closed, unless
 * a callback has opened another dialog in the meantime, since each Set*Info method lowers the flag
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI001_PublicInquiry : BaseUGUI
{
	#region Object Declare
	[Header("[問詢介面變數]系統問詢視窗")]
	public RectTransform m_rtInquiry;
	public Text m_txtInquiryTitle;
	public Text m_txtInquiryInfo;
	/// <summary>
	/// Width of the inquiry text as laid out in the prefab, captured in Init;
	/// ClearInquiryClickEvent restores it after SetInquiryInfo widened the text for left-aligned
	/// content.
	/// </summary>
	private float m_InquiryInfoDefWidth;
	public Button m_btnInquiryClose;
	public RectTransform m_rtInquiryConfirm;
	/// <summary>
	/// Prefab position of the inquiry confirm button, captured in Init. The shop and prompt dialogs
	/// also use it in CheckInquiryUI when they switch between one and two buttons.
	/// </summary>
	private Vector3 m_verConfirmBtnDeftPos;
	public Button m_btnInquiryConfirm;
	public Text m_txtInquiryConfirm;
	public Button m_btnInquiryCancel;
	public Text m_txtInquiryCancel;
	/// <summary>
	/// Text keys passed to GText.Get to restore the default confirm and cancel labels whenever a
	/// caller gives no custom button name or the dialog is cleared.
	/// </summary>
	private const uint m_uiConfirmNum = 210115;
	private const uint m_uiCancelNum = 210388;

	public Text Text_Time;

	//問詢數值
	public RectTransform m_rtCheckValue;
	public Text m_txtCheckValueTitle;
	public Text m_txtCheckValueInfo;
	public Slider m_sderCheckValueBar;
	public Button m_btnCheckValueAdd;
	public Button m_btnCheckValueDel;
	public Button m_btnCheckValueClose;
	public Button m_btnCheckValueConfirm;
	public Text m_txtCheckValueConfirm;
	/// <summary>
	/// Format string for the quantity picker text; ChangeValueClick fills {0} with the slider
	/// value.
	/// </summary>
	private string m_strCheckValueInfo;

	//問詢介面-商店
	public RectTransform m_rtInquiryShop;
	public Text m_txtInquiryShopTitle;
	public Text m_txtInquiryShopInfo;
	public RectTransform[] m_rtInquiryShopDemands;
	/// <summary>
	/// Row positions for the shop prompt, set in Init: the one-demand position is the midpoint of
	/// both prefab rows, and the two-demand position is row 0's prefab spot.
	/// </summary>
	private Vector3 m_verInquiryShopOneDemandsPos;
	private Vector3 m_verInquiryShopTwoDemandsPos;
	public Text[] m_txtInquiryShopNeedTitle;
	public Image[] m_imgInquiryShopNeedIcon;
	public Text[] m_txtInquiryShopNeedValue;
	public Button m_btnInquiryShopClose;
	public Button m_btnInquiryShopConfirm;
	public Text m_txtInquiryShopConfirm;
	public Button m_btnInquiryShopCancel;
	public Text m_txtInquiryShopCancel;

	//問詢介面-商店數量確認
	public RectTransform m_rtCheckValueShop;
	public Text m_txtCheckValueShopTitle;
	public Text m_txtCheckValueShopInfo;
	public Slider m_sderCheckValueShopBar;
	public Button m_btnCheckValueShopAdd;
	public Button m_btnCheckValueShopDel;
	public RectTransform m_rtDemands_1;
	/// <summary>
	/// Same one-row and two-row positions as above, for the first cost row of the shop quantity
	/// picker.
	/// </summary>
	private Vector3 m_verCheckValueOneDemandsPos;
	private Vector3 m_verCheckValueTwoDemandsPos;
	public Text m_txtCheckNeed_1;
	public Image m_imgNeedIcon_1;
	public Text m_txtCheckValue_1;
	public RectTransform m_rtDemands_2;
	public Text m_txtCheckNeed_2;
	public Image m_imgNeedIcon_2;
	public Text m_txtCheckValue_2;
	public Button m_btnCheckValueShopClose;
	public Button m_btnCheckValueShopConfirm;
	public Text m_txtCheckValueShopConfirm;
	private string m_strCheckValueShopInfo;

	/// <summary>
	/// When true, Update rewrites Text_Time every frame and fires the time-up slot once
	/// ReciprocalTime has passed server time.
	/// </summary>
	public bool ShowReciprocal;
	public System.DateTime ReciprocalTime;
	string TimeString = string.Empty;
	/// <summary>
	/// Index into m_ClickEvent that Update fires on countdown expiry; SetTimeUP_RunEvent
	/// range-checks it and CleanTimeVariable resets it to 0.
	/// </summary>
	private int TimeUPDefaultEvent;

	public Image Mask;
	/// <summary>
	/// Pending-close flag: raised by any button handler, consumed by Update, and lowered by every
	/// Set*Info method so that a callback which chains into a new dialog keeps the layer open.
	/// </summary>
	private bool m_bClearAllReady;

	/// <summary>
	/// Callback slots for the four dialogs handled here, indexed by button enum values. InitBtnFunc
	/// fills empty slots so the setters and clearers can dereference them without checks.
	/// </summary>
	public TouchEvent2[] m_ClickEvent = new TouchEvent2[3];
	public TouchEvent2[] m_CheckValueClickEvent = new TouchEvent2[2];
	public TouchEvent2[] m_ShopClickEvent = new TouchEvent2[3];
	public TouchEvent2[] m_CheckValueShopClickEvent = new TouchEvent2[3];

	[SerializeField]
	public PromptInquiryShop m_PromptInquiryShop = default(PromptInquiryShop);
	[SerializeField]
	public EditAnnounce m_EditAnnounce = default(EditAnnounce);

	private bool m_bFirstOpen = true;


	/// <summary>
	/// Runs the countdown first and then the deferred clear. A time-up in this frame therefore
	/// raises the flag and is cleaned up in the same Update call.
	/// </summary>
	void Update() {
		if(ShowReciprocal) {
			// Only the Minutes and Seconds parts of the remaining TimeSpan are shown, with no
			// padding: 65 seconds left prints "1:5". With a TimeString set, the pair is placed
			// into that template through TextGroup.
			if(TimeString != string.Empty)
				Text_Time.text = TextGroup(string.Format("{0}:{1}", (ReciprocalTime - GData.Inst.ServerDateTime).Minutes, (ReciprocalTime - GData.Inst.ServerDateTime).Seconds));
			else
				Text_Time.text = string.Format("{0}:{1}", (ReciprocalTime - GData.Inst.ServerDateTime).Minutes, (ReciprocalTime - GData.Inst.ServerDateTime).Seconds);
			
			// Once server time passes the deadline, the stored slot is invoked as if clicked. That
			// raises m_bClearAllReady, so the block below calls CleanTimeVariable and the
			// countdown stops.
			if(ReciprocalTime < GData.Inst.ServerDateTime) {
				TimeUP_RunEvent(TimeUPDefaultEvent);
			}
		}

		#region Delete All Event
		// Wipes all six dialogs regardless of which one was open, so no callback from an earlier
		// dialog survives into the next one. The layer is closed last, after the state is reset.
		if(m_bClearAllReady) {
			ClearInquiryClickEvent();
			if(ShowReciprocal)
				CleanTimeVariable();

			ClearCheckValueClickEvent();

			ClearInquiryShopClickEvent();

			ClearCheckValueShopClickEvent();

			// PromptInquiryShop is a struct, but these calls go through the field itself, so they
			// change the stored value and not a copy.
			m_PromptInquiryShop.ClearPromptInquiryShopClickEvent();
			m_PromptInquiryShop.ResetPos();

			m_EditAnnounce.ClearEditAnnounceClickEvent();

			m_bClearAllReady = false;

			// This close of the Middle layer is the counterpart to the OpenUI call in ShowWindows.
			MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUILocate.Middle, true);
		}
		#endregion
	}

	public void SetTimeString(string Text) {
		TimeString = Text;
	}

	/// <summary>
	/// TimeString is used as a format string, so it needs a {0} placeholder; for example, a
	/// template "Left {0}" with "2:30" gives "Left 2:30".
	/// </summary>
	public string TextGroup(string Text) {
		return string.Format(TimeString, Text);
	}

	/// <summary>
	/// Sets the deadline relative to the current server time; for example, (1, 30) makes
	/// ReciprocalTime 90 seconds after now.
	/// </summary>
	public void SetTimeReciprocal(int minute, int second) {
		System.TimeSpan ts = new System.TimeSpan(0, minute, second);
		ReciprocalTime = GData.Inst.ServerDateTime + ts;
	}

	private void CleanTimeVariable() {
		ShowReciprocal = false;
		SetTimeString(string.Empty);
		TimeUPDefaultEvent = 0;
	}

	/// <summary>
	/// Indices outside m_ClickEvent are ignored, so the time-up event stays at its previous slot.
	/// </summary>
	public void SetTimeUP_RunEvent(int index) {
		if(index >= m_ClickEvent.Length || index < 0)
			return;

		TimeUPDefaultEvent = index;
	}

	private void TimeUP_RunEvent(int index = 0) {
		InquiryUIClickEvent(index);
	}

	/// <summary>
	/// The setter can only raise the flag: it writes only while the flag is false, so assigning
	/// false through the property never cancels a pending close.
	/// </summary>
	public bool ClearAllReady
	{
		get { return m_bClearAllReady; }
		set
		{
			if(!m_bClearAllReady)
				m_bClearAllReady = value;
		}
	}
	#endregion

	#region 系統問詢視窗CheckValueInquiry
	/// <summary>
	/// 設定問詢資訊 不超過 title 8, info 15
	/// </summary>
	/// <param name="title">標題</param>
	/// <param name="info">問詢內容</param>
	public void SetInquiryInfo(string title, string info, TextAnchor TextAnchor, string TimeString = "", int AddMinutes = 0, int AddSecond = 0) {
		// A null or empty title makes the whole call a no-op; the panel is not shown and the
		// previous texts stay.
		if(title != null && title.Length > 0) {
			m_txtInquiryTitle.text = title;
			m_txtInquiryInfo.text = info;
			m_txtInquiryInfo.alignment = TextAnchor;

			// Left-aligned text gets its rect width fitted to the text's preferred width plus 4.
			// ClearInquiryClickEvent later restores the prefab width.
			if(m_txtInquiryInfo.alignment == TextAnchor.MiddleLeft) {
				Vector2 deSize = m_txtInquiryInfo.rectTransform.sizeDelta;
				deSize.x = m_txtInquiryInfo.preferredWidth + 4;
				m_txtInquiryInfo.rectTransform.sizeDelta = deSize;
			}

			// Zero minutes and zero seconds mean no countdown. Any other pair turns the countdown
			// on, but ReciprocalTime is recomputed only when at least one value is positive;
			// otherwise the earlier deadline is kept.
			if(AddMinutes == 0 && AddSecond == 0) {
				Text_Time.gameObject.SetActive(false);
				ShowReciprocal = false;
			}
			else {
				ShowReciprocal = true;
				Text_Time.gameObject.SetActive(true);

				// An empty template leaves the previous TimeString in place; CleanTimeVariable is
				// what empties it between dialogs.
				if(TimeString.Length > 0)
					SetTimeString(TimeString);

				if(AddMinutes > 0 || AddSecond > 0)
					SetTimeReciprocal(AddMinutes, AddSecond);

			}

			// Lowering the flag here cancels a close that a just-running callback would otherwise
			// trigger, which lets a button handler open a follow-up dialog.
			m_bClearAllReady = false;
			ShowWindows((int)UIType.CheckValueInquiry);
		}
	}

	/// <summary>
	/// 問詢視窗運作
	/// </summary>
	/// <param name="bShowOneBtn">僅顯示確認按鈕</param>
	public void CheckInquiryUI(bool bShowOneBtn = false, bool IsShop = false, bool IsPromptInquiryShop = false) {
		// The flags are checked in order, prompt then shop, so with both set only the prompt
		// dialog is changed. In one-button mode the confirm button is centred at x = 0 and keeps
		// the default y and z.
		if(IsPromptInquiryShop) {
			if(bShowOneBtn) {
				m_PromptInquiryShop.btnInquiryConfirm.transform.localPosition = new Vector3(0, m_verConfirmBtnDeftPos.y, m_verConfirmBtnDeftPos.z);
			}
			else {
				m_PromptInquiryShop.btnInquiryConfirm.transform.localPosition = m_verConfirmBtnDeftPos;
			}
			m_PromptInquiryShop.btnInquiryCancel.gameObject.SetActive(!bShowOneBtn);
		}
		else if(IsShop) {
			if(bShowOneBtn) {
				m_btnInquiryShopCancel.gameObject.SetActive(false);
				m_btnInquiryShopConfirm.transform.localPosition = new Vector3(0, m_verConfirmBtnDeftPos.y, m_verConfirmBtnDeftPos.z);
			}
			else {
				m_btnInquiryShopCancel.gameObject.SetActive(true);
				m_btnInquiryShopConfirm.transform.localPosition = m_verConfirmBtnDeftPos;
			}
		}
		else {
			if(bShowOneBtn) {
				m_btnInquiryCancel.gameObject.SetActive(false);
				m_rtInquiryConfirm.localPosition = new Vector3(0, m_verConfirmBtnDeftPos.y, m_verConfirmBtnDeftPos.z);
			}
			else {
				m_btnInquiryCancel.gameObject.SetActive(true);
				m_rtInquiryConfirm.localPosition = m_verConfirmBtnDeftPos;
			}
		}
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetInquiryClickEvent(int iBtn, OnClickEvent3 clickEvent, int iReturnKey, string strBtnName = "") {
		// Out-of-range slots are ignored entirely, with no label change. iReturnKey is stored as
		// TagIndex and passed back to the callback on click.
		if(iBtn > -1 && iBtn < m_ClickEvent.Length) {
			m_ClickEvent[iBtn].TagIndex = iReturnKey;
			m_ClickEvent[iBtn].OnObjTagIndexClick = clickEvent;
			// Registering a cancel handler re-activates the cancel button that CheckInquiryUI may
			// have hidden, so CheckInquiryUI(true) should be called after the setters if only one
			// button is wanted.
			if(iBtn == (int)eInquiryBtn.Cancel) {
				if(strBtnName.Length > 0) {
					m_txtInquiryCancel.text = strBtnName;
				}
				else {
					m_txtInquiryCancel.text = GText.Get(m_uiCancelNum);//問詢視窗-變更取消按鈕名稱
				}
				m_btnInquiryCancel.gameObject.SetActive(true);
			}
			if(iBtn == (int)eInquiryBtn.Confirm) {
				if(strBtnName.Length > 0) {
					m_txtInquiryConfirm.text = strBtnName;
				}
				else {
					m_txtInquiryConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
				}
			}
		}
	}

	/// <summary>
	/// Runs from Update's clear block. Besides unhooking the callbacks, it undoes the per-call
	/// width and label changes made by SetInquiryInfo and SetInquiryClickEvent.
	/// </summary>
	private void ClearInquiryClickEvent() {
		for(int i = 0, max = m_ClickEvent.Length; i < max; i++) {
			m_ClickEvent[i].TagIndex = -1;
			m_ClickEvent[i].OnObjTagIndexClick = null;
		}

		// Restores the width captured in Init, undoing the fit done for left-aligned text.
		Vector2 deSize = m_txtInquiryInfo.rectTransform.sizeDelta;
		deSize.x = m_InquiryInfoDefWidth;
		m_txtInquiryInfo.rectTransform.sizeDelta = deSize;

		//自動重置按鈕名稱
		m_txtInquiryCancel.text = GText.Get(m_uiCancelNum);//問詢視窗-取消按鈕名稱
		m_txtInquiryConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-確認按鈕名稱
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void InquiryUIClickEvent(int iClickKey) {
		// The flag is raised before the callback runs, so a callback that opens another dialog
		// lowers it again and the layer stays open.
		m_bClearAllReady = true;
		TouchEvent2 teClickEvent = m_ClickEvent[iClickKey];
		if(teClickEvent != null) {
			if(teClickEvent.OnObjTagIndexClick != null) {
				teClickEvent.OnObjTagIndexClick(gameObject, teClickEvent.TagIndex);
			}
		}
		// Re-shows the close button in case InquiryUICloseBtnHide hid it for this dialog.
		m_btnInquiryClose.gameObject.SetActive(true);
	}

	/// <summary>
	/// 隱藏 關閉按鈕(目前無抑止點擊)
	/// </summary>
	public void InquiryUICloseBtnHide() {
		// Only deactivates the close button; nothing else about the dialog changes, and the next
		// InquiryUIClickEvent shows it again.
		m_btnInquiryClose.gameObject.SetActive(false);
	}
	#endregion

	#region 系統問詢視窗設定數值CheckValueInquiry
	/// <summary>
	/// 設定問詢數值資訊
	/// </summary>
	/// <param name="title">標題</param>
	/// <param name="info">道具資訊</param>
	/// <param name="iMinVal">最小值</param>
	/// <param name="iMaxVal">最大值</param>
	/// <param name="iNowVal">現在的數值</param>
	public void SetCheckValueInfo(string title, string info, int iMinVal, int iMaxVal, int iNowVal) {
		// The title and info format are replaced only with a non-empty title. The slider range and
		// value are applied in every case, and the dialog is always shown.
		if(title != null && title.Length > 0) {
			m_txtCheckValueTitle.text = title;
			m_strCheckValueInfo = info;
			// An empty info string is replaced by a placeholder title and format so the picker
			// still shows the chosen number.
			if(m_strCheckValueInfo.Length == 0) {//test code
				m_txtCheckValueTitle.text = "Test Tiele";
				m_strCheckValueInfo = "Test Use Item {0:0}";
			}
		}
		// The start value is clamped into [iMinVal, iMaxVal]; for example, min 1, max 10, now 15
		// starts at 10.
		m_sderCheckValueBar.minValue = iMinVal;
		m_sderCheckValueBar.maxValue = iMaxVal;
		int iSetVal = iNowVal;
		if(iSetVal < iMinVal) {
			iSetVal = iMinVal;
		}
		else if(iSetVal > iMaxVal) {
			iSetVal = iMaxVal;
		}
		m_sderCheckValueBar.value = iSetVal;
		// Refreshes the info text right away so the shown number matches the clamped start value.
		ChangeValueClick();

		m_bClearAllReady = false;
		ShowWindows((int)UIType.CheckValueUse);
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetCheckValueClickEvent(int iBtn, OnClickEvent3 clickEvent, string strBtnName = "") {
		if(iBtn > -1 && iBtn < m_CheckValueClickEvent.Length) {
			// The picker's callback receives the slider value, not a tag, so TagIndex is always
			// left at -1 here.
			m_CheckValueClickEvent[iBtn].TagIndex = -1;
			m_CheckValueClickEvent[iBtn].OnObjTagIndexClick = clickEvent;
			if(iBtn == (int)eCheckValueBtn.Confirm) {
				if(strBtnName.Length > 0) {
					m_txtCheckValueConfirm.text = strBtnName;
				}
				else {
					m_txtCheckValueConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
				}
			}
		}
	}

	/// <summary>
	/// Also empties the format string, so the next SetCheckValueInfo must supply a new one.
	/// </summary>
	private void ClearCheckValueClickEvent() {
		for(int i = 0, max = m_CheckValueClickEvent.Length; i < max; i++) {
			m_CheckValueClickEvent[i].TagIndex = -1;
			m_CheckValueClickEvent[i].OnObjTagIndexClick = null;
		}
		m_strCheckValueInfo = string.Empty;
	}

	/// <summary>
	/// 變更增減按鈕
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void CheckValueUIChangeClick(int iClickKey) {
		// Any key other than Del counts as Add. Each press moves the slider by 1 and is then held
		// inside its min and max.
		if(iClickKey == (int)eChangeValBtn.Del) {
			m_sderCheckValueBar.value--;
		}
		else {
			m_sderCheckValueBar.value++;
		}
		if(m_sderCheckValueBar.value < m_sderCheckValueBar.minValue) {
			m_sderCheckValueBar.value = m_sderCheckValueBar.minValue;
		}
		else if(m_sderCheckValueBar.value > m_sderCheckValueBar.maxValue) {
			m_sderCheckValueBar.value = m_sderCheckValueBar.maxValue;
		}
		ChangeValueClick();
	}

	/// <summary>
	/// 更換資訊
	/// 內容=詢問道具內容字串+%s+選擇的數值
	/// </summary>
	public void ChangeValueClick() {
		// Fills {0} of the stored format with the slider's float value; a format like "{0:0}"
		// shows it as a whole number.
		string strInfo = string.Format(m_strCheckValueInfo, m_sderCheckValueBar.value);
		m_txtCheckValueInfo.text = strInfo;
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void CheckValueUIClickEvent(int iClickKey) {
		// Every slot closes this picker; unlike the shop picker, no slot keeps it open.
		m_bClearAllReady = true;
		TouchEvent2 teClickEvent = m_CheckValueClickEvent[iClickKey];
		if(teClickEvent != null) {
			if(teClickEvent.OnObjTagIndexClick != null) {
				// The slider value is cast to int (truncated) and passed as the tag argument.
				teClickEvent.OnObjTagIndexClick(gameObject, (int)(m_sderCheckValueBar.value));
			}
		}
	}
	#endregion

	#region 系統問詢視窗商店CheckValueInquiryShop
	/// <summary>
	/// 設定問詢資訊
	/// </summary>
	/// <param name="strTitle">標題</param>
	/// <param name="strInfo">問詢內容</param>
	/// <param name="strNeedTitle_1">需求名稱1</param>
	/// <param name="spNeedIcon_1">需求圖示1</param>
	/// <param name="strNeedValue_1">需求數量1</param>
	/// <param name="strNeedTitle_2">需求名稱2</param>
	/// <param name="spNeedIcon_2">需求圖示2</param>
	/// <param name="strNeedValue_2">需求數量2</param>
	public void SetInquiryInfoShop(string strTitle, string strInfo, string strNeedTitle_1, Sprite spNeedIcon_1, string strNeedValue_1, string strNeedTitle_2, Sprite spNeedIcon_2, string strNeedValue_2) {
		if(strTitle != null && strTitle.Length > 0) {
			m_txtInquiryShopTitle.text = strTitle;
			// Only non-empty strings and non-null sprites overwrite the widgets, so omitted fields
			// keep whatever the previous call showed.
			if(strInfo.Length > 0) {
				m_txtInquiryShopInfo.text = strInfo;
			}
			if(strNeedTitle_1.Length > 0) {
				m_txtInquiryShopNeedTitle[0].text = strNeedTitle_1;
			}
			if(spNeedIcon_1 != null) {
				m_imgInquiryShopNeedIcon[0].sprite = spNeedIcon_1;
			}
			if(strNeedValue_1.Length > 0) {
				m_txtInquiryShopNeedValue[0].text = strNeedValue_1;
			}
			if(strNeedTitle_2.Length > 0) {
				m_txtInquiryShopNeedTitle[1].text = strNeedTitle_2;
			}
			if(spNeedIcon_2 != null) {
				m_imgInquiryShopNeedIcon[1].sprite = spNeedIcon_2;
			}
			if(strNeedValue_2.Length > 0) {
				m_txtInquiryShopNeedValue[1].text = strNeedValue_2;
			}

			// A second cost row is shown only when a second icon is given. With one row it is
			// moved to the midpoint of both rows: prefab rows at x = -100 and x = 100 give x = 0.
			m_rtInquiryShopDemands[1].gameObject.SetActive(spNeedIcon_2 != null);
			if(spNeedIcon_2 == null) {
				m_rtInquiryShopDemands[0].localPosition = m_verInquiryShopOneDemandsPos;
			}
			else {
				m_rtInquiryShopDemands[0].localPosition = m_verInquiryShopTwoDemandsPos;
			}

			m_bClearAllReady = false;
			ShowWindows((int)UIType.CheckValueInquiryShop);
		}
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetInquiryShopClickEvent(int iBtn, OnClickEvent3 clickEvent, int iReturnKey, string strBtnName = "") {
		if(iBtn > -1 && iBtn < m_ShopClickEvent.Length) {
			m_ShopClickEvent[iBtn].TagIndex = iReturnKey;
			m_ShopClickEvent[iBtn].OnObjTagIndexClick = clickEvent;
		}
		// These label updates sit outside the range check, so they depend only on whether iBtn
		// equals the Cancel or Confirm value. As with the main inquiry, naming a cancel handler
		// re-shows the cancel button.
		if(iBtn == (int)eInquiryBtn.Cancel) {
			if(strBtnName.Length > 0) {
				m_txtInquiryShopCancel.text = strBtnName;
			}
			else {
				m_txtInquiryShopCancel.text = GText.Get(m_uiCancelNum);//問詢視窗-變更取消按鈕名稱
			}
			m_btnInquiryShopCancel.gameObject.SetActive(true);
		}
		if(iBtn == (int)eInquiryBtn.Confirm) {
			if(strBtnName.Length > 0) {
				m_txtInquiryShopConfirm.text = strBtnName;
			}
			else {
				m_txtInquiryShopConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
			}
		}
	}

	private void ClearInquiryShopClickEvent() {
		for(int i = 0, max = m_ShopClickEvent.Length; i < max; i++) {
			m_ShopClickEvent[i].TagIndex = -1;
			m_ShopClickEvent[i].OnObjTagIndexClick = null;
		}
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void InquiryUIClickShopEvent(int iClickKey) {
		// Every shop slot closes the dialog. Unlike InquiryUIClickEvent, this handler does not
		// touch a close button.
		m_bClearAllReady = true;
		TouchEvent2 teClickEvent = m_ShopClickEvent[iClickKey];
		if(teClickEvent != null) {
			if(teClickEvent.OnObjTagIndexClick != null) {
				teClickEvent.OnObjTagIndexClick(gameObject, teClickEvent.TagIndex);
			}
		}
	}
	#endregion

	#region 系統問詢視窗商店設定數值CheckValueInquiryShop
	/// <summary>
	/// 設定問詢數值資訊
	/// </summary>
	/// <param name="title">標題</param>
	/// <param name="info">道具資訊</param>
	/// <param name="iMinVal">最小值</param>
	/// <param name="iMaxVal">最大值</param>
	/// <param name="iNowVal">現在的數值</param>
	/// <param name="strNeedTitle_1">需求1描述</param>
	/// <param name="strNeedTitle_2">需求2描述</param>
	/// <param name="spNeedIcon_1">需求1icon</param>
	/// <param name="spNeedIcon_2">需求2icon</param>
	/// <param name="strNeedValue_1">需求1數量</param>
	/// <param name="strNeedValue_2">需求2數量</param>
	public void SetCheckValueShopInfo(string title, string info, int iMinVal = 0, int iMaxVal = 1, int iNowVal = 0, string strNeedTitle_1 = "", string strNeedTitle_2 = "", Sprite spNeedIcon_1 = null, Sprite spNeedIcon_2 = null, string strNeedValue_1 = "", string strNeedValue_2 = "") {
		if(title != null && title.Length > 0) {
			m_txtCheckValueShopTitle.text = title;
		}
		// The format string is replaced only when info is non-empty; after a clear it is empty, so
		// omitting info leaves the text blank.
		if(info != null && info.Length > 0) {
			m_strCheckValueShopInfo = info;
		}
		if(strNeedTitle_1.Length > 0) {
			m_txtCheckNeed_1.text = strNeedTitle_1;//需要
		}
		if(strNeedTitle_2.Length > 0) {
			m_txtCheckNeed_2.text = strNeedTitle_2;//獲得
		}
		if(spNeedIcon_1 != null) {
			m_imgNeedIcon_1.sprite = spNeedIcon_1;
		}
		if(spNeedIcon_2 != null) {
			m_imgNeedIcon_2.sprite = spNeedIcon_2;
		}
		if(strNeedValue_1.Length > 0) {
			m_txtCheckValue_1.text = strNeedValue_1;
		}
		if(strNeedValue_2.Length > 0) {
			m_txtCheckValue_2.text = strNeedValue_2;
		}

		// Range and start value follow the same clamp as SetCheckValueInfo; the defaults give a
		// 0-to-1 range starting at 0.
		m_sderCheckValueShopBar.minValue = iMinVal;
		m_sderCheckValueShopBar.maxValue = iMaxVal;
		int iSetVal = iNowVal;
		if(iSetVal < iMinVal) {
			iSetVal = iMinVal;
		}
		else if(iSetVal > iMaxVal) {
			iSetVal = iMaxVal;
		}
		m_sderCheckValueShopBar.value = iSetVal;
		// Passing false refreshes the text without firing the Confirm slot, so opening the dialog
		// does not report a quantity change.
		ChangeValueShopClick(false);

		// Same one-row and two-row layout rule as SetInquiryInfoShop, keyed on the second icon.
		m_rtDemands_2.gameObject.SetActive(spNeedIcon_2 != null);
		if(spNeedIcon_2 == null) {
			m_rtDemands_1.localPosition = m_verCheckValueOneDemandsPos;
		}
		else {
			m_rtDemands_1.localPosition = m_verCheckValueTwoDemandsPos;
		}

		m_bClearAllReady = false;
		ShowWindows((int)UIType.CheckValueShop);
	}

	/// <summary>
	/// 更新物品數量資訊
	/// </summary>
	/// <param name="strNeedValue_1">更新數量1</param>
	/// <param name="strNeedValue_2">更新數量2</param>
	public void UpdateCheckValueShopNeedInfo(string strNeedValue_1 = "", string strNeedValue_2 = "") {
		// Lets a callback refresh the cost numbers while the picker stays open; empty arguments
		// leave a value unchanged.
		if(strNeedValue_1.Length > 0) {
			m_txtCheckValue_1.text = strNeedValue_1;
		}
		if(strNeedValue_2.Length > 0) {
			m_txtCheckValue_2.text = strNeedValue_2;
		}
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetCheckValueShopClickEvent(int iBtn, OnClickEvent3 clickEvent, string strBtnName = "") {
		if(iBtn > -1 && iBtn < m_CheckValueShopClickEvent.Length) {
			// The callback gets the slider value rather than a tag, so TagIndex stays -1.
			m_CheckValueShopClickEvent[iBtn].TagIndex = -1;
			m_CheckValueShopClickEvent[iBtn].OnObjTagIndexClick = clickEvent;
			if(iBtn == (int)eCheckValueBtn.Confirm) {
				if(strBtnName.Length > 0) {
					m_txtCheckValueShopConfirm.text = strBtnName;
				}
				else {
					m_txtCheckValueShopConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
				}
			}
		}
	}

	private void ClearCheckValueShopClickEvent() {
		for(int i = 0, max = m_CheckValueShopClickEvent.Length; i < max; i++) {
			m_CheckValueShopClickEvent[i].TagIndex = -1;
			m_CheckValueShopClickEvent[i].OnObjTagIndexClick = null;
		}
		m_strCheckValueShopInfo = string.Empty;
	}

	/// <summary>
	/// 變更增減按鈕
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void CheckValueShopUIChangeClick(int iClickKey) {
		// Del lowers the value by 1 and any other key raises it, with the value held inside the
		// slider range. The text refresh below then also fires the Confirm slot.
		if(iClickKey == (int)eChangeValBtn.Del) {
			m_sderCheckValueShopBar.value--;
		}
		else {
			m_sderCheckValueShopBar.value++;
		}
		if(m_sderCheckValueShopBar.value < m_sderCheckValueShopBar.minValue) {
			m_sderCheckValueShopBar.value = m_sderCheckValueShopBar.minValue;
		}
		else if(m_sderCheckValueShopBar.value > m_sderCheckValueShopBar.maxValue) {
			m_sderCheckValueShopBar.value = m_sderCheckValueShopBar.maxValue;
		}
		ChangeValueShopClick();
	}

	/// <summary>
	/// 更換資訊
	/// 內容=道具描述+"%s"+選擇的數值
	/// </summary>
	public void ChangeValueShopClick(bool bUpdate = true) {
		// The text is refreshed on every call; the callback part is skipped only when bUpdate is
		// false.
		string strInfo = string.Format(m_strCheckValueShopInfo, m_sderCheckValueShopBar.value);
		m_txtCheckValueShopInfo.text = strInfo;
		// Each +/- step fires slot 2 (GMessage's update callback), without closing the dialog, so
		// the caller can update costs live through UpdateCheckValueShopNeedInfo.
		if(bUpdate) {
			CheckValueShopUIClickEvent((int)eInquiryBtn.Confirm);
		}
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void CheckValueShopUIClickEvent(int iClickKey) {
		// Only keys below slot 2 (close and confirm) dismiss the dialog. Slot 2 is fired for live
		// quantity updates, so it keeps the panel open.
		if(iClickKey < (int)eInquiryBtn.Confirm) {
			m_bClearAllReady = true;
		}
		// Each slot receives the current slider value truncated to int, whether or not it closes
		// the dialog.
		TouchEvent2 teClickEvent = m_CheckValueShopClickEvent[iClickKey];
		if(teClickEvent != null) {
			if(teClickEvent.OnObjTagIndexClick != null) {
				teClickEvent.OnObjTagIndexClick(gameObject, (int)(m_sderCheckValueShopBar.value));
			}
		}
	}
	#endregion

	#region PromptInquiryShop-Struct
	/// <summary>
	/// 系統問詢視窗道具CheckValueUse
	/// </summary>
	[System.Serializable]
	public struct PromptInquiryShop
	{
		#region Item Icon
		/// <summary>
		/// Widgets of the checkbox prompt dialog. They are resolved by name in
		/// UI001_PublicInquiry.OnLoadComplete when not assigned in the inspector.
		/// </summary>
		public RectTransform rtPromptInquiry;
		public Text txtInquiryTitle;
		public Text txtInquiryInfo;
		public RectTransform rtInquiryDemands;
		public Text txtInquiryNeedTitle;
		public Image imgInquiryNeedIcon;
		public Text txtInquiryNeedValue;
		public Toggle m_tglCheck;
		public Text m_txtCheck;
		public Button btnInquiryClose;
		public Button btnInquiryConfirm;
		public Text txtInquiryConfirm;
		public Button btnInquiryCancel;
		public Text txtInquiryCancel;
		/// <summary>
		/// Being an array, this is shared by any copy of the struct. Init sizes it to 3 when
		/// missing, and the outer InitBtnFunc fills its slots.
		/// </summary>
		public TouchEvent2[] ClickEvent;
		#endregion

		/// <summary>
		/// Dereferences rtPromptInquiry, so it fails if the panel was never found.
		/// </summary>
		public GameObject Panel {
			get { return this.rtPromptInquiry.gameObject; }
		}

		/// <summary>
		/// Keeps an existing array of any length; only a null array is replaced with three empty
		/// slots.
		/// </summary>
		public void Init() {
			if(ClickEvent == null) {
				ClickEvent = new TouchEvent2[3];
			}
		}
		/// <summary>
		/// 清除點擊按鈕觸發
		/// </summary>
		public void ClearPromptInquiryShopClickEvent() {
			// Resets every slot to tag -1 with no callback; each slot must already exist, which
			// InitBtnFunc ensures.
			for(int i = 0, max = ClickEvent.Length; i < max; i++) {
				ClickEvent[i].TagIndex = -1;
				ClickEvent[i].OnObjTagIndexClick = null;
			}
		}
		/// <summary>
		/// Puts the info text, checkbox and cost row back at fixed positions, undoing any
		/// SetPromptInquiryInfoPos call; Update calls it on every clear.
		/// </summary>
		public void ResetPos() {
			txtInquiryInfo.transform.localPosition = new Vector3(0, 32);
			m_tglCheck.transform.localPosition = new Vector3(-124, -68);
			rtInquiryDemands.transform.localPosition = new Vector3(0, -34);
		}
	}
	#endregion

	#region 系統問詢視窗EditAnnounce
	/// <summary>
	/// 系統問詢視窗CheckValueUse
	/// </summary>
	[System.Serializable]
	public struct EditAnnounce
	{
		public RectTransform rtEditAnnounce;
		public Button btnEditClose;
		public Text txtTitle;
		public InputField ifEditAnnounce;
		public Text txtEditPlaceholder;
		public Text txtPrecautions;
		public Button btnEditConfirm;
		public Text txtEditConfirm;

		/// <summary>
		/// Callback slots for the text-entry dialog; these use OnEditCharacterClick, which also
		/// receives the typed text.
		/// </summary>
		public TouchEvent2[] ClickEvent;

		public GameObject Panel {
			get { return this.rtEditAnnounce.gameObject; }
		}

		public string Title
		{
			get { return txtTitle.text; }
			set
			{
				txtTitle.text = value;
			}
		}

		public string EditPlaceholder
		{
			get { return txtEditPlaceholder.text; }
			set
			{
				txtEditPlaceholder.text = value;
			}
		}

		public string Precautions
		{
			get { return txtPrecautions.text; }
			set
			{
				txtPrecautions.text = value;
			}
		}

		/// <summary>
		/// Clearing also empties the input, placeholder and notes, so each SetEditAnnounce starts
		/// from a blank box.
		/// </summary>
		public void ClearEditAnnounceClickEvent() {
			ifEditAnnounce.text = string.Empty;
			// In Unity's InputField a character limit of 0 means no limit, so the cap from the
			// previous dialog is dropped.
			ifEditAnnounce.characterLimit = 0;
			EditPlaceholder = string.Empty;
			Precautions = string.Empty;

			for(int i = 0, max = ClickEvent.Length; i < max; i++) {
				ClickEvent[i].TagIndex = -1;
				ClickEvent[i].OnEditCharacterClick = null;
			}
		}

		/// <summary>
		/// The panel must be found first, because every later lookup searches under Panel, which
		/// dereferences rtEditAnnounce.
		/// </summary>
		public void OnLoadComplete(GameObject ObjBase,string NameBase) {
			if(this.rtEditAnnounce == null) {
				this.rtEditAnnounce = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
			}

			// Child names are fixed; the input field and confirm button are looked up under names
			// that differ from their field names.
			if(this.btnEditClose == null) {
				this.btnEditClose = ComponentUtil.GetComponentInChild<Button>(this.Panel, "btnEditClose");
			}
			if(this.txtTitle == null) {
				this.txtTitle = ComponentUtil.GetComponentInChild<Text>(this.Panel, "txtTitle");
			}
			if(this.ifEditAnnounce == null) {
				this.ifEditAnnounce = ComponentUtil.GetComponentInChild<InputField>(this.Panel, "ifBulletinEdit");
			}
			if(this.txtEditPlaceholder == null) {
				this.txtEditPlaceholder = ComponentUtil.GetComponentInChild<Text>(this.Panel, "Placeholder");
			}
			if(this.txtPrecautions == null) {
				this.txtPrecautions = ComponentUtil.GetComponentInChild<Text>(this.Panel, "txtPrecautions");
			}
			if(this.btnEditConfirm == null) {
				this.btnEditConfirm = ComponentUtil.GetComponentInChild<Button>(this.Panel, "btnBulletinEditConfirm");
			}
			if(this.txtEditConfirm == null) {
				this.txtEditConfirm = ComponentUtil.GetComponentInChild<Text>(this.Panel, "txtEditConfirm");
			}
		}

		/// <summary>
		/// Resets the title, input, placeholder and notes to empty and sets the confirm label to
		/// the default text key.
		/// </summary>
		public void Init() {
			//重置按鈕名稱
			txtTitle.text = string.Empty;
			ifEditAnnounce.text = string.Empty;
			string place = GText.Get(210022);//edit_Announce-placeholder
			txtEditPlaceholder.text = string.Empty;
			Precautions = string.Empty;
			// The constant is declared on the outer class; nested types can read its private
			// members.
			txtEditConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱

			// Allocates two slots only when the array is missing; InitBtnFunc fills them.
			if(ClickEvent == null) {
				ClickEvent = new TouchEvent2[2];
			}
		}
	}
	#endregion

	/// <summary>
	/// Resource name of this dialog prefab.
	/// </summary>
	public override string ResName {
		get { return "UI001"; }
	}

	void Start() {

	}

	/// <summary>
	/// Each reference is looked up only if the inspector left it null. The order matters: each
	/// container is resolved before the children searched under it, and Init runs last because it
	/// reads their positions.
	/// </summary>
	protected override void OnLoadComplete() {
		//問詢
		if(this.m_rtInquiry == null) {
			this.m_rtInquiry = ComponentUtil.GetComponent<RectTransform>("Inquiry");
		}
		if(this.m_txtInquiryTitle == null) {
			this.m_txtInquiryTitle = ComponentUtil.GetComponent<Text>("txtTitle");
		}
		if(this.m_txtInquiryInfo == null) {
			this.m_txtInquiryInfo = ComponentUtil.GetComponent<Text>("txtInquiryInfo");
		}
		if(this.m_btnInquiryClose == null) {
			this.m_btnInquiryClose = ComponentUtil.GetComponent<Button>("btnInquiryClose");
		}
		// When the confirm RectTransform is found here, its Button is taken from the same object,
		// so the lookup below is skipped.
		if(this.m_rtInquiryConfirm == null) {
			this.m_rtInquiryConfirm = ComponentUtil.GetComponent<RectTransform>("btnInquiryConfirm");
			this.m_btnInquiryConfirm = m_rtInquiryConfirm.GetComponent<Button>();
		}
		if(this.m_btnInquiryConfirm == null) {
			this.m_btnInquiryConfirm = ComponentUtil.GetComponent<Button>("btnInquiryConfirm");
		}
		if(this.m_txtInquiryConfirm == null) {
			this.m_txtInquiryConfirm = ComponentUtil.GetComponent<Text>("txtInquiryConfirm");
		}
		if(this.m_btnInquiryCancel == null) {
			this.m_btnInquiryCancel = ComponentUtil.GetComponent<Button>("btnInquiryCancel");
		}
		if(this.m_txtInquiryCancel == null) {
			this.m_txtInquiryCancel = ComponentUtil.GetComponent<Text>("txtInquiryCancel");
		}

		//checkValue
		if(this.m_rtCheckValue == null) {
			this.m_rtCheckValue = ComponentUtil.GetComponent<RectTransform>("CheckValue");
		}
		if(this.m_txtCheckValueTitle == null) {
			this.m_txtCheckValueTitle = ComponentUtil.GetComponent<Text>("txtCheckValueTitle");
		}
		if(this.m_txtCheckValueInfo == null) {
			this.m_txtCheckValueInfo = ComponentUtil.GetComponent<Text>("txtCheckValueInfo");
		}
		if(this.m_sderCheckValueBar == null) {
			this.m_sderCheckValueBar = ComponentUtil.GetComponent<Slider>("sderCheckValueBar");
		}
		if(this.m_btnCheckValueAdd == null) {
			this.m_btnCheckValueAdd = ComponentUtil.GetComponent<Button>("btnCheckValueAdd");
		}
		if(this.m_btnCheckValueDel == null) {
			this.m_btnCheckValueDel = ComponentUtil.GetComponent<Button>("btnCheckValueDel");
		}
		if(this.m_btnCheckValueClose == null) {
			this.m_btnCheckValueClose = ComponentUtil.GetComponent<Button>("btnCheckValueClose");
		}
		if(this.m_btnCheckValueConfirm == null) {
			this.m_btnCheckValueConfirm = ComponentUtil.GetComponent<Button>("btnCheckValueConfirm");
		}
		if(this.m_txtCheckValueConfirm == null) {
			this.m_txtCheckValueConfirm = ComponentUtil.GetComponent<Text>("txtCheckValueConfirm");
		}

		//問詢介面-商店
		if(this.m_rtInquiryShop == null) {
			// The shop dialog's children share names with the main inquiry's children, so they are
			// searched only under this panel.
			this.m_rtInquiryShop = ComponentUtil.GetComponentInChild<RectTransform>(this.gameObject, "InquiryShop");
		}
		if(this.m_txtInquiryShopTitle == null) {
			this.m_txtInquiryShopTitle = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShop.gameObject, "txtInquiryTitle");
		}
		if(this.m_txtInquiryShopInfo == null) {
			this.m_txtInquiryShopInfo = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShop.gameObject, "txtInquiryInfo");
		}
		//Demands_0,Demands_1
		for(int i = 0, max = this.m_rtInquiryShopDemands.Length; i < max; i++) {
			string strShopDemandsName = string.Format("Demands_{0}", i);
			if(this.m_rtInquiryShopDemands[i] == null) {
				this.m_rtInquiryShopDemands[i] = ComponentUtil.GetComponentInChild<RectTransform>(this.m_rtInquiryShop.gameObject, strShopDemandsName);
			}
		}
		//需求名稱
		for(int i = 0, max = this.m_txtInquiryShopNeedTitle.Length; i < max; i++) {
			if(this.m_txtInquiryShopNeedTitle[i] == null) {
				this.m_txtInquiryShopNeedTitle[i] = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShopDemands[i].gameObject, "txtNeedTitle");
			}
		}
		//需求物品
		for(int i = 0, max = this.m_imgInquiryShopNeedIcon.Length; i < max; i++) {
			if(this.m_imgInquiryShopNeedIcon[i] == null) {
				this.m_imgInquiryShopNeedIcon[i] = ComponentUtil.GetComponentInChild<Image>(this.m_rtInquiryShopDemands[i].gameObject, "imgNeedIcon");
			}
		}
		//需求數量
		for(int i = 0, max = this.m_txtInquiryShopNeedValue.Length; i < max; i++) {
			if(this.m_txtInquiryShopNeedValue[i] == null) {
				this.m_txtInquiryShopNeedValue[i] = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShopDemands[i].gameObject, "txtNeedValue");
			}
		}
		if(this.m_btnInquiryShopClose == null) {
			this.m_btnInquiryShopClose = ComponentUtil.GetComponentInChild<Button>(this.m_rtInquiryShop.gameObject, "btnInquiryClose");
		}
		if(this.m_btnInquiryShopConfirm == null) {
			this.m_btnInquiryShopConfirm = ComponentUtil.GetComponentInChild<Button>(this.m_rtInquiryShop.gameObject, "btnInquiryConfirm");
		}
		if(this.m_txtInquiryShopConfirm == null) {
			this.m_txtInquiryShopConfirm = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShop.gameObject, "txtInquiryConfirm");
		}
		if(this.m_btnInquiryShopCancel == null) {
			this.m_btnInquiryShopCancel = ComponentUtil.GetComponentInChild<Button>(this.m_rtInquiryShop.gameObject, "btnInquiryCancel");
		}
		if(this.m_txtInquiryShopCancel == null) {
			this.m_txtInquiryShopCancel = ComponentUtil.GetComponentInChild<Text>(this.m_rtInquiryShop.gameObject, "txtInquiryCancel");
		}

		//問詢介面-商店數量確認
		if(this.m_rtCheckValueShop == null) {
			this.m_rtCheckValueShop = ComponentUtil.GetComponent<RectTransform>("CheckValueShop");
		}
		if(this.m_txtCheckValueShopTitle == null) {
			this.m_txtCheckValueShopTitle = ComponentUtil.GetComponent<Text>("txtCheckValueShopTitle");
		}
		if(this.m_txtCheckValueShopInfo == null) {
			this.m_txtCheckValueShopInfo = ComponentUtil.GetComponent<Text>("txtCheckValueShopInfo");
		}
		if(this.m_sderCheckValueShopBar == null) {
			this.m_sderCheckValueShopBar = ComponentUtil.GetComponent<Slider>("sderCheckValueShopBar");
		}
		if(this.m_btnCheckValueShopAdd == null) {
			this.m_btnCheckValueShopAdd = ComponentUtil.GetComponent<Button>("btnCheckValueShopAdd");
		}
		if(this.m_btnCheckValueShopDel == null) {
			this.m_btnCheckValueShopDel = ComponentUtil.GetComponent<Button>("btnCheckValueShopDel");
		}
		// Rows here are named Demands_1 and Demands_2, starting at 1, unlike the shop prompt's
		// Demands_0.
		if(this.m_rtDemands_1 == null) {
			this.m_rtDemands_1 = ComponentUtil.GetComponentInChild<RectTransform>(this.m_rtCheckValueShop.gameObject, "Demands_1");
		}
		if(this.m_txtCheckNeed_1 == null) {
			this.m_txtCheckNeed_1 = ComponentUtil.GetComponentInChild<Text>(this.m_rtDemands_1.gameObject, "txtCheckNeed_1");
		}
		if(this.m_imgNeedIcon_1 == null) {
			this.m_imgNeedIcon_1 = ComponentUtil.GetComponentInChild<Image>(this.m_rtDemands_1.gameObject, "imgNeedIcon_1");
		}
		if(this.m_txtCheckValue_1 == null) {
			this.m_txtCheckValue_1 = ComponentUtil.GetComponentInChild<Text>(this.m_rtDemands_1.gameObject, "txtCheckValue_1");
		}
		if(this.m_rtDemands_2 == null) {
			this.m_rtDemands_2 = ComponentUtil.GetComponentInChild<RectTransform>(this.m_rtCheckValueShop.gameObject, "Demands_2");
		}
		if(this.m_txtCheckNeed_2 == null) {
			this.m_txtCheckNeed_2 = ComponentUtil.GetComponentInChild<Text>(this.m_rtDemands_2.gameObject, "txtCheckNeed_2");
		}
		if(this.m_imgNeedIcon_2 == null) {
			this.m_imgNeedIcon_2 = ComponentUtil.GetComponentInChild<Image>(this.m_rtDemands_2.gameObject, "imgNeedIcon_2");
		}
		if(this.m_txtCheckValue_2 == null) {
			this.m_txtCheckValue_2 = ComponentUtil.GetComponentInChild<Text>(this.m_rtDemands_2.gameObject, "txtCheckValue_2");
		}
		if(this.m_btnCheckValueShopClose == null) {
			this.m_btnCheckValueShopClose = ComponentUtil.GetComponent<Button>("btnCheckValueShopClose");
		}
		if(this.m_btnCheckValueShopConfirm == null) {
			this.m_btnCheckValueShopConfirm = ComponentUtil.GetComponent<Button>("btnCheckValueShopConfirm");
		}
		if(this.m_txtCheckValueShopConfirm == null) {
			this.m_txtCheckValueShopConfirm = ComponentUtil.GetComponent<Text>("txtCheckValueShopConfirm");
		}

		//PromptInquiryShop
		if(this.m_PromptInquiryShop.rtPromptInquiry == null) {
			this.m_PromptInquiryShop.rtPromptInquiry = ComponentUtil.GetComponentInChild<RectTransform>(this.gameObject, "PromptInquiry");
		}
		GameObject BackPromptInquiry = this.m_PromptInquiryShop.rtPromptInquiry.gameObject;
		if(this.m_PromptInquiryShop.txtInquiryTitle == null) {
			this.m_PromptInquiryShop.txtInquiryTitle = ComponentUtil.GetComponentInChild<Text>(BackPromptInquiry, "txtInquiryTitle");
		}
		if(this.m_PromptInquiryShop.txtInquiryInfo == null) {
			this.m_PromptInquiryShop.txtInquiryInfo = ComponentUtil.GetComponentInChild<Text>(BackPromptInquiry, "txtInquiryInfo");
		}
		if(this.m_PromptInquiryShop.rtInquiryDemands == null) {
			this.m_PromptInquiryShop.rtInquiryDemands = ComponentUtil.GetComponentInChild<RectTransform>(BackPromptInquiry, "Demands");
		}
		GameObject BackInquiryDemands = this.m_PromptInquiryShop.rtInquiryDemands.gameObject;
		if(this.m_PromptInquiryShop.txtInquiryNeedTitle == null) {
			this.m_PromptInquiryShop.txtInquiryNeedTitle = ComponentUtil.GetComponentInChild<Text>(BackInquiryDemands, "txtNeedTitle");
		}
		if(this.m_PromptInquiryShop.imgInquiryNeedIcon == null) {
			this.m_PromptInquiryShop.imgInquiryNeedIcon = ComponentUtil.GetComponentInChild<Image>(BackInquiryDemands, "imgNeedIcon");
		}
		if(this.m_PromptInquiryShop.txtInquiryNeedValue == null) {
			this.m_PromptInquiryShop.txtInquiryNeedValue = ComponentUtil.GetComponentInChild<Text>(BackInquiryDemands, "txtNeedValue");
		}
		if(this.m_PromptInquiryShop.m_tglCheck == null) {
			this.m_PromptInquiryShop.m_tglCheck = ComponentUtil.GetComponentInChild<Toggle>(BackPromptInquiry, "tglCheck");
		}
		if(this.m_PromptInquiryShop.m_txtCheck == null) {
			this.m_PromptInquiryShop.m_txtCheck = ComponentUtil.GetComponentInChild<Text>(BackPromptInquiry, "txtCheck");
		}
		if(this.m_PromptInquiryShop.btnInquiryClose == null) {
			this.m_PromptInquiryShop.btnInquiryClose = ComponentUtil.GetComponentInChild<Button>(BackPromptInquiry, "btnInquiryClose");
		}
		if(this.m_PromptInquiryShop.btnInquiryConfirm == null) {
			this.m_PromptInquiryShop.btnInquiryConfirm = ComponentUtil.GetComponentInChild<Button>(BackPromptInquiry, "btnInquiryConfirm");
		}
		if(this.m_PromptInquiryShop.txtInquiryConfirm == null) {
			this.m_PromptInquiryShop.txtInquiryConfirm = ComponentUtil.GetComponentInChild<Text>(BackPromptInquiry, "txtInquiryConfirm");
		}
		if(this.m_PromptInquiryShop.btnInquiryCancel == null) {
			this.m_PromptInquiryShop.btnInquiryCancel = ComponentUtil.GetComponentInChild<Button>(BackPromptInquiry, "btnInquiryCancel");
		}
		if(this.m_PromptInquiryShop.txtInquiryCancel == null) {
			this.m_PromptInquiryShop.txtInquiryCancel = ComponentUtil.GetComponentInChild<Text>(BackPromptInquiry, "txtInquiryCancel");
		}

		//EditAnnounce
		if(this.m_EditAnnounce.rtEditAnnounce == null) {
			this.m_EditAnnounce.OnLoadComplete(gameObject, "EditAnnounce");
		}


		// Must follow all lookups, since Init reads positions and widths from the resolved
		// widgets.
		Init();
	}

	/// <summary>
	/// Creates an empty TouchEvent2 in each null slot of all six callback arrays, so the Set and
	/// Clear methods can write TagIndex and the callbacks without null checks.
	/// </summary>
	protected override void InitBtnFunc() {
		for(int i = 0, max = m_ClickEvent.Length; i < max; i++) {
			if(m_ClickEvent[i] == null) {
				m_ClickEvent[i] = new TouchEvent2();
			}
		}
		for(int i = 0, max = m_CheckValueClickEvent.Length; i < max; i++) {
			if(m_CheckValueClickEvent[i] == null) {
				m_CheckValueClickEvent[i] = new TouchEvent2();
			}
		}
		for(int i = 0, max = m_ShopClickEvent.Length; i < max; i++) {
			if(m_ShopClickEvent[i] == null) {
				m_ShopClickEvent[i] = new TouchEvent2();
			}
		}
		for(int i = 0, max = m_CheckValueShopClickEvent.Length; i < max; i++) {
			if(m_CheckValueShopClickEvent[i] == null) {
				m_CheckValueShopClickEvent[i] = new TouchEvent2();
			}
		}
		// The two struct arrays are iterated by length, so each must already exist, either from
		// serialization or from the structs' Init.
		for(int i = 0, max = m_PromptInquiryShop.ClickEvent.Length; i < max; i++) {
			if(m_PromptInquiryShop.ClickEvent[i] == null) {
				m_PromptInquiryShop.ClickEvent[i] = new TouchEvent2();
			}
		}
		for(int i = 0, max = m_EditAnnounce.ClickEvent.Length; i < max; i++) {
			if(m_EditAnnounce.ClickEvent[i] == null) {
				m_EditAnnounce.ClickEvent[i] = new TouchEvent2();
			}
		}
	}

	#region Init

	/// <summary>
	/// Captures the layout defaults that later calls move away from and restore to, so it has to
	/// run before any dialog is filled.
	/// </summary>
	void Init() {
		//問詢
		if(this.m_rtInquiryConfirm != null) {
			// Captured only when the confirm button was found; otherwise the default stays zero
			// and CheckInquiryUI would place buttons at the origin.
			this.m_verConfirmBtnDeftPos = this.m_rtInquiryConfirm.localPosition;
		}

		// Uses the current laid-out width, so any width change made before this call would become
		// the default.
		this.m_InquiryInfoDefWidth = this.m_txtInquiryInfo.rectTransform.rect.width;

		//問詢商店
		this.m_verInquiryShopOneDemandsPos = (this.m_rtInquiryShopDemands[0].localPosition + this.m_rtInquiryShopDemands[1].localPosition) * 0.5f;
		this.m_verInquiryShopTwoDemandsPos = this.m_rtInquiryShopDemands[0].localPosition;

		//商店數量選擇
		this.m_verCheckValueOneDemandsPos = (this.m_rtDemands_1.localPosition + this.m_rtDemands_2.localPosition) * 0.5f;
		this.m_verCheckValueTwoDemandsPos = this.m_rtDemands_1.localPosition;

		// Called through the field, so the allocated ClickEvent array is stored in the struct held
		// by this component.
		m_PromptInquiryShop.Init();

		m_EditAnnounce.Init();

		m_bClearAllReady = false;
	}
	#endregion

	protected override void OnShow(bool show) {
	}

	/// <summary>
	/// 系統問詢六個視窗位置
	/// </summary>
	/// <param name="iShowType">開啟問詢視窗類型</param>
	public void ShowWindows(int iShowType) {
		// Exactly one panel matches a known type; any other value hides all six panels but still
		// opens the layer.
		m_rtInquiry.gameObject.SetActive(iShowType == (int)UIType.CheckValueInquiry);
		m_rtCheckValue.gameObject.SetActive(iShowType == (int)UIType.CheckValueUse);
		m_rtInquiryShop.gameObject.SetActive(iShowType == (int)UIType.CheckValueInquiryShop);
		m_rtCheckValueShop.gameObject.SetActive(iShowType == (int)UIType.CheckValueShop);
		m_PromptInquiryShop.Panel.SetActive(iShowType == (int)UIType.PromptInquiryShop);
		m_EditAnnounce.Panel.SetActive(iShowType == (int)UIType.EditAnnounce);

		// Opens the Middle layer only when it is hidden, so switching between dialogs does not
		// reopen it; Update closes it once the flag is raised.
		if(!MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUILocate.Middle)) {
			MonoSingleton<UGUIManager>.Inst.OpenUI((int)EUILocate.Middle);
		}
	}

	#region PromptInquiryShop-Func
	/// <summary>
	/// 設定提示問詢資訊
	/// </summary>
	/// <param name="strTitle">標題</param>
	/// <param name="strInfo">問詢內容</param>
	/// <param name="strNeedTitle">需求名稱</param>
	/// <param name="spNeedIcon">需求圖示</param>
	/// <param name="strNeedValue">需求數量</param>
	/// <param name="strCheckTitle">勾選框文字</param>
	public void SetPromptInquiryShop(string strTitle, string strInfo, string strNeedTitle, Sprite spNeedIcon, string strNeedValue, string strCheckTitle) {
		// Same guard as the other setters: an empty title skips everything, and only non-empty
		// values overwrite the widgets.
		if(strTitle != null && strTitle.Length > 0) {
			m_PromptInquiryShop.txtInquiryTitle.text = strTitle;
			if(strInfo.Length > 0) {
				m_PromptInquiryShop.txtInquiryInfo.text = strInfo;
			}
			if(strNeedTitle.Length > 0) {
				m_PromptInquiryShop.txtInquiryNeedTitle.text = strNeedTitle;
			}
			if(spNeedIcon != null) {
				m_PromptInquiryShop.imgInquiryNeedIcon.sprite = spNeedIcon;
			}
			if(strNeedValue.Length > 0) {
				m_PromptInquiryShop.txtInquiryNeedValue.text = strNeedValue;
			}
			// An empty checkbox caption falls back to a fixed text key instead of keeping the
			// previous caption.
			if(strCheckTitle.Length > 0) {
				m_PromptInquiryShop.m_txtCheck.text = strCheckTitle;
			}
			else {
				m_PromptInquiryShop.m_txtCheck.text = GText.Get(21322);
			}

			// The cost row is shown only when a cost value is given; the icon and title alone do
			// not show it.
			m_PromptInquiryShop.rtInquiryDemands.gameObject.SetActive(strNeedValue.Length > 0);
			// The checkbox starts unticked on every open, so the +1000 offset in the click handler
			// applies only when ticked during this dialog.
			m_PromptInquiryShop.m_tglCheck.isOn = false;

			m_bClearAllReady = false;
			ShowWindows((int)UIType.PromptInquiryShop);
		}
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetPromptInquiryShopClickEvent(int iBtn, OnClickEvent3 clickEvent, int iReturnKey, string strBtnName = "") {
		// Out-of-range slots get no callback, but the label checks below still run whenever iBtn
		// matches Cancel or Confirm.
		if(iBtn > -1 && iBtn < m_PromptInquiryShop.ClickEvent.Length) {
			m_PromptInquiryShop.ClickEvent[iBtn].TagIndex = iReturnKey;
			m_PromptInquiryShop.ClickEvent[iBtn].OnObjTagIndexClick = clickEvent;
		}
		if(iBtn == (int)eInquiryBtn.Cancel) {
			if(strBtnName.Length > 0) {
				m_PromptInquiryShop.txtInquiryCancel.text = strBtnName;
			}
			else {
				m_PromptInquiryShop.txtInquiryCancel.text = GText.Get(m_uiCancelNum);//問詢視窗-變更取消按鈕名稱
			}
			m_PromptInquiryShop.btnInquiryCancel.gameObject.SetActive(true);
		}
		if(iBtn == (int)eInquiryBtn.Confirm) {
			if(strBtnName.Length > 0) {
				m_PromptInquiryShop.txtInquiryConfirm.text = strBtnName;
			}
			else {
				m_PromptInquiryShop.txtInquiryConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
			}
		}
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void PromptInquiryShopUIClickEvent(int iClickKey) {
		// Every slot closes the prompt on the next Update unless the callback opens another
		// dialog.
		m_bClearAllReady = true;

		TouchEvent2 teClickEvent = m_PromptInquiryShop.ClickEvent[iClickKey];

		int iTagIndex = teClickEvent.TagIndex;
		// For slots after Close, a ticked checkbox adds 1000 to the returned tag: tag 5 with the
		// box ticked arrives as 1005, while the close slot always returns its plain tag.
		if(iClickKey > (int)eInquiryBtn.Close) {
			if(m_PromptInquiryShop.m_tglCheck.isOn)
				iTagIndex += 1000;
		}

		if(teClickEvent != null) {
			if(teClickEvent.OnObjTagIndexClick != null) {
				teClickEvent.OnObjTagIndexClick(gameObject, iTagIndex);
			}
		}
	}

	/// <summary>
	/// Moves the prompt's info text, checkbox and cost row; ResetPos puts them back at fixed
	/// positions when the dialog is cleared.
	/// </summary>
	public void SetPromptInquiryInfoPos(Vector3 infoPos, Vector3 tglPos, Vector3 demandsPos) {
		m_PromptInquiryShop.txtInquiryInfo.transform.localPosition = infoPos;
		m_PromptInquiryShop.m_tglCheck.transform.localPosition = tglPos;
		m_PromptInquiryShop.rtInquiryDemands.transform.localPosition = demandsPos;
	}
	#endregion

	#region 道具輸入
	/// <summary>
	/// 設定輸入資訊 不超過 title 8
	/// </summary>
	/// <param name="Title">標題</param>
	/// <param name="EditInfo">輸入內容欄說明</param>
	/// <param name="CharacterLimit">限制輸入長度</param>
	/// <param name="EditPlaceholder">輸入格的空值文字</param>
	/// <param name="Precautions">注意事項</param>
	public void SetEditAnnounce(string Title, string EditInfo, int CharacterLimit, string EditPlaceholder, string Precautions) {
		// EditInfo pre-fills the input, and CharacterLimit caps its length, with 0 meaning
		// unlimited. An empty title skips the call.
		if(Title != null && Title.Length > 0) {
			m_EditAnnounce.Title = Title;
			m_EditAnnounce.ifEditAnnounce.text = EditInfo;
			m_EditAnnounce.ifEditAnnounce.characterLimit = CharacterLimit;
			m_EditAnnounce.EditPlaceholder = EditPlaceholder;
			m_EditAnnounce.Precautions = Precautions;
			
			m_bClearAllReady = false;
			ShowWindows((int)UIType.EditAnnounce);
		}
	}

	/// <summary>
	/// 按鈕按下後的觸發事件
	/// </summary>
	/// <param name="iBtn">按下更換值的按鈕索引</param>
	/// <param name="clickEvent">觸發事件</param>
	public void SetEditAnnounceClickEvent(int iBtn, OnClickEvent4 clickEvent, int iReturnKey, string strBtnName = "") {
		// iReturnKey is stored as the tag passed back with the text; only the confirm slot gets a
		// label change, keyed on the picker's Confirm value.
		if(iBtn > -1 && iBtn < m_EditAnnounce.ClickEvent.Length) {
			m_EditAnnounce.ClickEvent[iBtn].TagIndex = iReturnKey;
			m_EditAnnounce.ClickEvent[iBtn].OnEditCharacterClick = clickEvent;
		}
		if(iBtn == (int)eCheckValueBtn.Confirm) {
			if(strBtnName.Length > 0) {
				m_EditAnnounce.txtEditConfirm.text = strBtnName;
			}
			else {
				m_EditAnnounce.txtEditConfirm.text = GText.Get(m_uiConfirmNum);//問詢視窗-變更確認按鈕名稱
			}
		}
	}

	/// <summary>
	/// 點擊按鈕觸發事件
	/// </summary>
	/// <param name="iClickKey">點擊按鈕索引</param>
	public void EditAnnounceUIClickEvent(int iClickKey) {
		// The flag is raised before the callback, as in the other handlers, so a follow-up dialog
		// opened from it keeps the layer open.
		m_bClearAllReady = true;
		TouchEvent2 teClickEvent = m_EditAnnounce.ClickEvent[iClickKey];

		int iTagIndex = teClickEvent.TagIndex;
		string strText = m_EditAnnounce.ifEditAnnounce.text;
		// An empty entry sends the placeholder text in its place, so the callback never receives
		// an empty string unless the placeholder is empty too.
		if(string.IsNullOrEmpty(strText))
			strText = m_EditAnnounce.EditPlaceholder;

		if(teClickEvent != null) {
			if(teClickEvent.OnEditCharacterClick != null) {
				teClickEvent.OnEditCharacterClick(gameObject, iTagIndex, strText);
			}
		}
	}
	#endregion
}
