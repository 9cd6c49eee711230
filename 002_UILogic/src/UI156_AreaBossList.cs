/*
 * Shows a list of area bosses in an infinite scroll view and sets the panel's extra controls for
 * how it was opened. The plain show and load paths refresh the full boss list, while the
 * page-array show takes a scene ID, refreshes only that scene's bosses, shows its name and hides
 * the map button. Every path refreshes AreaBossListSys before the list reads its count. The close
 * button goes back to the world map or to the main UI, depending on the OpenFromMap flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI156_AreaBossList : BaseUGUI
{
    [Serializable]
    public class BossList
    {
        [SerializeField]
        GameObject mSelf;

        [SerializeField]
        InfiniteScrollSys mScrollSystem;

        public void Init()
        { mScrollSystem.Init(); }

        public void OnShow(bool isShow)
        {
            mSelf.SetActive(isShow); 
            if(isShow)
            {
                // The row count comes from AreaBossListSys, so RefreshShownBossesList must run
                // first, as each caller here does.
                mScrollSystem.CommonExpand(Singleton<AreaBossListSys>.Inst.TotalOfShownBosses);
                // Jumps back to the first entry so a reopened list doesn't keep its old scroll
                // position.
                mScrollSystem.MoveToSomeOneForOneUnit(0);
                mScrollSystem.RefreshData();
            }
        }
    }

    [Flags]
    enum eAreaBossListSwitch
    {
        None = 0,
        /// <summary>
        /// Bits can be combined; AdjustInterface shows each element whose bit is set and hides
        /// every other one.
        /// </summary>
        NavigationButton = 1 << 0,
        SceneNameText = 1 << 1,
    }

    [SerializeField]
    Button mButtonForClosing = null;

    [SerializeField]
    Button mButtonForGoingToMapInterface = null;

    [SerializeField]
    GameObject mCurrentSceneText = null;

    [SerializeField]
    BossList mBossList;

    protected override void InitBtnFunc()
    {
        AddClosingEventToButton(mButtonForClosing);
        AddGoingToMapEvent(mButtonForGoingToMapInterface);
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            AdjustInterface(eAreaBossListSwitch.NavigationButton);
            Singleton<AreaBossListSys>.Inst.RefreshShownBossesList();
            mBossList.OnShow(true);
        }
    }

    /// <summary>
    /// Call this version if you want to explicitly choosing the group of boss you want to show.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        // An empty array does nothing, and only the first element is read.
        if(pageAy.Length > 0)
        {
            ushort sceneID = GUtil.ToUshort(pageAy[0]);
            AdjustInterface(eAreaBossListSwitch.SceneNameText);
            Singleton<AreaBossListSys>.Inst.RefreshShownBossesList(sceneID);
            SetSceneName(sceneID);
            mBossList.OnShow(true);
        }
    }

    protected override void OnLoadComplete()
    {
        Singleton<AreaBossListSys>.Inst.RefreshShownBossesList();
        mBossList.Init();
        mBossList.OnShow(true);
    }

    public override string ResName { get { return "UI156"; } }

    void SetSceneName(ushort sceneID)
    {
        Text comp = mCurrentSceneText.GetComponentInChildren<Text>();
        if(comp != null)
        {
            uint cityNameID = 0;
            // There is no break, so if several towns match, the last one wins; with no match the
            // name ID stays 0.
            for (int i = 0; i < Singleton<WorldMapSys>.Inst.TownDataAy.Length; ++i)
            {
                if (Singleton<WorldMapSys>.Inst.TownDataAy[i].SceneID == sceneID)
                {
                    cityNameID = Singleton<WorldMapSys>.Inst.TownDataAy[i].cityNameID;
                }
            }
            comp.text = GText.Get(cityNameID);
        }
        else
        {
            D.warn("Missing scenename object in " + typeof(UI156_AreaBossList).Name);
        }
    }

    void AddClosingEventToButton(Button target)
    {
        // Clearing first keeps repeated button setup from stacking duplicate handlers.
        target.onClick.RemoveAllListeners();
        target.onClick.AddListener(() =>
        {
            if (Singleton<AreaBossListSys>.Inst.OpenFromMap)
            {
                MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.AreaBossList, true);
                Singleton<WorldMapSys>.Inst.OnOpenUI(EMapAssist.EM_World);
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            }

            // Reset after either branch, so the next close goes to the main UI unless the flag is
            // set again.
            Singleton<AreaBossListSys>.Inst.OpenFromMap = false;
        });
    }

    void AddGoingToMapEvent(Button target)
    {
        target.onClick.RemoveAllListeners();
        target.onClick.AddListener(() =>
        {
            sSceneType sceneData = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID);
            // A transfer needs both a big map in the scene system and a nonzero BigMapID for the
            // player's current scene; otherwise text 21475 is shown instead.
            bool sceneCanTransfer = MonoSingleton<SceneSys>.Inst.isHaveBigMap && sceneData.BigMapID != 0;
            if (sceneCanTransfer)
            {
                MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
                // The world map opens only in the callback handed to Send003_021, after the main
                // UI is restored.
                Singleton<PubSys>.Inst.Send003_021(() => { Singleton<WorldMapSys>.Inst.OnOpenUI(EMapAssist.EM_World); });
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.OnlyText, GText.Get(21475));
            }
        });
    }

    void AdjustInterface(eAreaBossListSwitch enabledComponent)
    {
        // Passing NavigationButton alone shows the map button and hides the scene name text;
        // SceneNameText does the reverse.
        mButtonForGoingToMapInterface.gameObject.SetActive(enabledComponent.Have(eAreaBossListSwitch.NavigationButton));
        mCurrentSceneText.SetActive(enabledComponent.Have(eAreaBossListSwitch.SceneNameText));
    }
}
