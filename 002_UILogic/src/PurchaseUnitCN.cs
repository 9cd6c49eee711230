/*
 * Draws one shop row with two product slots. Each slot that has a product gets its name, price,
 * icon, suggestion and used marker from PurchaseSys, plus a buy button and a preview button. Slots
 * with no product are hidden and their buttons are not rebound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PurchaseUnitCN : UIBehaviour, IUnitSetup
{
	private const byte					MAX_PURCHASE_UNIT_NUM	= 2; 

	private int							mIdx;
	private PurchaseSys.sPurchaseData	mResultData;

	[SerializeField]
	private sPurchaseUnit[] mPurchaseUnit = new sPurchaseUnit[MAX_PURCHASE_UNIT_NUM];


	public GameObject Unit	{	get { return gameObject; }	}

	public void UpdateUnit(int Count)
	{
		for (int i = 0; i < mPurchaseUnit.Length; i++)
		{
			// Each row covers two products, so row 3 covers indices 6 and 7.
			mIdx = (ushort)(Count * 2 + i);

			if (Singleton<PurchaseSys>.Inst.GetPurchaseDataByIdx(mIdx, ref mResultData))
			{
				mPurchaseUnit[i].Self.SetActive(true);
				mPurchaseUnit[i].Name.text = mResultData.Name;
				mPurchaseUnit[i].Price.text = mResultData.PriceStr;
				mPurchaseUnit[i].Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("Item_{0}", mResultData.PicNo.ToString("00000")));
				mPurchaseUnit[i].Suggest.SetActive(mResultData.ActPurchaseFlag);
                mPurchaseUnit[i].IsUsed.SetActive(mResultData.isUsed);

				if (mResultData.ActPurchaseFlag)
				{
					mPurchaseUnit[i].SuggestInfo.text = mResultData.SuggestInfo;
				}
				Buy(ref mPurchaseUnit[i].Buy, mResultData);
				Preview(ref mPurchaseUnit[i].Preview, mResultData);
			}
			else
			{
				mPurchaseUnit[i].Self.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Clearing listeners first means a reused slot buys the product it currently shows.
	/// </summary>
	private void Buy(ref Button Btn, PurchaseSys.sPurchaseData data)
	{
		Btn.onClick.RemoveAllListeners();
		Btn.onClick.AddListener(() =>
		{
			Singleton<CashFlowManager>.Inst.BuyProduct(data.Idx);
		});
	}
	/// <summary>
	/// A product with PrizeNo 0 gets a disabled preview button and no handler. Otherwise a click
	/// loads that prize's rewards into RewardBoxSys and opens the reward box titled with the
	/// product name.
	/// </summary>
	private void Preview(ref Button Btn, PurchaseSys.sPurchaseData data)
	{
		Btn.onClick.RemoveAllListeners();
		if (data.PrizeNo == 0)
		{
			Btn.enabled = false;
			return;
		}
		else
		{
			Btn.enabled = true;
        }
		Btn.onClick.AddListener(() =>
		{
            Singleton<RewardBoxSys>.Inst.SetRewards(data.PrizeNo);
            Singleton<RewardBoxSys>.Inst.OpenRewardBox(data.Name, string.Empty);
		});
	}
	[System.Serializable]
	public struct sPurchaseUnit
	{
		public Text			Name;
		public Text			Price;
		public Text			SuggestInfo;
		public Image		Icon;
		public Button		Buy;
		public Button		Preview;
		public GameObject	Suggest;
		public GameObject	Self;
        public GameObject   IsUsed;
    }
}
