/// <summary>
/// Row for one online faction member that binds its widgets on Awake and reports its member ID when
/// clicked. Awake first fills any unassigned widget fields of m_Item by finding children by name,
/// then resets m_ID to 0. Owners then set ID and write Name, Level, Job and Rank through m_Item's
/// properties, which go straight to the bound Text components. OnClicEvent sends the current ID to
/// FactionSys.
/// </summary>
public class FactionOnlineMembersUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
	public uint ID
	{
		get
		{
			return this.m_ID;
		}
		set
		{
			this.m_ID = value;
		}
	}

	public UnityEngine.GameObject Unit
	{
		get
		{
			return base.gameObject;
		}
	}

	/// <summary>
	/// Because Init runs here, an ID is kept only if it is set after this object's Awake.
	/// </summary>
	protected override void Awake()
	{
		this.OnLoadComplete();
		this.Init();
	}

	protected override void Start()
	{
		string name = base.gameObject.name;
	}

	/// <summary>
	/// Inspector-assigned references are kept and only null ones are looked up by child name;
	/// btnSimpleInfo is bound but gets no listener here.
	/// </summary>
	public void OnLoadComplete()
	{
		bool flag = this.m_Item.btnSimpleInfo == null;
		if (flag)
		{
			this.m_Item.btnSimpleInfo = ComponentUtil.GetComponentInChild<UnityEngine.UI.Button>(base.gameObject, "btnSimpleInfo");
		}
		bool flag2 = this.m_Item.txtMemberName == null;
		if (flag2)
		{
			this.m_Item.txtMemberName = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(base.gameObject, "txtMemberName");
		}
		bool flag3 = this.m_Item.txtLevel == null;
		if (flag3)
		{
			this.m_Item.txtLevel = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(base.gameObject, "txtLevel");
		}
		bool flag4 = this.m_Item.txtJob == null;
		if (flag4)
		{
			this.m_Item.txtJob = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(base.gameObject, "txtJob");
		}
		bool flag5 = this.m_Item.txtRank == null;
		if (flag5)
		{
			this.m_Item.txtRank = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(base.gameObject, "txtRank");
		}
	}

	private void Init()
	{
		this.m_ID = 0U;
	}

	public void OnClicEvent()
	{
		// Sends 0 unless ID was set after Awake.
		Singleton<FactionSys>.Inst.ShowMemberInfoClickEvent(this.ID);
	}

	public void UpdateUnit(int count)
	{
	}

	private uint m_ID;

	[UnityEngine.SerializeField]
	public FactionOnlineMembersUnit.SOnlineMembersUnit m_Item = default(FactionOnlineMembersUnit.SOnlineMembersUnit);

	[System.Serializable]
	public struct SOnlineMembersUnit
	{
		/// <summary>
		/// These properties read and write the bound Text directly, so they need OnLoadComplete to
		/// have found each Text first.
		/// </summary>
		public string Name
		{
			get
			{
				return this.txtMemberName.text;
			}
			set
			{
				this.txtMemberName.text = value;
			}
		}

		public string Level
		{
			get
			{
				return this.txtLevel.text;
			}
			set
			{
				this.txtLevel.text = value;
			}
		}

		public string Job
		{
			get
			{
				return this.txtJob.text;
			}
			set
			{
				this.txtJob.text = value;
			}
		}

		public string Rank
		{
			get
			{
				return this.txtRank.text;
			}
			set
			{
				this.txtRank.text = value;
			}
		}

		public UnityEngine.UI.Button btnSimpleInfo;

		public UnityEngine.UI.Text txtMemberName;

		public UnityEngine.UI.Text txtLevel;

		public UnityEngine.UI.Text txtJob;

		public UnityEngine.UI.Text txtRank;
    }
}
