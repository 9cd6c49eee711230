/*
 * Loads prices, money amounts and use counts for two sell kinds, opens the Midas Touch page, and
 * runs its one-time and plural purchases. OpenUI queries UIConsumeSys, QueryMidastouchFirst stores
 * the next prices and amounts and then asks RoleCountSys for counts, and RoleCountQueryFirst
 * stores those counts before opening the page. After a successful purchase the same two queries
 * run again through QueryMidastouch and RoleCountQuery, which refresh the page that is already
 * open. The public fields are the shared state the UI reads between these callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
//==============================================
//	模組：點石成金系統[MidasTouchSys]
//==============================================
public class MidasTouchSys : Singleton<MidasTouchSys>
{
	public byte NowVIPCrit;
	public byte NowCount;
	public byte MaxCount;
	public byte Chances;
	public uint PriceOneTime;
	public uint PricePluralTimes;
	public uint OneTimeMoney;
	public uint PluralTimesMoney;
	public MidasTouchSys.eMidasTouch MidasTouchKind;

	/// <summary>
	/// Both sell kinds are queried together, and the callbacks read each result by its sell kind
	/// rather than by its position.
	/// </summary>
	private readonly EUISell[] MidasTouchEnum = new EUISell[2] {
		EUISell.MidasTouchOneTime,
		EUISell.MidasTouchPluralTimes
	};

	/// <summary>
	/// Role count ids for the use counter and the crit entry. The count callbacks index the reply
	/// by these same values, so both must be present or the dictionary lookup throws.
	/// </summary>
	ushort[] VIP_Crit = new ushort[]{
		(byte)ERoleCount.MidasTouch,
		(byte)ERoleCount.MidasTouchCrit
	};

	/// <summary> 模組專用物件：UI──點石成金UI</summary>
	public UI085_MidasTouch UI { get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.MidasTouch) as UI085_MidasTouch; } }

	/// <summary> 使用點石成的的剩餘可使用次數 </summary>
	public int PluralTimes { get { return MaxCount - NowCount; } }

	public void OpenUI() {
		Singleton<UIConsumeSys>.Inst.Send_UIQuery(MidasTouchEnum, QueryMidastouchFirst);
	}

	void QueryMidastouchFirst(bool success, EUISell[] id) {
		if (success) {
			PriceOneTime = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchOneTime);
			PricePluralTimes = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchPluralTimes);

			OneTimeMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.MidasTouchOneTime);
			PluralTimesMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.MidasTouchPluralTimes);

			Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(VIP_Crit, RoleCountQueryFirst);
		}
	}

	// 請求回復訊息
	void RoleCountQueryFirst(bool success, Dictionary<ushort, sRoleCountInfo> infoAy) {
		if(success ) {
			// The crit value is taken from the Max of the crit entry, not from its Now.
			NowCount = infoAy[(byte)ERoleCount.MidasTouch].Now;
			MaxCount = infoAy[(byte)ERoleCount.MidasTouch].Max;
			NowVIPCrit = infoAy[(byte)ERoleCount.MidasTouchCrit].Max;
			
			// The page opens only after both queries succeed, so a failure at either step shows
			// nothing.
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.MidasTouch);
		}
	}

	void QueryMidastouch(bool success, EUISell[] id)
	{
		if (success)
		{
			PriceOneTime = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchOneTime);
			PricePluralTimes = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchPluralTimes);

			OneTimeMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.MidasTouchOneTime);
			PluralTimesMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.MidasTouchPluralTimes);

			Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(VIP_Crit, RoleCountQuery);
		}
	}

	// 請求回復訊息
	void RoleCountQuery(bool success, Dictionary<ushort, sRoleCountInfo> infoAy) {
		if (success) {
			NowCount = infoAy[(byte)ERoleCount.MidasTouch].Now;
			MaxCount = infoAy[(byte)ERoleCount.MidasTouch].Max;
			NowVIPCrit = infoAy[(byte)ERoleCount.MidasTouchCrit].Max;

			PricePluralTimes = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchPluralTimes);

			PluralTimesMoney = Singleton<UIConsumeSys>.Inst.GetUIConsumerShaed(EUISell.MidasTouchPluralTimes);

			// Unlike the first path, this redraws the page that is already open.
			UI.UpdateUI();
		}
	}

	public void CheckOneTime()
	{
		BuyMidasTouchOneTimeProtocol();
	}
	public void CheckPluralTimes()
	{
		// Only the plural purchase asks for confirmation. The text shows the price and
		// PluralTimes, which is MaxCount minus NowCount computed as an int, so 10 and 3 give 7.
		// The confirm button calls BuyPluralTimesProtocol.
		Singleton<GMessage>.Inst.ShowMessageBox(
			GText.Get(20330),
			string.Format(GText.Get(21282), PricePluralTimes, PluralTimes),
			null, 0, null,0, string.Empty, BuyPluralTimesProtocol, 0, string.Empty, TextAnchor.MiddleCenter);
	}
	
	public void CheckGotoUI083()
	{
		Singleton<VipSys>.Inst.GetVipInfo(GetVipCallback);
	}
	/// <summary>
	/// Players already at the top VIP level get only a notice. Everyone else gets a box whose
	/// confirm button opens the VIP page through GotoUI083.
	/// </summary>
	void GetVipCallback(byte lv, uint nowexp, uint nextexp, uint maxexp) {
		if (lv == Singleton<VipSys>.Inst.Max_PlayVip) {
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice_paopao, GText.Get(210167));
			return;
		}
		else {
			Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20330), GText.Get(28087), null, 0, null, 0, string.Empty,(obj, num) => GotoUI083(obj, num), 0, GText.Get(20004), TextAnchor.MiddleCenter);
			return;
		}
	}

	void GotoUI083(GameObject Obj,int tagIndex)
	{
		MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
	}

	void BuyMidasTouchOneTimeProtocol()
	{
		// SendBufToTemp is called before TempBuf is handed to Send_UIConsume. Keep this order.
		TPacket.SendBufToTemp();

		Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.MidasTouchOneTime, TPacket.TempBuf, UpdateMidasTouchOneTime);
	}

	void UpdateMidasTouchOneTime(bool success, EUISell id)
	{
		// The id check ignores replies for the other sell kind. A failure here shows no message.
		if(success && id == EUISell.MidasTouchOneTime) {
			Singleton<UIConsumeSys>.Inst.Send_UIQuery(MidasTouchEnum, QueryMidastouch);
			//重新都一次，以免出現異常的狀況
			UI.UpdateUI();
		}
	}

	void BuyPluralTimesProtocol(GameObject Obj, int Num)
	{
		TPacket.SendBufToTemp();

		Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.MidasTouchPluralTimes, TPacket.TempBuf, UpdatePluralTimes);
	}

	void UpdatePluralTimes(bool success, EUISell id)
	{
		// Unlike the one-time path, a failure or a reply for another sell id shows a notice.
		if (success && id == EUISell.MidasTouchPluralTimes)
		{
			Singleton<UIConsumeSys>.Inst.Send_UIQuery(MidasTouchEnum, QueryMidastouch);
			//重新都一次，以免出現異常的狀況
			UI.UpdateUI();
		}
		else
		{
			//報錯了
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice_paopao, GText.Get(36203));
		}
	}

	public bool CheckCountEnough()
	{
		// Returns true only while NowCount is below MaxCount, so 10 used of 10 means no uses are
		// left.
		if(MaxCount <= NowCount)
			return false;
		else
			return true;
	}

	public enum eMidasTouch
	{
		OneTime,
		PluralTimes
	}
}
