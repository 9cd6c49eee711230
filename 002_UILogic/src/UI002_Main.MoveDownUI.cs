using UnityEngine;
using DG.Tweening;

public partial class UI002_Main
{
    /// <summary>
    /// Slides the down panel to its shown or hidden place and turns the toggle arrow (180° while
    /// shown, as Set_G_Down_UI sets it). mStandBy is false while the panel moves and true once it
    /// is in place.
    /// </summary>
    public void MoveDownUI(ENowDownUI status)
    {
        mStandBy = false;
        Vector2 pos = (status == ENowDownUI.Show) ? POS_SHOW_G_DOWN : POS_HIDE_G_DOWN;
        float angle = (status == ENowDownUI.Show) ? 180.0f : 0.0f;
        imageCtrlG_Down.rectTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, angle, 0.0f));
        RectTransform RT = pnl_G_Down.GetComponent<RectTransform>();
        RT.DOAnchorPos(pos, MOVE_TIME, false).SetEase(Ease.OutSine).OnComplete(() =>
        {
            mStandBy = true;
        });
    }
}
