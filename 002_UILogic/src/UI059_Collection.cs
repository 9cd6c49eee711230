/*
 * Shows collection information for the current scene by asking CollectionSys to load it and
 * filling the labels and scroll list in ResetUICallBack. While the page is shown it is registered
 * for VIP level and player notifications, and each of these triggers the same reload; hiding the
 * page unregisters both. The selected kind is kept in CollectionSys.ShowKind: switching kinds
 * reloads, closing puts it back to None, and the reset-count row appears only for None.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI059_Collection : BaseUGUI, IWatcher<UpdateVipLvEvent>, IWatcher<sFixPlayerNotify>
{
    [SerializeField]
    Text mLocalName;

    [SerializeField]
    GameObject mActiveObj;

    [SerializeField]
    Text mActiveName;

    [SerializeField]
    GameObject mResetCountObj;

    [SerializeField]
    Text mResetCountMsg;

    [SerializeField]
    InfiniteScrollSys mScrollSys;

    public override string ResName { get { return "UI059"; } }
    
    public void Click_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
        // Puts the kind back after leaving, so the next opening starts on None.
        Singleton<CollectionSys>.Inst.ShowKind = ECollectionKind.None;
    }

    public void Click_ChangeKind(int kind)
    {
        ECollectionKind showKind = EnumUtil.ToEnum<ECollectionKind>(kind);

        // Clicking the kind already shown does nothing and avoids a reload.
        if (Singleton<CollectionSys>.Inst.ShowKind == showKind) return;

        Singleton<CollectionSys>.Inst.ShowKind = showKind;

        ResetUIInfo(MonoSingleton<SceneSys>.Inst.SceneID);
    }

    public void Click_ResetCount()
    {
        // At the limit only a tip is shown; otherwise CollectionSys carries out the reset.
        if (Singleton<CollectionSys>.Inst.CheckResetFull())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.TipsMsg, GText.Get((uint)21684));//重置次數已達上限
            return;
        }

        Singleton<CollectionSys>.Inst.Click_ResetCount();
    }

    void ResetScrollGroup()
    {
        // Sizes the list to the current item count and repositions it, then refreshes so the items
        // show the newly loaded data.
        this.mScrollSys.OneRowMuitItemExpand(1, Singleton<CollectionSys>.Inst.GetCount());
        this.mScrollSys.MoveToSomeOneForMutil(1, 0);
        mScrollSys.RefreshData();
    }

    void ResetUIInfo(int idx)
    {
        // SetInfo receives the scene ID and this page's callback; the UI is updated only in that
        // callback.
        Singleton<CollectionSys>.Inst.SetInfo(idx, ResetUICallBack);
    }

    public void ResetUICallBack(bool success)
    {
        // On failure the error is logged and the page closes without touching the labels.
        if (!success)
        {
            D.error("CollectionSys Get UIConsume Error");
            MonoSingleton<UGUIManager>.Inst.LastPage();
            return;
        }

        mLocalName.text = Singleton<CollectionSys>.Inst.GetShowName(ECollectionKind.None);

        // An empty active name hides the active group and clears its label.
        string otherCName = Singleton<CollectionSys>.Inst.GetShowName(ECollectionKind.Active);
        if (string.IsNullOrEmpty(otherCName))
        {
            mActiveName.text = string.Empty;
            mActiveObj.SetActive(false);
        }
        else
        {
            mActiveObj.SetActive(true);
            mActiveName.text = otherCName;
        }

        if (Singleton<CollectionSys>.Inst.ShowKind == ECollectionKind.None)
        {
            mResetCountObj.SetActive(true);
            mResetCountMsg.gameObject.SetActive(true);
            // The template is filled with the current and maximum reset counts.
            mResetCountMsg.text = string.Format(GText.Get((uint)21687)
                                        , Singleton<CollectionSys>.Inst.GetResetCount()
                                        , Singleton<CollectionSys>.Inst.GetResetMaxCount());
        }
        else
        {
            mResetCountObj.SetActive(false);
            mResetCountMsg.gameObject.SetActive(false);
        }

        ResetScrollGroup();
    }

    public void ResetUI()
    {
        ResetUIInfo(MonoSingleton<SceneSys>.Inst.SceneID);
    }

    public void OnStateChange(sFixPlayerNotify state)
    {
        ResetUI();
    }

    public void OnStateChange(UpdateVipLvEvent state)
    {
        ResetUI();
    }

    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
    }

    protected override void OnShow(bool show)
    {
        if (show)
        {
            Singleton<NotifyManager>.Inst.Register((IWatcher<UpdateVipLvEvent>)this);
            Singleton<NotifyManager>.Inst.Register((IWatcher<sFixPlayerNotify>)this);

            ResetUIInfo(MonoSingleton<SceneSys>.Inst.SceneID);
        }
        else
        {
            // The IsExist check keeps hiding from going through Inst when NotifyManager no longer
            // exists.
            if (Singleton<NotifyManager>.IsExist)
            {
                Singleton<NotifyManager>.Inst.UnRegister((IWatcher<UpdateVipLvEvent>)this);
                Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sFixPlayerNotify>)this);
            }
        }
    }

    /// <summary>
    /// Page arguments are ignored; every show with data reloads the current scene.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        ResetUIInfo(MonoSingleton<SceneSys>.Inst.SceneID);
    }
}
