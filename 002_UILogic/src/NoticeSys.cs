/*
 * Keeps one agreement callback for the notice page: opening the page replaces it, and CheckAgree
 * passes the player's choice to it.
 */
using UnityEngine;

public class NoticeSys : Singleton<NoticeSys>
{
    public AgreeCheckCallback mCallback;

    /// <summary> 切换勾页面并打开 </summary>
    public void SetAndOpenUI(int page,AgreeCheckCallback call = null)
    {
        ClearCallBack();
        mCallback = call;
        MonoSingleton<UGUIManager>.Inst.NextPage((int)PageIdx.Notice, page);
    }

    private void ClearCallBack()
    {
        mCallback = null;
    }

    public void CheckAgree(bool agree)
    {
        if (mCallback != null)
        {
            mCallback(agree);
        }
    }
}
