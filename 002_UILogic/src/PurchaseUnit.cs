/*
 * Draws one shop row holding two product slots. UpdateUnit maps the row index to product indices,
 * fills each slot from PurchaseSys or hides it when there is no product, and binds the slot's buy
 * button. When clicked, the buy handler uses the product data it was bound with. For a product
 * whose month card mark is set, it shows a message instead of buying, unless
 * CheckHaveSmallMothCard reports true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PurchaseUnit : UIBehaviour, IUnitSetup
{
	private const byte					MAX_PURCHASE_UNIT_NUM	= 2; 

	private int							mIdx;
	private PurchaseSys.sPurchaseData	mResultData;

	private bool						mIconInit	= false;

	readonly ushort[] PURCHASE_PIC_NO = { 1431, 1432, 1433, 1434, 1435, 1436, 1437, 1438 };

	[SerializeField]
	private sPurchaseUnit[]				mPurchaseUnit		= new sPurchaseUnit[MAX_PURCHASE_UNIT_NUM];


	public GameObject Unit	{	get { return gameObject; }	}

	public void UpdateUnit(int Count)
	{
		for (int i = 0; i < mPurchaseUnit.Length; i++)
		{
			// Each row covers two products, so row 3 gives indices 6 and 7.
			mIdx = (ushort)(Count * 2 + i);

			if (Singleton<PurchaseSys>.Inst.GetPurchaseDataByIdx(mIdx, ref mResultData))
			{
				mPurchaseUnit[i].Self.SetActive(true);

				mPurchaseUnit[i].Name.text = mResultData.Name;

				mPurchaseUnit[i].Price.text = mResultData.PriceStr;
				// The price label is shown only when the product has no combination flags.
				mPurchaseUnit[i].Price.gameObject.SetActive(mResultData.ComplexSelect == eComplexSelect.None);

				mPurchaseUnit[i].Info.text = mResultData.Info;
				mPurchaseUnit[i].Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("Item_{0}", mResultData.PicNo.ToString("00000")));
				mPurchaseUnit[i].Suggest.SetActive(mResultData.ActPurchaseFlag);
                mPurchaseUnit[i].IsUsed.SetActive(Singleton<PurchaseSys>.Inst.GetMonthCardMarskState(mResultData.Idx));

				// Marker j stands for flag value 2^j, so marker 0 is value 1 and marker 2 is value
				// 4. Each marker is visible when Have reports that bit set in the product's flags.
				for (int j = 0; j < mPurchaseUnit[i].ComplexSelectAy.Length; j++)
				{
					mPurchaseUnit[i].ComplexSelectAy[j].SetActive(mResultData.ComplexSelect.Have(EnumUtil.ToEnum<eComplexSelect>(System.Math.Pow(2, j).ToInt())));
				}

				if (mResultData.ActPurchaseFlag)
				{
					mPurchaseUnit[i].SuggestInfo.text = mResultData.SuggestInfo;
				}
			}
			else
			{
				mPurchaseUnit[i].Self.SetActive(false);
			}

			Buy(ref mPurchaseUnit[i].Unit, mResultData);
		}
	}
	/// <summary>
	/// Earlier listeners are removed before the new one is added, so a reused button runs only the
	/// handler for the data it now shows.
	/// </summary>
	private void Buy(ref Button Btn, PurchaseSys.sPurchaseData data)
	{
		Btn.onClick.RemoveAllListeners();
		Btn.onClick.AddListener(() =>
		{
            if (Singleton<PurchaseSys>.Inst.GetMonthCardMarskState(data.Idx) && !Singleton<PurchaseSys>.Inst.CheckHaveSmallMothCard(data.Idx))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.CustomSystemMessage, GText.Get(20208));
                return;
            }
            Singleton<CashFlowManager>.Inst.BuyProduct(data.Idx);
		});
	}
	/// <summary>
	/// Calls to this method are kept only when the Friday conditional symbol is defined, and
	/// mIconInit limits the lookup to one pass per instance.
	/// </summary>
	[System.Diagnostics.Conditional("Friday")]
	private void SetFirdayIcon()
	{
		if (!mIconInit)
		{
			for (int i = 0; i < mPurchaseUnit.Length; i++)
			{
				for (int j = 0; j < mPurchaseUnit[i].ComplexSelectAy.Length; j++)
				{
					SetPic(ref mPurchaseUnit[i].ComplexSelectAy[j], j + 1);
				}
			}
			mIconInit = true;
		}
	}
	/// <summary>
	/// Finds the child named S0 followed by the index (S01 for index 1) and takes its Image.
	/// </summary>
	private void SetPic(ref GameObject obj, int index)
	{
		GameObject go = GameObjectUtil.FindChildGameObjectByName(obj, string.Format("S0{0}", index));
		Image img = go.GetComponent<Image>();
	}

	[System.Serializable]
	public struct sPurchaseUnit
	{
		public Text			Name;
		public Text			Price;
		public Text			Info;
		public Text			SuggestInfo;
		public Image		Icon;
		public Button		Unit;
		public GameObject	Suggest;
		public GameObject	Self;
		public GameObject   IsUsed;
		public GameObject[]	ComplexSelectAy;

		public sPurchaseUnit(bool Flag)
		{
			Name		= null;
			Price		= null;
			Info		= null;
			SuggestInfo	= null;
			Icon		= null;
			Unit		= null;
			Suggest		= null;
			Self		= null;
            IsUsed      = null;
			ComplexSelectAy	= null;
		}
	}
}
