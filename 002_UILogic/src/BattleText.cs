/*
 * Shows pooled floating battle text: one set of Status, Value and BG widgets is moved, restyled
 * and animated with a DOTween sequence as a centre banner, an ultimate-skill name, or a damage or
 * status popup over a target. Each show method builds a paused sequence whose durations scale with
 * the battle speed, plays it, and ends in ShowEnd, which hides the object and returns it to the
 * battle UI's text pool. The damage path turns an EHurtType into a label, colour, value string and
 * background, then passes them to SetBattleText for layout. DoClear and DoReset put content and
 * transforms back to neutral between uses.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleText : MonoBehaviourEx, ResourceManagement.IRecycled
{
	#region UIComponets
	/// <summary>
	/// Parent of the text widgets; DoReset puts its position and scale back to the origin and one.
	/// </summary>
	public GameObject Group;
	public Text Status;
	public Text Value;
	public Image BG;
	#endregion
	
	#region UIsize
	private const float CONTEXT_BASIC_HEIGHT = 25.0f;
	private const float SKILLCONTEXT_BASIC_HEIGHT = 30.0f;
	private const float CONTEXT_TEXT_HEIGHT = 22.5f;
	private const float CONTEXT_NUM_HEIGHT = 22.5f;
	
	private readonly Vector2 NORMAL_BG_VECTOR2 = new Vector2(73f, -247f);
	private readonly Vector2 ASPECT_RATIO_19BY9 = new Vector2(190f, -185f);

	private const float SKILLEFFECT_TEXT_HEIGHT = 25.0f;
	private const float SKILLMSG_TEXT_HEIGHT = 50.0f;
	#endregion
	
	#region AnimationTime
	private const float SKILL_CHAR_SHOW_TIME = 0.5f;
	private const float MAX_SKILL_NAME_LENGTH = 5f;

	private const float CONDITION_UPDONW_SCALE_TIME = 0.15f;
	private const float CONDITION_UPDONW_SLIDE_TIME = 0.6f;
	private const float CONDITION_UPDONW_SHOW_TIME = 0.5f;
	private const float CONDITION_INTERVAL_TIME = 0.15f;
	private const float CONDITION_SHOW_TIME = 0.5f;

	private const float SKILL_MSG_TIME = 1f;
	#endregion

	#region Param
	/// <summary>
	/// Target whose screen position the popup follows; set by ShowDamage, read by ReSetRootPos, and
	/// nulled by DoClear.
	/// </summary>
	private Transform mTarget;
	#endregion
	
	#region DataRef
	/// <summary>
	/// Sequence of the show in progress; a new one is built for each show call.
	/// </summary>
	private Sequence mSeq;
	#endregion

	#region PlayMode
	/// <summary>
	/// The banner starts at x 960, slides to the centre in 0.25 × BattleSpeed seconds, holds for
	/// SKILL_MSG_TIME × BattleSpeed, then slides out to x -960.
	/// </summary>
	public void ShowMiddleMsg(string msg)
	{
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		Status.rectTransform.anchoredPosition = new Vector2(960, 230);
		BG.rectTransform.anchoredPosition = new Vector2(960, 230);
		BG.rectTransform.sizeDelta = new Vector2(480, SKILLMSG_TEXT_HEIGHT);
		
		gameObject.SetActive(true);
		Status.text = msg;
		Status.color = GColor.Game_Color_21;
		BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but12");
		// Byte-style channels divided by 255 give 0–1 values, e.g. 89/255 ≈ 0.35 red and 200/255 ≈
		// 0.78 alpha.
		BG.color = new Color(89, 149, 141, 200) / 255;
		BG.transform.localScale *= 1.0f;
		Status.transform.localScale *= 1.0f;
		
		// Built paused so that every step is queued before Play starts them together.
		mSeq = DOTween.Sequence().Pause();
		mSeq.Append(BG.rectTransform.DOAnchorPos(new Vector2(000f, 200), 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));
		mSeq.Join(Status.rectTransform.DOAnchorPos(new Vector2(000f, 200), 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));
		
		mSeq.AppendInterval(SKILL_MSG_TIME * MonoSingleton<BattleActShow>.Inst.BattleSpeed);
		
		mSeq.Append(BG.rectTransform.DOAnchorPos(new Vector2(-960, 200), 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));
		mSeq.Join(Status.rectTransform.DOAnchorPos(new Vector2(-960, 200), 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));

		mSeq.OnComplete(ShowEnd);
		mSeq.Play();
	}

	/// <summary>
	/// Slides the background in, fires a particle effect, slides the name into place, holds for
	/// 1.55 × BattleSpeed, then fades both widgets out over 0.2 × BattleSpeed.
	/// </summary>
	public void ShowUltSkillName(string name)
	{
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		Status.GetComponent<RectTransform>().anchoredPosition = new Vector2(500, -195);
		BG.GetComponent<RectTransform>().anchoredPosition = new Vector2(500, -247);
		BG.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 700);
		
		gameObject.SetActive(true);
		Status.text = name;
		Status.color = GColor.LightYellow;
		BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("eu_0035_02");
		BG.color = GColor.Game_Color_1;
		// These multiply the current scale rather than set it, so they depend on DoReset having
		// restored Vector3.one before the next use.
		BG.transform.localScale *= 1.2f;
		Status.transform.localScale *= 2f;
		
		mSeq = DOTween.Sequence().Pause();
		// Integer division truncates, so a 1920×1080 screen gives 1 and uses NORMAL_BG_VECTOR2,
		// while 2340×1080 gives 2 and uses ASPECT_RATIO_19BY9.
		int ratio = Screen.width / Screen.height;
		Vector2 bgVector = ratio >= 2f ? ASPECT_RATIO_19BY9 : NORMAL_BG_VECTOR2;
		
		mSeq.Append(BG.GetComponent<RectTransform>().DOAnchorPos(bgVector, 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));

		mSeq.AppendCallback(() =>
		{
			// The effect's rate argument is the reciprocal of BattleSpeed, while the tween
			// durations are multiplied by it.
			MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Depth, 35, 5, false, MonoSingleton<BattleSys>.Inst.BattleUI.transform, 1f / MonoSingleton<BattleActShow>.Inst.BattleSpeed);
		});
		
		mSeq.Append(Status.GetComponent<RectTransform>().DOAnchorPos(new Vector2(237, -195), 0.25f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));

		mSeq.AppendInterval(1.55f * MonoSingleton<BattleActShow>.Inst.BattleSpeed);
		
		mSeq.Append(Status.DOFade(0f, 0.2f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));
		mSeq.Join(BG.DOFade(0f, 0.2f * MonoSingleton<BattleActShow>.Inst.BattleSpeed));

		mSeq.OnComplete(ShowEnd);
		mSeq.Play();
	}

	/// <summary>
	/// Moves the popup back over its target's current screen position; nothing happens if no target
	/// was set.
	/// </summary>
	public void ReSetRootPos()
	{
		if(mTarget == null)
		{
			return;
		}
			
		GetComponent<RectTransform>().anchoredPosition3D = MonoSingleton<BattleSys>.Inst.GetTargetScreenPos(mTarget);
	}

	/// <summary>
	/// Stores the target so that ReSetRootPos can follow it later, and returns the height reported
	/// by SetBattleText for the caller's stacking.
	/// </summary>
	public float ShowDamage(Transform target, float height, UI011_Battle.sTextData data)
	{
		mTarget = target;
		Vector3 pos = MonoSingleton<BattleSys>.Inst.GetTargetScreenPos(target);

		return ShowDamageText(pos, data.HurtType, data.StatusStr, data.DataValue, height);
	}

	/// <summary>
	/// Shows several entries at one position, adding each returned height to the offset so that
	/// each later entry sits above the earlier ones, with a CONDITION_INTERVAL_TIME pause between
	/// entries.
	/// </summary>
	private IEnumerator ShowDamageTextInu(Vector3 pos, UI011_Battle.sTextData[] dataAy)
	{
		float height = 0;

		if(dataAy != null && dataAy.Length > 0)
		{
			for(int i = 0, count = dataAy.Length; i < count; i++)
			{
				height += ShowDamageText(pos, dataAy[i].HurtType, dataAy[i].StatusStr, dataAy[i].DataValue, height);

				yield return new WaitForSeconds(CONDITION_INTERVAL_TIME);
			}
		}
	}

	/// <summary>
	/// Works out the label, colour, value text and background from the hurt type, then passes
	/// everything to SetBattleText, whose return value becomes the height result.
	/// </summary>
	private float ShowDamageText(Vector3 pos, EHurtType type, string conStr, string avalue,float height)
	{
		conStr = GetDefInfoStr(type, conStr);
		Color statusColor = GetDefInfoColor(type);
		string valueStr = GetDefValueStr(type, avalue);

		SetDefBG(type);

		return SetBattleText(pos, conStr, valueStr, statusColor, type, height);
	}

	/// <summary>
	/// For the listed types, fixed text looked up by id replaces the caller's string; any other
	/// type keeps the string passed in.
	/// </summary>
	private string GetDefInfoStr(EHurtType type, string str)
	{
		switch(type)
		{
			case EHurtType.Dodge:
				return GText.Get(20835);
			case EHurtType.Crit:
				return GText.Get(20752);
			case EHurtType.Resist:
				return GText.Get(20753);
			case EHurtType.ActUp:
			case EHurtType.ActDown:
				return GText.Get(20067);
			case EHurtType.SpUp:
			case EHurtType.SpDown:
				return GText.Get(20065);
			case EHurtType.DmgNull:
				return GText.Get(20833);
			case EHurtType.BuffNull:
				return GText.Get(20832);
			default:
				return str;
		}
	}

	private Color GetDefInfoColor(EHurtType type)
	{
		switch(type)
		{
			case EHurtType.Dodge:
			case EHurtType.Resist:
			case EHurtType.BuffDodge:
				return GColor.DODGE_COLOR;
			case EHurtType.Heal:
			case EHurtType.Recover:
				return GColor.RECOVER_COLOR;
			case EHurtType.Crit:
				return GColor.CRITICAL_COLOR;
			case EHurtType.ActDown:
			case EHurtType.SpDown:
			case EHurtType.AttrDown:
				return GColor.DOWN_COLOR;
			case EHurtType.ActUp:
			case EHurtType.SpUp:
			case EHurtType.AttrUp:
				return GColor.UP_COLOR;
			default:
				return GColor.COMON_COLOR;
		}
	}

	/// <summary>
	/// Types that show only a label get an empty value; only ActDown gets a percent sign, so "30"
	/// becomes "30%".
	/// </summary>
	public string GetDefValueStr(EHurtType type, string avalue)
	{
		switch(type)
		{
			case EHurtType.Recover:
			case EHurtType.BuffHit:
			case EHurtType.DmgNull:
			case EHurtType.BuffNull:
			case EHurtType.Dodge:
				return string.Empty;
			case EHurtType.ActDown:
				return avalue + "%";
			default:
				return avalue;
		}
	}

	/// <summary>
	/// Only Crit and Resist get a sprite, a size and a visible background; any other type hides BG
	/// and returns before the SetActive(true) at the end.
	/// </summary>
	private void SetDefBG(EHurtType type)
	{
		switch(type)
		{
			case EHurtType.Crit:
				BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk136");
				BG.GetComponent<RectTransform>().sizeDelta = new Vector2(112f, 56f);
				break;
			case EHurtType.Resist:
				BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk137");
				BG.GetComponent<RectTransform>().sizeDelta = new Vector2(46f, SKILLMSG_TEXT_HEIGHT);
				break;
			default:
				BG.gameObject.SetActive(false);
				return;
		}

		BG.gameObject.SetActive(true);
	}

	/// <summary>
	/// Completion handler for every show sequence: drops the sequence reference, hides the object
	/// and returns it to the pool.
	/// </summary>
	public void ShowEnd()
	{
		ClearSeq();
		gameObject.SetActive(false);
		
		MonoSingleton<BattleSys>.Inst.BattleUI.ReturnTextPool(this);
	}

	private void ClearSeq()
	{
		mSeq = null;
	}

	#endregion

	#region Common

	/// <summary>
	/// Empties both texts, forgets the target and sets BG to fully transparent black before the
	/// object goes back into the pool.
	/// </summary>
	public void DoClear()
	{
		mTarget = null;
		BG.color = new Color(0, 0, 0, 0) / 255;
		Status.text = string.Empty;
		Value.text = string.Empty;
	}

	public void DoReset()
	{
		// The z of -1 is the root's rest depth; all child widgets go back to zero position and
		// unit scale, and BG is shown again.
		GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -1);
		transform.localScale = Vector3.one;

		Group.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		Group.transform.localScale = Vector3.one;

		Status.rectTransform.anchoredPosition3D = Vector3.zero;
		Status.transform.localScale = Vector3.one;
		Value.rectTransform.anchoredPosition3D = Vector3.zero;
		Value.transform.localScale = Vector3.one;
		BG.rectTransform.anchoredPosition3D = Vector3.zero;
		BG.transform.localScale = Vector3.one;
		BG.gameObject.SetActive(true);
	}

	#endregion
}
