using DG.Tweening;
using UnityEngine;

public partial class BattleText
{
	/// <summary>
	/// Shows one damage/status text over pos, raised by the height earlier texts took: it pops in
	/// (scale), slides up, holds, fades and returns to the pool. Returns the height this text
	/// takes: the basic gap plus a line for the status and one for the value, when present.
	/// Every duration follows BattleSpeed as the banners do.
	/// </summary>
	private float SetBattleText(Vector3 pos, string conStr, string valueStr, Color statusColor, EHurtType type, float height)
	{
		float used = CONTEXT_BASIC_HEIGHT;
		if (!string.IsNullOrEmpty(conStr))
		{
			used += CONTEXT_TEXT_HEIGHT;
		}
		if (!string.IsNullOrEmpty(valueStr))
		{
			used += CONTEXT_NUM_HEIGHT;
		}

		GetComponent<RectTransform>().anchoredPosition3D = pos;
		RectTransform group = Group.GetComponent<RectTransform>();
		group.anchoredPosition3D = new Vector3(0f, height, 0f);
		Status.text = conStr;
		Status.color = statusColor;
		Value.text = valueStr;
		Value.gameObject.SetActive(!string.IsNullOrEmpty(valueStr));
		gameObject.SetActive(true);

		float speed = MonoSingleton<BattleActShow>.Inst.BattleSpeed;
		Group.transform.localScale = Vector3.zero;
		mSeq = DOTween.Sequence().Pause();
		mSeq.Append(Group.transform.DOScale(Vector3.one, CONDITION_UPDONW_SCALE_TIME * speed));
		mSeq.Append(group.DOAnchorPos(new Vector2(0f, height + used), CONDITION_UPDONW_SLIDE_TIME * speed));
		mSeq.AppendInterval(CONDITION_SHOW_TIME * speed);
		mSeq.Append(Status.DOFade(0f, CONDITION_UPDONW_SHOW_TIME * speed));
		mSeq.Join(Value.DOFade(0f, CONDITION_UPDONW_SHOW_TIME * speed));
		if (BG.gameObject.activeSelf)
		{
			mSeq.Join(BG.DOFade(0f, CONDITION_UPDONW_SHOW_TIME * speed));
		}
		mSeq.OnComplete(ShowEnd);
		mSeq.Play();
		return used;
	}
}
