/*
 * Binds one product row: UpdateUnit hands the row index and the serialized widget struct, by ref,
 * to LimitedProductSys's UI.BaseSwitch, which fills the price, button and item icon for that
 * index.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class LimitedProudctUnit : UIBehaviour,IUnitSetup
{
	[System.Serializable]
	public struct sLimitedProudctUnit
	{
		public GameObject Self;
		public Text Price;
        public TextPic ExplanationPrice;
		public Button Btn;
		public Text BtnName;
		public sItemIcon ItemIcon;
		public GameObject[] ComplexSelect;
	}
	[SerializeField]
	private LimitedProudctUnit.sLimitedProudctUnit mLimitedProudctUnit = default(LimitedProudctUnit.sLimitedProudctUnit);

	#region IUnitSetup implementation
	public GameObject Unit
	{
		get { return this.gameObject; }
	}



	public void UpdateUnit(int count)
	{
        Singleton<LimitedProductSys>.Inst.UI.BaseSwitch.UpdateUnit(count, ref mLimitedProudctUnit);

	}
	#endregion
}
