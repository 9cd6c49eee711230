/*
 * Displays the figures held by MidasTouchSys: price per use, money gained per use, used/max count,
 * the multi-use text and a VIP crit line. It also routes the single and multiple purchase buttons
 * into that system. UpdateUI refreshes every field each time the page is shown; the VIP line is
 * filled later through a VipSys callback. Both purchase paths set MidasTouchKind before
 * CheckCountEnough runs. When the count check fails they call CheckGotoUI083 instead of buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI085_MidasTouch : BaseUGUI
{
	[SerializeField]
	private Text Count;

	[SerializeField]
	private Text GoldMoney;

	[SerializeField]
	private Text Money;

	[SerializeField]
	private Text PluraTimes;

	[SerializeField]
	private Text Infomation;

	private void SetGoldMoney()
	{
		GoldMoney.text = Singleton<MidasTouchSys>.Inst.PriceOneTime.ToString();
	}

	private void SetMoney()
	{
		Money.text = Singleton<MidasTouchSys>.Inst.OneTimeMoney.ToString();
	}

	private void SetCount()
	{
		// The count is inserted as one "now/max" string, e.g. "2/10", into text 28089.
		Count.text = string.Format(GText.Get(28089u), Singleton<MidasTouchSys>.Inst.NowCount.ToString() + "/" + Singleton<MidasTouchSys>.Inst.MaxCount.ToString());
	}

	private void SetPluraTimes()
	{
		PluraTimes.text = string.Format(GText.Get(21283u), Singleton<MidasTouchSys>.Inst.PluralTimes.ToString());
	}

	private void SetInfomation()
	{
		// The info line stays as it was until VipSys answers and UpdateVipData runs.
		Singleton<VipSys>.Inst.GetVipInfo(UpdateVipData);
	}

	private void UpdateVipData(byte lv, uint nowexp, uint nextexp, uint maxexp)
	{
		// Uses only the VIP level from the callback, next to the current crit value from
		// MidasTouchSys.
		Infomation.text = string.Format(GText.Get(38232u), lv, Singleton<MidasTouchSys>.Inst.NowVIPCrit);
	}

	public void Close()
	{
		MonoSingleton<UGUIManager>.Inst.LastPage();
	}

	public void OneTime()
	{
		// The one-time mode is recorded first, so the following checks act on it.
		Singleton<MidasTouchSys>.Inst.MidasTouchKind = MidasTouchSys.eMidasTouch.OneTime;
		if (Singleton<MidasTouchSys>.Inst.CheckCountEnough())
		{
			Singleton<MidasTouchSys>.Inst.CheckOneTime();
		}
		else
		{
			Singleton<MidasTouchSys>.Inst.CheckGotoUI083();
		}
	}

	public void PluralTimes()
	{
		// The multi-use price is queried first. Nothing else happens until QueryPluralPrice is
		// called back.
		Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.MidasTouchPluralTimes, QueryPluralPrice);
	}

	private void QueryPluralPrice(bool success, EUISell[] id)
	{
		// On a failed query nothing changes: price and kind keep their previous values.
		if (success)
		{
			Singleton<MidasTouchSys>.Inst.PricePluralTimes = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MidasTouchPluralTimes);
			Singleton<MidasTouchSys>.Inst.MidasTouchKind = MidasTouchSys.eMidasTouch.PluralTimes;
			if (Singleton<MidasTouchSys>.Inst.CheckCountEnough())
			{
				Singleton<MidasTouchSys>.Inst.CheckPluralTimes();
			}
			else
			{
				Singleton<MidasTouchSys>.Inst.CheckGotoUI083();
			}
		}
	}

	public void UpdateUI()
	{
		SetGoldMoney();
		SetMoney();
		SetCount();
		SetPluraTimes();
		SetInfomation();
	}

	protected override void OnShow(bool isShow)
	{
		if (isShow)
		{
			UpdateUI();
		}
	}

	/// <summary>
	/// The resource name is taken from this object's own name.
	/// </summary>
	public override string ResName => base.name;
}
