/*
 * Holds the client state for one hero-assembly draw activity: its ID, display data from the
 * seek-warrior setup, sell IDs and prices, role-count progress and the free-draw timer. GetOpenAct
 * requests the activity package. On success ActiveUpdateCallback stores the kind and times,
 * applies the package through SetData, notifies the caller, and then queries prices.
 * QueryExchangePrice fills in the currency and price for single and ten draws, while
 * GetMustGetRoleCount and SendFreeTime ask RoleCountSys for the counters read through SurplusTime
 * and ReciprocalTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroData
{
    /// <summary>
    /// Warrior IDs of this activity's seek group, rebuilt on each SetData.
    /// </summary>
    public List<ushort> SeekWarriorIdList = new List<ushort>();

    ushort mActId;
    public ushort ActId { get { return mActId; } }
    public byte SeekDataGroup; //尋訪人員分組編號
    public int PirzeID = 0; //獎勵編號
    public string PicName;  //圖片名稱    
    public uint Promotion = 0; //促銷期間    
    public bool OpenNew = false; //是否開啟NEW

    public ItemSys.eItemValueKind OneKind;
    public EUISell UISellNum_One;
    public uint OnePirce = 0;

    public ItemSys.eItemValueKind TenKind;
    public EUISell UISellNum_Ten;
    public uint TenPirece = 0;

    public ERoleCount HeroRoleCount;
    public byte SurplusTime;

    public DateTime ReciprocalTime
    {
        // Converts the RoleCountSys time count for FreeRoleTime with DelphiTimeToDateTime and adds
        // one day.
        get { return GFunction.DelphiTimeToDateTime(Singleton<RoleCountSys>.Inst.GetRoleTimeCount((byte)FreeRoleTime)).AddDays(1f); }
    }

    public uint SubtitleTenID = 0; //再抽次數獎勵標示

    public bool IsShowProbability = false; //是否顯示抽獎機率
    /// <summary>
    /// False until a package reply has succeeded; after that it follows the activity's time window.
    /// </summary>
    public bool IsOpen { get { return (SuccessGetActData) ? CheckActIsOpen() : SuccessGetActData; } }
    public bool IsFree { get { return CheckIsFree(); } }

    public ERoleTimeCount FreeRoleTime = ERoleTimeCount.None;

    public int SeekWeights = 0;
    public int PrizeWeights = 0;

    

    public HeroData(sActData actData)
    {
        mActId = actData.ActID;
    }

    public void SetData(sActData actData, sSeekWarrior seekData)
    {
        SeekDataGroup = seekData.Kind;
        // The image name is built from VipLv, for example VipLv 3 gives "T_065_3".
        PicName = string.Format("T_065_{0}", seekData.VipLv);
        Promotion = seekData.giftHint;
        OpenNew = GUtil.GetFlag(seekData.Parm, 2);
        PirzeID = seekData.ItemID;

        // ValueAy slot layout used here: 1 and 2 are weights, 3 and 4 are the one and ten sell
        // IDs, 6 is the role count, 7 the subtitle, 8 the probability switch, and 9 the free
        // timer. Slot 5 is read in ActiveUpdateCallback, so the array needs at least 10 entries.
        SeekWeights = (int)actData.ValueAy[1];
        PrizeWeights = (int)actData.ValueAy[2];

        UISellNum_One = (EUISell)(int)actData.ValueAy[3];
        UISellNum_Ten = (EUISell)(int)actData.ValueAy[4];

        HeroRoleCount = (ERoleCount)(int)actData.ValueAy[6];
        SubtitleTenID = actData.ValueAy[7];

        IsShowProbability = (actData.ValueAy[8] != 0);

        FreeRoleTime = (ERoleTimeCount)(int)actData.ValueAy[9];

        SetSeekDataList();
    }

    void SetSeekDataList()
    {
        SeekWarriorIdList.Clear();
        var warriorAy = Singleton<GData>.Inst.GetSeekWarriorByKind(SeekDataGroup);
        // An empty group leaves the list empty.
        if (warriorAy.Count <= 0) return;

        for (int i = 0; i < warriorAy.Count; i++)
        {
            SeekWarriorIdList.Add(warriorAy[i].WarriorID);
        }
    }

    /// <summary>
    /// Only one pending price callback is kept; a second query before the reply replaces it.
    /// </summary>
    QueryPriceCallback PriceCallback;

    public void QueryExchangePrice(QueryPriceCallback call = null)
    {
        PriceCallback = call;
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(new EUISell[] { UISellNum_One, UISellNum_Ten }, InquiryExChangePrice, true);
    }


    /// <summary>
    /// On failure the stored callback is dropped without being called. Reply IDs are sorted into
    /// single or ten draws across the six activity variants, and other IDs are ignored. The
    /// callback fires at most once.
    /// </summary>
    void InquiryExChangePrice(bool success, EUISell[] id)
    {
        if (!success)
        {
            D.log("HeroData InquiryExChangePrice error");
            PriceCallback = null;
            return;
        }
        for (int i = 0; i < id.Length; i++)
        {
            switch (id[i])
            {
                case EUISell.OneSeekHeroAssembly1:
                case EUISell.OneSeekHeroAssembly2:
                case EUISell.OneSeekHeroAssembly3:
                case EUISell.OneSeekHeroAssembly4:
                case EUISell.OneSeekHeroAssembly5:
                case EUISell.OneSeekHeroAssembly6:
                    OneKind = (ItemSys.eItemValueKind)Singleton<UIConsumeSys>.Inst.GetUIConsumerUsekind(id[i]);
                    OnePirce = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
                    break;

                case EUISell.TenSeekHeroAssembly1:
                case EUISell.TenSeekHeroAssembly2:
                case EUISell.TenSeekHeroAssembly3:
                case EUISell.TenSeekHeroAssembly4:
                case EUISell.TenSeekHeroAssembly5:
                case EUISell.TenSeekHeroAssembly6:
                    TenKind = (ItemSys.eItemValueKind)Singleton<UIConsumeSys>.Inst.GetUIConsumerUsekind(id[i]);
                    TenPirece = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
                    break;
            }
        }

        if (PriceCallback != null)
        {
            PriceCallback();
            PriceCallback = null;
        }
    }

    ActiveSetDataCallback SetDataCallback;
    /// <summary>
    /// Overwritten on every package reply with that reply's success.
    /// </summary>
    public bool SuccessGetActData = false;

    public void GetOpenAct(ActiveSetDataCallback call = null)
    {
        // Kept until the reply arrives; another call before then replaces it.
        SetDataCallback = call;
        Singleton<ActiveSys>.Inst.Send_UpdateActive(mActId, ActiveUpdateCallback);
    }

    void ActiveUpdateCallback(bool success, ActivePackage activePackage)
    {
        SuccessGetActData = success;
        if (success)
        {
            ActKind = activePackage.ActKind;
            ActStart = activePackage.GetActStart();
            ActEnd = activePackage.GetEndTime();

            // ValueAy[5] selects the seek-warrior setup.
            var seekData = Singleton<GData>.Inst.GetSeekWarriorSetData((byte)activePackage.GetActData().ValueAy[5]);  // 尋訪設定

            SetData(activePackage.GetActData(), seekData);
        }

        // The caller's callback runs after the package is applied, so on success it sees this
        // reply's times, but prices are queried afterwards.
        if (SetDataCallback != null)
        {
            SetDataCallback(success, mActId);
            SetDataCallback = null;
        }
        if (!success) return;

        if(SuccessGetActData)
            QueryExchangePrice();
    }

    public void GetMustGetRoleCount()
    {
        // HeroRoleCount comes from ValueAy[6] and is the default value until SetData has run.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)HeroRoleCount, RoleCountCallback);
    }

    void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (!success) return;
        if (infoAy.ContainsKey((ushort)HeroRoleCount))
        {
            // SurplusTime is the number of draws left until the next multiple of ten; for example
            // Now 23 leaves remainder 3 and gives 7, and Now 30 gives 10.
            int addUpTotalNow = infoAy[(ushort)HeroRoleCount].Now % 10;
            SurplusTime = (byte)(ushort)(10 - addUpTotalNow);
        }
    }

    public void SendFreeTime()
    {
        // None means the activity has no free-draw timer.
        if (FreeRoleTime != ERoleTimeCount.None)
            Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo((byte)FreeRoleTime);
    }


    public byte ActKind;//活動分類
    public DateTime ActStart;//活動開始時間
    public DateTime ActEnd;//活動結束時間


    public bool CheckActIsOpen()
    {
        // Kind 0 counts as always open. Otherwise the window includes the start time and excludes
        // the end time.
        if (ActKind == 0) return true;

        if (ActStart <= Singleton<GData>.Inst.ServerDateTime && ActEnd > Singleton<GData>.Inst.ServerDateTime)
        {
            return true;
        }

        return false;
    }

    public bool CheckIsFree()
    {
        // Free only strictly after ReciprocalTime, whereas the red dot in HeroAssemblySys already
        // shows when the two times are equal.
        if (Singleton<GData>.Inst.ServerDateTime > ReciprocalTime)
        {
            return true;
        }

        return false;
    }
}
