/*
 * Shows and hides a pair of black curtain bars around scene shows and reports when the show has
 * ended. OnShow(int[]) sets the skip button and decides whether curtains are used, then registers
 * for scene status. After that, EnterShow slides the bars out and EndShow slides them back before
 * notifying ExitShow.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI052_BlackCurtain : BaseUGUI,IWatcher<ESceneStatus>
{
    /// <summary>
    /// Cleared only by a page argument of 2 in the second slot; it is set back to true after each
    /// close and on hide.
    /// </summary>
    private bool isUseCurtain;
    public Image TopCurtain;
    public Image BottomCurtain;
    public Text SkipText;
    public Button SkipButton;
    /// <summary>
    /// Resting positions, read once after load and used as the start and end points of every slide.
    /// </summary>
    private Vector2 TopAnchor;
    private Vector2 BottomAnchor;

    protected override void OnLoadComplete()
    {
        isUseCurtain = true;
        TopAnchor = TopCurtain.rectTransform.anchoredPosition;
        BottomAnchor = BottomCurtain.rectTransform.anchoredPosition;
    }

    protected override void OnShow(bool isShow)
    {
        Init();
        if (isShow)
        {
        }
        else
        {
            isUseCurtain = true;
            Singleton<NotifyManager>.Inst.UnRegister(this);
            MonoSingleton<UGUIManager>.Inst.CloseUI(8, true);
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        Init();
        SkipText.text = GText.Get(20666u);
        // A null page array shows the skip button, and a first entry of 0 hides it. A non-null
        // array must have at least two entries, because the second is read here.
        bool flag = pageAy == null || pageAy[0] != 0;
        SkipButton.gameObject.SetActive(flag);
        isUseCurtain = pageAy != null && pageAy[1] == 2 ? false : true;

        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
    }

    public override string ResName
    {
        get
        {
            return "UI052";
        }
    }

    private void Init()
    {
        TopCurtain.gameObject.SetActive(false);
        BottomCurtain.gameObject.SetActive(false);
    }

    public void OnSkip()
    {
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.SkipShow);
    }
    public void OnStateChange(ESceneStatus state)
    {
        switch (state)
        {
            case ESceneStatus.EnterShow:
            {
                OnBlackCurtainOpen();
                break;
            }
            case ESceneStatus.EndShow:
            {
                OnBlackCurtainClose();
                break;
            }
        }
    }

    //動畫播放
    private void OnBlackCurtainOpen()
    {
        if (!isUseCurtain)
        {
            return;
        }
        TopCurtain.rectTransform.anchoredPosition = TopAnchor;
        BottomCurtain.rectTransform.anchoredPosition = BottomAnchor;
        TopCurtain.gameObject.SetActive(true);
        BottomCurtain.gameObject.SetActive(true);
        // The target y is y minus 2y, which mirrors the bar across zero; a bar resting at y 100
        // slides to y -100 over one second.
        TopCurtain.rectTransform.DOAnchorPos(new Vector2(TopAnchor.x, TopAnchor.y - TopAnchor.y * 2), 1f, false);
        BottomCurtain.rectTransform.DOAnchorPos(new Vector2(BottomAnchor.x, BottomAnchor.y - BottomAnchor.y * 2), 1f, false);
    }

    //結束動畫
    private void OnBlackCurtainClose()
    {
        // Without a curtain, completion is still signalled at once and the flag resets, so
        // listeners waiting for ExitShow always receive it.
        if (!isUseCurtain)
        {
            isUseCurtain = true;
            OnCloseCurtainCompleteNotify();
            return;
        }
        // Only the bottom bar's completion sends the notification; the top bar just deactivates
        // itself.
        TopCurtain.rectTransform.DOAnchorPos(TopAnchor, 0.5f, false).OnComplete(delegate
        {
            TopCurtain.gameObject.SetActive(false);
        });
        BottomCurtain.rectTransform.DOAnchorPos(BottomAnchor, 0.5f, false).OnComplete(delegate
        {
            BottomCurtain.gameObject.SetActive(false);
            OnCloseCurtainCompleteNotify();
        });
    }

    private void OnCloseCurtainCompleteNotify()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(52, true);
        // After closing UI 52, this broadcasts ExitShow so other watchers know the show is over.
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.ExitShow);
    }

    protected override void OnDestroy()
    {
        // The IsExist check lets destruction proceed when the NotifyManager instance no longer
        // exists.
        if (Singleton<NotifyManager>.IsExist)
            Singleton<NotifyManager>.Inst.UnRegister(this);
    }
}
