/*
 * Presents a newly obtained warrior. OnShow takes the warrior ID and rank from pageAy, and ClearUI
 * resets the widgets, finishes any tween, returns the previous effect and hides the model in
 * render slot 10. GetWarrior then looks up the warrior data and starts a coroutine that shows the
 * model in slot 10. Once it finishes, EndLoadModel fills in the names, icons, effect, attack
 * animation and voice. isEnd is set only at the very end of EndLoadModel, so the close button does
 * nothing until then; after that it asks GetWarriorSys for the next warrior. Ranks 254 and 255
 * select special layouts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI086_GetWarrior : BaseUGUI
{
	private const int USEMODELNUM = 10;

	public GameObject NameGroup;

	public Transform WarriorPos;

	public Transform EffectPos;

	public Text TitleName;

	public Text WarriorName;

	public Text WarriorNameEx;

	public Image WarriorImage;

	public Image WarriorRank;

	private bool isEnd;

	private byte mRank;

	private ushort mID;

	private sWarriorType mWarrior;

	private DG.Tweening.Sequence mSequence;

	private EffectData mEffectData;

	/// <summary>
	/// Effect IDs indexed by warrior Rarity. Rarity 0 and 1 map to 0, which plays no effect; 2, 3
	/// and 4 map to 14, 15 and 16.
	/// </summary>
	private readonly ushort[] mEffectIDAy = new ushort[5]
	{
		0,
		0,
		14,
		15,
		16
	};

	private void ClearUI()
	{
		isEnd = false;
		mRank = 0;
		mID = 0;
		NameGroup.SetActive(false);
		WarriorName.text = string.Empty;
		WarriorImage.gameObject.SetActive(false);
		WarriorRank.gameObject.SetActive(false);
		if (mSequence != null)
		{
			// Finishes a running tween so it does not keep acting on the cleared widgets.
			mSequence.Complete();
		}
		if (mEffectData != null)
		{
			MonoSingleton<EffectSys>.Inst.Return(mEffectData);
		}
		// Hides the previous warrior's model in slot 10 before a new one is loaded there.
		RenderTextureManager.HideModel(10);
	}

	private void EndLoadModel(int idx, GameObject obj = null)
	{
		ushort num = 0;
		// Rank 254 uses effect 54 regardless of rarity.
		if (mRank == 254)
		{
			num = 54;
		}
		else
		{
			num = mEffectIDAy[mWarrior.Rarity];
		}
		if (num != 0)
		{
			mEffectData = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.spUI, num, false, EffectPos);
		}
		// obj may be absent because the parameter defaults to null. It is only activated when one
		// is given.
		if ((bool)obj)
		{
			obj.SetActive(true);
		}
		NameGroup.SetActive(true);
		TitleName.text = ((mRank == 254) ? GText.Get(21495u) : GText.Get(20109u));
		WarriorName.text = GText.Get(mWarrior.Name);
		WarriorName.color = GFunction.GetWarColorLv(mWarrior.Rarity);
		// Rank 254 hides the extra name and both icons, and rank 255 shows only the extra name.
		// Any other rank shows the star icon for mRank and the rank icon for the warrior's own
		// Rank.
		if (mRank == 254)
		{
			WarriorNameEx.gameObject.SetActive(false);
			WarriorImage.gameObject.SetActive(false);
			WarriorRank.gameObject.SetActive(false);
		}
		else if (mRank == 255)
		{
			WarriorNameEx.gameObject.SetActive(true);
			WarriorImage.gameObject.SetActive(false);
			WarriorRank.gameObject.SetActive(false);
		}
		else
		{
			WarriorNameEx.gameObject.SetActive(false);
			WarriorImage.gameObject.SetActive(true);
			WarriorImage.overrideSprite = GFunction.GetRankStarIcon(mRank);
			WarriorRank.gameObject.SetActive(true);
			WarriorRank.overrideSprite = GFunction.GetLvRankIcon(mWarrior.Rank);
		}
		RenderTextureManager.PlayAni(10, EPlayAniType.Attack1);
		MonoSingleton<MultimediaSys>.Inst.PlayWarriorTalking(mID, 0);
		// Set last, so OnClick_CloseUI only advances once the whole presentation is in place.
		isEnd = true;
	}

	private void GetWarrior(ushort warriorID, byte rank, int lv = 0)
	{
		mRank = rank;
		mID = warriorID;
		mWarrior = Singleton<GData>.Inst.GetWarriorData(mID);
		// An ID of 0 means no warrior data. Nothing is loaded, EndLoadModel never runs and isEnd
		// stays false.
		if (mWarrior.ID != 0)
		{
			Appearance appearance = new Appearance(mWarrior.ID, mWarrior, lv);
			CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(10, WarriorPos, appearance, EndLoadModel, false));
		}
	}

	public void OnClick_CloseUI()
	{
		if (isEnd)
		{
			Singleton<GetWarriorSys>.Inst.Next();
		}
	}

	protected override void OnShow(int[] pageAy)
	{
		if (pageAy.Length > 0)
		{
			ClearUI();
			// pageAy[0] carries the warrior ID and pageAy[1] the rank, both narrowed by cast.
			ushort warriorID = (ushort)pageAy[0];
			byte rank = (byte)pageAy[1];
			GetWarrior(warriorID, rank);
		}
	}

	public override string ResName => "UI086";
}
