/*
 * Shows the player's VIP page: current and next level names, the experience still needed, a
 * progress bar and a one-row scroll list of per-level entries. OnLoadComplete must run first so
 * the scroll list holds one entry per level up to Max_PlayVip. On every show, ReSetUI blanks the
 * widgets and asks VipSys for VIP info; GetVipCallback later fills them in and scrolls the list to
 * the player's level. The previous and next buttons step the list relative to its current item.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI083_VIPMessage : BaseUGUI
{   
    public RawImage UIIcon;
    public Text NowLvName;
    public Text NextLvName;
    public Text NextLvValue;
    public Text NextLvBarValue;
    public Image LvBar;
    [SerializeField] private InfiniteScrollSys mScrollSys;

	public UI083_VIPMessage()
	{
	}

	public void OnClick_CloseUI()
	{
		MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
	}

	public void OnClick_LastUI()
	{
		MonoSingleton<UGUIManager>.Inst.LastPage();
	}

	public void OnClick_NextLv()
	{
		// The two buttons pass targets two apart: if NowItemNo() returns 3, this passes 5 and
		// OnClick_LastLv passes 3. Targets above Max_PlayVip are ignored.
		int num = mScrollSys.NowItemNo() + 2;
		if (num > Singleton<VipSys>.Inst.Max_PlayVip)
		{
			return;
		}
		mScrollSys.MoveToSomeOneForMutil(1, num);
		mScrollSys.RefreshData();
	}

	public void OnClick_LastLv()
	{
		int num = mScrollSys.NowItemNo();
		// Stops at the start of the list, when NowItemNo() is zero or below.
		if (num <= 0)
		{
			return;
		}
		mScrollSys.MoveToSomeOneForMutil(1, num);
		mScrollSys.RefreshData();
	}

	public void OnClick_OpenPurchase()
	{
		Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
	}

	public void GetVipCallback(byte lv, uint nowexp, uint nextexp, uint maxexp)
	{
		// The next level is clamped to the cap. With lv 4 and Max_PlayVip 10 it is 5; at lv 10 it
		// stays 10.
		byte b = (byte)Mathf.Min((int)(lv + 1), (int)Singleton<VipSys>.Inst.Max_PlayVip);
		float num = (float)nowexp;
		float num2 = (float)nextexp;
		LvBar.fillAmount = 0f;
		NowLvName.text = GFunction.GetVipName(lv);
		GFunction.SetVipNameColor(lv, NowLvName);
		if (lv < Singleton<VipSys>.Inst.Max_PlayVip)
		{
			// Experience still needed. For example, nowexp 300 and nextexp 500 give 200.
			uint num3 = nextexp - nowexp;
			InfoActive(true);
			NextLvName.text = GFunction.GetVipName(b);
			// The label shifts right 12 units per digit of the remaining amount. For 200 (3
			// digits) x = 128 + 36 = 164.
			NextLvName.rectTransform.anchoredPosition = new Vector2((float)(128 + num3.ToString().Length * 12), 132f);
			GFunction.SetVipNameColor(b, NextLvName);
			NextLvValue.text = string.Format(GText.Get(20418u, new string[0]), num3);
			NextLvBarValue.text = string.Format(GText.Get(20146u, new string[0]), nowexp, nextexp);
			// This is the fraction of the way to nextexp: 300 / 500 fills 0.6 of the bar.
			LvBar.fillAmount = num / num2;
			// Scrolls to at least entry 1, so a level-0 player still lands on the first entry.
			ResetScrollGroup((byte)Mathf.Max((int)lv, 1));
			NextLvValue.gameObject.SetActive(true);
		}
		else
		{
			// At the cap there is no next level, so its labels are hidden and the bar shows
			// maxexp/maxexp, full.
			InfoActive(false);
			NextLvBarValue.text = string.Format(GText.Get(20146u, new string[0]), maxexp, maxexp);
			LvBar.fillAmount = 1f;
			ResetScrollGroup(lv);
		}
	}

	private void InfoActive(bool active)
	{
		NextLvName.gameObject.SetActive(active);
		NextLvValue.gameObject.SetActive(active);
	}

	public void ReSetUI()
	{
        TextureManager.Load("T_040", UIIcon, true);
		NowLvName.text = string.Empty;
		NextLvName.text = string.Empty;
		NextLvBarValue.text = string.Empty;
		LvBar.fillAmount = 0f;
		NextLvValue.gameObject.SetActive(false);
		// The callback may arrive later, so the widgets are blanked first to avoid showing values
		// from an earlier visit.
		Singleton<VipSys>.Inst.GetVipInfo(new VipSys.VipInfoCallback(GetVipCallback));
	}

	private void ResetScrollGroup(byte lv)
	{
		mScrollSys.MoveToSomeOneForMutil(1, (int)lv);
		mScrollSys.RefreshData();
	}

	protected override void OnLoadComplete()
	{
		// Builds one row holding Max_PlayVip items. The next and previous buttons rely on this
		// bound.
		mScrollSys.Init();
		mScrollSys.OneRowMuitItemExpand(1, (int)Singleton<VipSys>.Inst.Max_PlayVip);
	}

	protected override void OnShow(bool isShow)
	{
		if (isShow)
		{
			ReSetUI();
		}
	}

	/// <summary>
	/// Opening with page arguments reloads the VIP data the same way a plain show does.
	/// </summary>
	protected override void OnShow(int[] pageAy)
	{
		ReSetUI();
	}

	public override string ResName
	{
		get
		{
			return "UI083";
		}
	}
}
