/*
 * Runs the level-up guide in three stages: a level-up panel, then an animation that flies a newly
 * opened skill icon and then a newly opened function to its place on the main UI (UI002), then the
 * function tutorial from TeachSys. Callbacks drive the progress. Effect end handlers and DOTween
 * callbacks move from skill to function (showMoveKind 0, then 1), and TeachEnd reopens this UI
 * with ShowKind 1 while LvUpGuideSys has more functions. isLock blocks clicks while an animation
 * runs, and if the main UI is not visible the step is queued back to LvUpGuideSys.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UI010_LvUpGuide : BaseUGUI
{
	#region 引用的物件
    public Vector3 ItemBasePos;
	public GameObject LvGroup;
	public GameObject MoveGroup;
	public GameObject MoveBG;
	public Text Lv;
	public Text Msg1;
	public Text Msg2;
	public Text Msg3;
	public Image BG;
	public Image MoveItem;
	public Text MoveMsg;
	public Text MoveBGMsg;
	public RectTransform[] MoveAy; // 1,2,3,4,5
	public float WaitMoveTime = 0.5f;
	// 技能
	sSkillType tempSkill = new sSkillType();
	// 功能,
	sMainBtnType tempBtn = new sMainBtnType();

    private float DODGE_MOVE_TIME = 1f;

       /// <summary>
       /// Set once GetEffect has reset the main UI buttons, so hiding this UI does not reset them a
       /// second time.
       /// </summary>
       private bool isResetMainUI ;

	byte showMoveKind;// 0=技能,非0=功能
	bool isLock;

	EffectData effectData;
	#endregion
	#region 事件
	public void Click_CloseUI()
	{
		// Clicks are ignored while an animation runs; if there is nothing to fly, the guide goes
		// straight to the tutorial.
		if(isLock)return;
		if( !ShowMoveGroup())
		{
			// 等技能/系統鎖標題出來
			ShowTeach();
		}
	}
	#endregion
	#region 過程
	void ShowLvGroup()
	{

		isLock = false;
		BG.color = new Color32(0,0,0,160);
		// ShowKind 0 shows the level-up panel and waits for a click; any other value skips the
		// panel.
		if(Singleton<LvUpGuideSys>.Inst.ShowKind == 0)
		{
			LvGroup.SetActive(true);
			MoveGroup.SetActive(false);

			Lv.text = string.Format(GText.Get(20008),Singleton<LvUpGuideSys>.Inst.GetLv());
			Msg1.text = Singleton<LvUpGuideSys>.Inst.GetMsg1();
			Msg2.text = Singleton<LvUpGuideSys>.Inst.GetMsg2();
			Msg3.text = Singleton<LvUpGuideSys>.Inst.GetMsg3();
			effectData = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Session,23,true,transform);

			MonoSingleton<MultimediaSys>.Inst.PlayAudio(1011, MultimediaSys.PlayMode.PlayOneShot, 1.0f);
		}
		else
		{
			Click_CloseUI();
		}
	}
	/// <summary>
	/// 秀新功能與技能
	/// </summary>
	/// <returns></returns>
	bool ShowMoveGroup()
	{
		// Locks clicks until MoveEffectEnd or a hide unlocks them. Returns true when an animation
		// started or the UI closed to requeue, and false when there is nothing to fly.
		isLock = true;
		if(!MonoSingleton<UGUIManager>.Inst.IsUIVisible(UIID.UI002))
		{
			// 仍未秀MainUI 退回去列
			Singleton<LvUpGuideSys>.Inst.AddShowTeach(false);
			MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.UI010,true);
			return true;
		}

		byte kind = showMoveKind == 0 ? Singleton<LvUpGuideSys>.Inst.GetOpenSkill() : Singleton<LvUpGuideSys>.Inst.GetOpenFunction();
		if(showMoveKind == 0)
		{ // 秀技能

            // During the login tutorial no skill is flown, and the caller moves on to the
            // tutorial.
            if (Singleton<LvUpGuideSys>.Inst.GetIsLoginTeach()) return false;


            if (kind == 0)
            {
                // 沒技能，秀功能
                showMoveKind = 1;
                // Recurses at most once, because showMoveKind is now 1 and the function branch
                // never recurses.
                return ShowMoveGroup();
            }

            sWarriorType type = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(0).ID);
			// The skill comes from the first warrior's job and the opened skill index; a skill ID
			// of 0 means there is none.
			sClassSkill cSkill = Singleton<GData>.Inst.GetClassSkill(type.Job,Singleton<LvUpGuideSys>.Inst.GetOpenSkill());
			tempSkill = Singleton<GData>.Inst.GetSkillData(cSkill.SkillNo);
			if(tempSkill.ID == 0)
			{// 沒技能，秀功能
				showMoveKind = 1;
				return ShowMoveGroup();
			}
		}
		else
		{ // 秀功能
			if(kind == 0)
			{ // 沒功能，不秀了
				return false;
			}

			tempBtn = Singleton<GData>.Inst.GetMainBtn(kind);
            //性別限制功能按鈕,第二個UI不秀出來
            if (tempBtn.Idx == 0)
                return false;
        }

		if(effectData != null)
		{
			MonoSingleton<EffectSys>.Inst.Return(effectData);
			effectData = null;
		}
		LvGroup.SetActive(false);
		MoveGroup.SetActive(true);
		MoveBG.SetActive(true);
		MoveBGMsg.text = showMoveKind == 0 ? GText.Get(21530) + string.Format(GText.Get(21531),GText.Get(tempSkill.Name)) : string.Format(GText.Get(21472),tempBtn.OpenLv,GText.Get(tempBtn.Name));
		MoveItem.gameObject.SetActive(true);
        MoveItem.rectTransform.localPosition = ItemBasePos;
        // Function icons are sprites named bk followed by the three-digit PicNo, so PicNo 7 gives
        // bk007.
        MoveItem.overrideSprite = showMoveKind == 0? GFunction.GetSkillIcon(tempSkill.Icon): MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("bk{0:000}",(int)tempBtn.PicNo));
		MoveMsg.text = showMoveKind == 0 ? string.Empty : GText.Get(tempBtn.Name);
		// MoveEffectEnd runs when this effect finishes.
		MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Session,32,0,false,MoveItem.transform,MoveEffectEnd);

		return true;
	}

	Sequence useSequence = null;
	void MoveEffectEnd(EffectData data)
	{
		// Skills fly to MoveAy[4] and functions to MoveAy[PlaceKind % 4], so PlaceKind 6 uses
		// MoveAy[2].
		var pos = showMoveKind == 0? MoveAy[4].localPosition : MoveAy[tempBtn.PlaceKind % 4].localPosition; // PlaceKind的值越來越大(mainButtnType.csv)
		// Any earlier sequence is killed so that two flights never run together.
		if(useSequence != null)
		{
			useSequence.Kill();
			useSequence = null;
		}
		useSequence = DOTween.Sequence().OnKill(delegate ()
		{
			useSequence = null;
		});

		useSequence.AppendInterval(WaitMoveTime);
		useSequence.AppendCallback(delegate(){
			MoveBG.SetActive(false);
		});

		useSequence.Append(MoveItem.transform.DOLocalMove(pos,DODGE_MOVE_TIME));
		useSequence.AppendCallback(delegate() {
			// After the skill lands, unlock and call Click_CloseUI again to fly the function;
			// after the function lands, play its button effect.
			if(showMoveKind == 0)
			{
				showMoveKind = 1;
				isLock = false;
				Click_CloseUI();
			}
			else
			{
				GetEffect();
			}
		});
	}
	// 抓功能的位置
	void GetEffect()
	{
		MoveItem.gameObject.SetActive(false);
		// The background becomes nearly transparent so the main UI shows through.
		BG.color = new Color32(0,0,0,1);
		UI002_Main main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIID.UI002) as UI002_Main;
		if(main)
		{
            isResetMainUI = true;
            main.ResetMainUIButton();
            // 移動UI
            switch (tempBtn.PlaceKind % 4)
            {
                // Only PlaceKind % 4 values of 2 or 3 move the main UI; other values leave it in
                // place.
                case 2: // 移到右邊
                    main.TeachMoveRightUI();
                    break;
                case 3: // 移到下面
                    main.TeachMoveDownUI();
                    break;
            }
            // 取按鈕座標
            Transform trans = main.GetFunctionBtn(tempBtn.Idx);
			// If the button exists, its effect calls GetEffectEnd; otherwise execution falls
			// through and continues at once without the effect.
			if(trans)
			{// 秀動畫，在秀功能
				MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Session,34,0,false,trans,GetEffectEnd);
				return;
			}
		}
		// 沒秀到功能，可能是功能不存在，找不到表現，直接下一步
		GetEffectEnd(null);
	}

    void GetEffectEnd(EffectData data)
    {
        // 找下個東西秀或是關閉
        ShowTeach();

    }

	// 秀功能步驟
	void ShowTeach()
	{
		// 關掉第三個UI xD
		MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.UI010,true);
		// Teach number 0 means no tutorial is left, so the guide finishes right away.
		byte no = Singleton<LvUpGuideSys>.Inst.GetTeachNo();
		if(no == 0)
		{ // 教學不在了
			TeachEnd();
			return;
		}

        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
        {
            // 仍未秀MainUI 退回去列
            Singleton<LvUpGuideSys>.Inst.AddShowTeach(false);
            return;
        }
        // When no function was flown (Idx 0), the currently opened function is looked up so the
        // main UI can be moved for it.
        if (tempBtn.Idx == 0)
        {
            byte tempFuncIndex = Singleton<LvUpGuideSys>.Inst.GetOpenFunction();
            tempBtn = Singleton<GData>.Inst.GetMainBtn(tempFuncIndex);
        }
        UI002_Main main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIID.UI002) as UI002_Main;
        if (main)
        {
            switch (tempBtn.PlaceKind % 4)
            {
                case 2: // 移到右邊
                    main.TeachMoveRightUI();
                    break;
                case 3: // 移到下面
                    main.TeachMoveDownUI();
                    break;
            }
        }
        // 說明
        Singleton<TeachSys>.Inst.RunTeach(ETeachKind.Funtion,no,TeachEnd);
	}

    // 教學有結束
    void TeachEnd()
    {
        // When more functions remain, this UI reopens with ShowKind 1, so the level-up panel is
        // skipped and ShowLvGroup goes straight to Click_CloseUI.
        if (Singleton<LvUpGuideSys>.Inst.NextFunction())
        { // 有東西可以秀，秀下個
            Singleton<LvUpGuideSys>.Inst.ShowKind = 1;
            MonoSingleton<UGUIManager>.Inst.OpenUI(UIID.UI010);
        }
        else
        {
            // 完全沒有教學了，關閉教學
            if (Singleton<LvUpGuideSys>.Inst.LvUpDataListCount > 0)
                return;
            // Reached only when no level-up entries remain: if this UI has been opened again it
            // waits, otherwise the level condition is reported as passed.
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(10))
                return;
            Singleton<CelebrationActiveSys>.Inst.mLevelLimitedUIData.LvConditionPass();
        }
    }

    #endregion

    #region Base methods
    protected override void OnLoadComplete()
	{

	}
	protected override void OnShow(bool isShow)
	{
        if (isShow)
		{
			ShowLvGroup();
		}
		else
		{
            // 離開UI時回復原本的UI位置
            if(!isResetMainUI)
            {
                // The main UI layout is restored here only when GetEffect has not already reset
                // it.
                UI002_Main main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UIID.UI002) as UI002_Main;
                if (main)
                {

                    main.ResetMainUIButton();
                }
            }
             
            if(effectData != null)
			{
				MonoSingleton<EffectSys>.Inst.Return(effectData);
				effectData = null;
			}
			// State is reset so the next opening starts again from the skill step.
			isLock = false;
			isResetMainUI = false;
			showMoveKind = 0;


        }
    }

	/// <summary>
	/// The page data is ignored, and this starts the same way as a normal show.
	/// </summary>
	protected override void OnShow(int[] pageAy)
	{
		ShowLvGroup();
	}
	public override string ResName
	{
		get { return "UI010"; }
	}
	#endregion
}
