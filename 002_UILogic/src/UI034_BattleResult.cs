/*
 * Battle result screen. Showing it hides both result panels, lays out the exit and retry buttons,
 * then fills in either the win or the lose view. A win gets a prize list, experience texts, result
 * effect 64, sound 1004 and star effects. A loss gets result effect 66, sound 1005 and the two
 * training lists. Star effects are started from a coroutine that waits until the result effect
 * exists. Hiding the screen returns all effects to EffectSys and kills any auto-continue
 * countdown. The three scroll systems are set up in OnLoadComplete and later expanded and
 * refreshed with counts from BattleResultSys.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// 战斗结算界面
/// </summary>
public class UI034_BattleResult : BaseUGUI
{
    /// <summary>
    /// 产出滚动条
    /// </summary>
    [SerializeField]
    InfiniteScrollSys mPrizeScrollSys;

    /// <summary>
    /// 角色训练滚动条
    /// </summary>
    [SerializeField]
    InfiniteScrollSys mRoleScrollSys;

    /// <summary>
    /// 其它训练滚动条
    /// </summary>
    [SerializeField]
    InfiniteScrollSys mOtherScrollSys;

    /// <summary>
    /// 基础获得
    /// </summary>
    [SerializeField]
    Text mBaseStr;

    /// <summary>
    /// 额外获得
    /// </summary>
    [SerializeField]
    Text mExtraStr;

    /// <summary>
    /// 基础经验
    /// </summary>
    [SerializeField]
    Text mBaseExp;

    /// <summary>
    /// 额外经验
    /// </summary>
    [SerializeField]
    Text mExtraExp;

    /// <summary>
    /// 再次挑战文本
    /// </summary>
    [SerializeField]
    Text mAgainText;

    /// <summary>
    /// 再次挑战按钮
    /// </summary>
    [SerializeField]
    RectTransform mAgainBtnRect;

    /// <summary>
    /// 退出按钮
    /// </summary>
    [SerializeField]
    RectTransform mExitBtnRect;

    /// <summary>
    /// 胜利
    /// </summary>
    [SerializeField]
    GameObject mWinObj;

    /// <summary>
    /// 失败
    /// </summary>
    [SerializeField]
    GameObject mLoseObj;

    /// <summary>
    /// 结果特效
    /// </summary>
    EffectData mResultEffect = null;

    /// <summary>
    /// 序列
    /// </summary>
    private DG.Tweening.Sequence mSeq;

    /// <summary>
    /// 星星位置（中）
    /// </summary>
    readonly Vector3 StarCenterPos = new Vector3(16f, 135f, 1f);

    /// <summary>
    /// 星星位置（左）
    /// </summary>
    readonly Vector3 StarLeftPos = new Vector3(-45f, 135f, 1f);

    /// <summary>
    /// 星星位置（右）
    /// </summary>
    readonly Vector3 StarRightPos = new Vector3(77f, 135f, 1f);

    /// <summary>
    /// 二星左位置
    /// </summary>
    readonly Vector3 StarLeftPos1 = new Vector3(-28f, 135f, 1f);

    /// <summary>
    /// 二星右位置
    /// </summary>
    readonly Vector3 StarRightPos2 = new Vector3(44f, 135f, 1f);

    /// <summary>
    /// 中间按钮位置
    /// </summary>
    readonly Vector3 CenterBtnPos = (Vector2)new Vector2(21.5f, -211f);

    /// <summary>
    /// 右侧按钮位置
    /// </summary>
    readonly Vector3 RightBtnPos = (Vector2)new Vector2(154f, -211f);

    /// <summary>
    /// 星星特效标识
    /// </summary>
    List<EffectData> mStarEffectList = new List<EffectData>();

    /// <summary>
    /// 退出点击
    /// </summary>
    public void Exit()
    {
        // Zeroes the star count that ShowStar later reads; the same reset happens at the end of
        // BattleAgain.
        Singleton<BattleResultSys>.Inst.SetStarNum(0);
        // The previous scene type is restored only while the current scene is the battle scene;
        // the result is closed either way.
        if (MonoSingleton<SceneSys>.Inst.SceneKind == EScene.Battle)
        {
            MonoSingleton<SceneSys>.Inst.SetBeforeSceneType();
        }
        Singleton<BattleResultSys>.Inst.CloseResult();
    }

    /// <summary>
    /// 再次挑战
    /// </summary>
    public void BattleAgain()
    {
        // A continuous stage sends the next challenge and returns here, skipping both the star
        // reset and SendBattleStart below.
        if (MonoSingleton<BattleSys>.Inst.BattleKind == EBattleKind.ContinuStage)
        {
            Singleton<ContinuousSys>.Inst.SendNextChallenge();
            return;
        }
        else if (MonoSingleton<DungeonSys>.Inst.InDungeon && !MonoSingleton<DungeonSys>.Inst.IsTeamDungeon)
        {
            // A solo dungeon that fails CheckTime shows tip 28127 and stops. One that passes sends
            // the again socket, returns to the main UI and still falls through to restart the
            // stage below.
            if (MonoSingleton<DungeonSys>.Inst.CheckTime())
            {
                MonoSingleton<DungeonSys>.Inst.SendWarriorAgainSocket();
                MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.CenterTips, GText.Get(28127));
                return;
            }
        }
        Singleton<BattleResultSys>.Inst.SetStarNum(0);
        // Restarts the stage whose StageID the battle system still holds from the battle just
        // finished.
        MonoSingleton<BattleSys>.Inst.SendBattleStart(MonoSingleton<BattleSys>.Inst.StageID);
    }

    /// <summary>
    /// 设置产出
    /// </summary>
    /// <param name="num"></param>
    public void SetPrize(int num)
    {
        // The list is sized to num entries, and it scrolls to the first entry only when there is
        // at least one.
        mPrizeScrollSys.CommonExpand(num);
        if (num != 0)
        {
            mPrizeScrollSys.MoveToSomeOneForOneUnit(0);
        }
        mPrizeScrollSys.RefreshData();
    }

    /// <summary>
    /// 设置获得经验
    /// </summary>
    public void SetGetValue()
    {
        // ShowWin picks the labels and values. With 2, only the base label shows, with Value1, and
        // both extra texts are blanked. With 3, Value1 and Value2 show under their own labels. Any
        // other value shows ExpValue and ExExpValue.
        switch (MonoSingleton<BattleSys>.Inst.BattleLimit.ShowWin)
        {
            case 2:
                mBaseStr.text = GText.Get(21344);
                mExtraStr.text = string.Empty;
                mBaseExp.text = Singleton<BattleResultSys>.Inst.Value1.ToString();
                mExtraExp.text = string.Empty;
                break;
            case 3:
                mBaseStr.text = GText.Get(21245);
                mExtraStr.text = GText.Get(21246);
                mBaseExp.text = Singleton<BattleResultSys>.Inst.Value1.ToString();
                mExtraExp.text = Singleton<BattleResultSys>.Inst.Value2.ToString();
                break;
            default:
                mBaseStr.text = GText.Get(20746);
                mExtraStr.text = GText.Get(20747);
                mBaseExp.text = Singleton<BattleResultSys>.Inst.ExpValue.ToString();
                mExtraExp.text = Singleton<BattleResultSys>.Inst.ExExpValue.ToString();
                break;
        }
    }

    /// <summary>
    /// 设置战斗结果
    /// </summary>
    private void SetBattleResult()
    {
        // Effects left over from an earlier show are returned first, so a repeat show doesn't
        // stack them.
        DelResultEffect();
        ClearStar();

        // When ReBattle is 0 or flag 806 is not set, the retry button is hidden and exit is
        // centred. Otherwise exit moves right and retry shows its default text.
        if (MonoSingleton<BattleSys>.Inst.BattleLimit.ReBattle == 0 || !Singleton<GPlayerData>.Inst.CheckFlagAy(806))
        {
            mExitBtnRect.anchoredPosition = CenterBtnPos;
            mAgainBtnRect.gameObject.SetActive(false);
        }
        else
        {
            mExitBtnRect.anchoredPosition = RightBtnPos;
            mAgainText.text = GText.Get(20748);
            mAgainBtnRect.gameObject.SetActive(true);

            // Only a won continuous stage changes this layout: retry shows text 161651, and a
            // countdown starts if there is a next challenge and the VIP AutoContinu flag is set.
            // With no next challenge, the layout falls back to the centred exit alone.
            if (MonoSingleton<BattleSys>.Inst.BattleKind == EBattleKind.ContinuStage)
            {
                if (MonoSingleton<BattleSys>.Inst.IsWin)
                {
                    mAgainText.text = GText.Get(161651);
                    if (Singleton<ContinuousSys>.Inst.haveNextChallenge)
                    {
                        if (Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.AutoContinu))
                        {
                            CountdownNext();
                        }
                    }
                    else
                    {
                        mExitBtnRect.anchoredPosition = CenterBtnPos;
                        mAgainBtnRect.gameObject.SetActive(false);
                    }
                }
            }
        }

        if (MonoSingleton<BattleSys>.Inst.IsWin)
        {
            ShowWin();
        }
        else
        {
            ShowLose();
        }
    }

    /// <summary>
    /// 等待进行下一场战斗
    /// </summary>
    private void CountdownNext()
    {
        // Kills any running countdown first, so two sequences can't both send the next challenge.
        ClearSeq();
        // The sequence is built paused and played only after all steps are appended.
        mSeq = DOTween.Sequence().Pause();
        // The retry text counts 3, 2, 1 at one-second steps. After about three seconds the last
        // callback restores the text and sends the next challenge.
        mSeq.AppendCallback(() => { mAgainText.text = string.Format(GText.Get(161652), 3); });
        mSeq.AppendInterval(1);
        mSeq.AppendCallback(() => { mAgainText.text = string.Format(GText.Get(161652), 2); });
        mSeq.AppendInterval(1);
        mSeq.AppendCallback(() => { mAgainText.text = string.Format(GText.Get(161652), 1); });
        mSeq.AppendInterval(1);
        mSeq.AppendCallback(() =>
        {
            mAgainText.text = mAgainText.text = GText.Get(161651);
            Singleton<ContinuousSys>.Inst.SendNextChallenge();
        });
        mSeq.Play();
    }

    /// <summary>
    /// 显示星星动态
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    IEnumerator ShowStar(int num)
    {
        // With zero stars nothing is played and no wait happens.
        if (num == 0)
        {
            yield break;
        }
        // No star effect is played until mResultEffect has been set by ShowWin and has a game
        // object.
        yield return CoroutineUtil.WaitBool(() => { return mResultEffect != null && mResultEffect.gameObject != null; });
        // One star goes at the centre (x 16). Two go at the inner pair (x -28 and 44). Three go at
        // x 16, 77 and -45. Any other count plays nothing. Each returned EffectData is kept for
        // ClearStar.
        switch (num)
        {
            case 1:
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarCenterPos, Vector3.zero, Vector3.zero));
                break;
            case 2:
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarLeftPos1, Vector3.zero, Vector3.zero));
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarRightPos2, Vector3.zero, Vector3.zero));
                break;
            case 3:
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarCenterPos, Vector3.zero, Vector3.zero));
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarRightPos, Vector3.zero, Vector3.zero));
                mStarEffectList.Add(MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 65, true, transform, false, StarLeftPos, Vector3.zero, Vector3.zero));
                break;
            default:
                yield break;
        }
    }

    /// <summary>
    /// 显示星星动画
    /// </summary>
    public void ShowStar()
    {
        // Clearing first keeps a repeat call from leaving the previous stars on screen.
        ClearStar();
        CoroutineMgr.StartCoroutineEx(ShowStar((int)Singleton<BattleResultSys>.Inst.StarNum));
    }

    /// <summary>
    /// 显示胜利
    /// </summary>
    private void ShowWin()
    {
        mWinObj.SetActive(true);
        // The prize list length comes from BattleResultSys, and SetPrize scrolls to its first
        // entry when it is not empty.
        SetPrize(Singleton<BattleResultSys>.Inst.GetPrizeNum());
        SetGetValue();
        // The effect stored here is the one the ShowStar coroutine waits on, so stars follow it.
        mResultEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 64, true, transform);
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(1004, MultimediaSys.PlayMode.PlayOneShot);
        ShowStar();
    }

    /// <summary>
    /// 显示失败
    /// </summary>
    private void ShowLose()
    {
        // A loss shows no stars, prizes or experience texts, only the role and other training
        // lists.
        mLoseObj.SetActive(true);
        mResultEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 66, true, transform);
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(1005, MultimediaSys.PlayMode.PlayOneShot);
        mRoleScrollSys.CommonExpand(Singleton<BattleResultSys>.Inst.GetRoleTrainNum());
        mRoleScrollSys.RefreshData();
        mOtherScrollSys.CommonExpand(Singleton<BattleResultSys>.Inst.GetOtherTrainNum());
        mOtherScrollSys.RefreshData();
    }

    /// <summary>
    /// 删除结果特效
    /// </summary>
    private void DelResultEffect()
    {
        // Dropping the reference makes a ShowStar coroutine that is still waiting keep waiting
        // until a new result effect is played.
        MonoSingleton<EffectSys>.Inst.Return(mResultEffect);
        mResultEffect = null;
    }

    /// <summary>
    /// 清理星星特效
    /// </summary>
    private void ClearStar()
    {
        // Every recorded star effect goes back to EffectSys, then the list is emptied so none is
        // returned twice.
        for (int i = 0; i < mStarEffectList.Count; i++)
        {
            MonoSingleton<EffectSys>.Inst.Return(mStarEffectList[i]);
        }
        mStarEffectList.Clear();
    }

    /// <summary>
    /// 清理序列
    /// </summary>
    private void ClearSeq()
    {
        // Kill and then null, so later calls do nothing until CountdownNext builds a new sequence.
        if (mSeq != null)
        {
            mSeq.Kill();
            mSeq = null;
        }
    }

    /// <summary>
    /// The scroll systems are set up once here; SetPrize and ShowLose later expand and refresh
    /// them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mPrizeScrollSys.Init();
        mRoleScrollSys.Init();
        mOtherScrollSys.Init();
    }

    /// <summary>
    /// Both panels are hidden, then ShowWin or ShowLose turns exactly one back on. On hide, the
    /// countdown is killed too, so a pending auto-continue can't send the next challenge after the
    /// screen closes.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            mWinObj.SetActive(false);
            mLoseObj.SetActive(false);
            SetBattleResult();
        }
        else
        {
            DelResultEffect();
            ClearStar();
            ClearSeq();
        }
    }

    /// <summary>
    /// Returns the fixed resource name UI034 for this screen.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI034";
        }
    }
}
