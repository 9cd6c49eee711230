/*
 * Pooled UI icon that pops up at a target's screen position. ShowPrize grows it from half scale
 * back to its original scale over half a second, then ShowEnd hides it and hands it back to
 * BattleUI's pool. DoClear and DoReset strip the sprite, the target and the scale so the icon can
 * be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleIcon : MonoBehaviourEx, ResourceManagement.IRecycled
{
    private const float PRIZE_HEIGHT = 0;
    private const float PRIZE_SHOW_TIME = 0.5f;

    public Image Icon;

    Sequence mSeq;
    Transform mTarget;

    public void ShowPrize(Transform target)
    {
        Vector3 pos = BattleSys.Inst.GetTargetScreenPos(target);

        Icon.sprite = UGUIManager.Inst.GetSprite(string.Format("Item_{0}", "01317"));
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, -1.0f);

        gameObject.SetActive(true);

        Vector3 scale = transform.localScale;
        // Example: a scale of 1 drops to 0.5 here, and the tween brings it back to 1.
        transform.localScale /= 2;

        mSeq = DOTween.Sequence().Pause();
        mSeq.Append(transform.DOScale(scale, PRIZE_SHOW_TIME).SetEase(Ease.OutQuint));
        mSeq.OnComplete(ShowEnd);

        mSeq.Play();
    }

    public void ReSetRootPos()
    {
        if (mTarget == null)
        {
            return;
        }

        GetComponent<RectTransform>().anchoredPosition3D = BattleSys.Inst.GetTargetScreenPos(mTarget);
    }

    void ShowEnd()
    {
        gameObject.SetActive(false);
        BattleSys.Inst.BattleUI.ReturnIconPool(this);
    }

    public void DoClear()
    {
        Icon.sprite = null;
    }

    public void DoReset()
    {
        mTarget = null;
        transform.localScale = Vector3.one;
    }
}
