/// <summary>
/// Card group in the flagship store view, built as a tree of serialized structs. Each sFlagshipCard
/// carries shared price, purchase and sold-out widgets, plus one nested block per kind of goods:
/// warrior, item, aura, inscription and equipment. UpdateUnit hands the row index and the whole
/// card array by reference to StoreSys's FlagshipUI, which fills it. UpdateAssociatedWarriorCard
/// reaches into each card's equipment block and tells its fate-warrior InfiniteScrollSys to
/// refresh.
/// </summary>
public class FlagshipUnitGroup : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
	public UnityEngine.GameObject Unit
	{
		get
		{
			return base.gameObject;
		}
	}

	public void UpdateUnit(int count)
	{
		Singleton<StoreSys>.Inst.FlagshipUI.UpdateFlagshipUnit(count, ref this.mFlagshipUnit);
	}

	public void UpdateAssociatedWarriorCard()
	{
		// Visits every card, so every card's FateWarriorScrollSys must be assigned for the loop to
		// finish.
		for (int i = 0; i < this.mFlagshipUnit.Length; i++)
		{
			this.mFlagshipUnit[i].EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.RefreshData();
		}
	}

	/// <summary>
	/// Holds one card by default; the Inspector sets how many cards a group row has, and FlagshipUI
	/// receives the whole array.
	/// </summary>
	[UnityEngine.SerializeField]
	private FlagshipUnitGroup.sFlagshipCard[] mFlagshipUnit = new FlagshipUnitGroup.sFlagshipCard[1];

	/// <summary>
	/// Per-slot widget arrays for the equipment set shown under an equipment card.
	/// </summary>
	[System.Serializable]
	public struct sAssociatedEquipmentUnit
	{
		public UnityEngine.GameObject[] Self;

		public UnityEngine.UI.Image[] Color;

		public UnityEngine.UI.Image[] Icon;

		public UnityEngine.UI.Button[] OpenInformation;
	}

	/// <summary>
	/// Equipment set panel; its CentreScroll centres the set's slots or clamps their scrolling.
	/// </summary>
	[System.Serializable]
	public struct sAssociatedEquipments
	{
		public CentreScroll ScrollController;

		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text NameOfSet;

		public UnityEngine.UI.Button OpenDetail;

		public FlagshipUnitGroup.sAssociatedEquipmentUnit Equipments;
	}

	/// <summary>
	/// Fate-warrior panel; its FateWarriorScrollSys is the list that UpdateAssociatedWarriorCard
	/// refreshes.
	/// </summary>
	[System.Serializable]
	public struct sAssociatedWarriors
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.GameObject SingleAssociatedWarriorSelf;

		public UnityEngine.UI.Image AssociatedWarrior;

		public UnityEngine.UI.Image BorderOfFateWarrior;

		public UnityEngine.UI.Button OpenWarriorBtton;

		public InfiniteScrollSys FateWarriorScrollSys;
	}

	[System.Serializable]
	public struct sAuraStyle
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text ItemName;

		public UnityEngine.UI.Image ItemIcon;

		public UnityEngine.UI.Image ItemColorLevel;

		public UnityEngine.UI.Image MultiImage;

		public UnityEngine.UI.RawImage Aura;

		public UnityEngine.UI.Text Description;

		public UnityEngine.UI.Button OpenDetail;
	}

	/// <summary>
	/// Equipment card content, which nests both the associated-warriors panel and the
	/// associated-equipment panel.
	/// </summary>
	[System.Serializable]
	public struct sEquipmentStyle
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text WeaponType;

		public UnityEngine.UI.Text LimitedLevel;

		public FlagshipUnitGroup.sAssociatedWarriors AssociatedWarriors;

		public FlagshipUnitGroup.sAssociatedEquipments AssociatedEquipments;
	}

	/// <summary>
	/// One store card. Its shared fields cover the plain price, the trade-in price, purchase and
	/// sold-out state. Each of the five nested style blocks has its own root object named Self.
	/// </summary>
	[System.Serializable]
	public struct sFlagshipCard
	{
		public UnityEngine.UI.Image Suggest;

		public UnityEngine.UI.Text SuggestName;

		public UnityEngine.UI.Text SaledItemName;

		public UnityEngine.UI.Button Magnifier;

		public UnityEngine.GameObject PriceObject;

		public UnityEngine.UI.Text Price;

		public UnityEngine.UI.Image PriceIcon;

		/// <summary>
		/// Trade-in price group with original and trade-in amounts, kept separate from PriceObject,
		/// which holds the plain price.
		/// </summary>
		public UnityEngine.GameObject TradeinPriceObject;

		public UnityEngine.UI.Text OriginalPrice;

		public UnityEngine.UI.Image OriginalPriceIcon;

		public UnityEngine.UI.Text TradeinPrice;

		public UnityEngine.UI.Image TradeinPriceIcon;

		public UnityEngine.UI.Text Introduction;

		public UnityEngine.UI.Image PurchaseImage;

		public UnityEngine.UI.Button Purchase;

		public UnityEngine.UI.Image SoldOutImage;

		public UnityEngine.UI.Text SoldOutContent;

		public UnityEngine.GameObject SoldOutMask;

		public FlagshipUnitGroup.sWarriorStyle WarriorStyle;

		public FlagshipUnitGroup.sItemStyle ItemStyle;

		public FlagshipUnitGroup.sAuraStyle AuraStyle;

		public FlagshipUnitGroup.sInscriptionStyle InscriptionStyle;

		public FlagshipUnitGroup.sEquipmentStyle EquipmentStyle;
	}

	[System.Serializable]
	public struct sInscriptionStyle
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text ItemDescription;
	}

	[System.Serializable]
	public struct sItemStyle
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text ItemName;

		public UnityEngine.UI.Image ItemIcon;

		public UnityEngine.UI.Image ItemColorLevel;

		public UnityEngine.UI.Image MultiImage;

		public UnityEngine.UI.Text Auctionable;

		public UnityEngine.UI.Button OpenItemDetail;
	}

	[System.Serializable]
	public struct sWarriorStyle
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Text WarriorName;

		public UnityEngine.Transform ModelPosition;

		public UnityEngine.UI.Image WarriorRankImage;

		public UnityEngine.UI.Image WarriorClassImage;

		public UnityEngine.UI.Button OpenWarriorDetail;
    }
}
