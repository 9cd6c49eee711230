/*
 * Draws one slot of the pet grid and handles its clicks. Each slot index falls into one of four
 * states: an owned pet, an open but empty slot below PetNowNum, a locked slot that can be bought,
 * or a closed slot. Clicking an owned pet records it as selected and asks the pet screen, when
 * present, to redraw; the flag it sets makes this unit's next UpdateUnit refresh only the
 * selection frame. Clicking a locked slot queries the slot price, shows a confirm box, and sends
 * the purchase on confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PetInfoUnit : UIBehaviour, IUnitSetup
{
    [System.Serializable]
    public struct PetItem
    {
        public sPetIcon mPetIcon;
    }

    
    [SerializeField]
    private PetItem mItem;

    private PetInfo mPetInfo;
    private int mIdx;
    private bool mUpdateSelectedOnly;

    #region IUnitSetup implementation
    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int Count)
    {
        // The selection frame is updated before the early return, so a selection-only refresh
        // still moves the highlight.
        bool isSelectPet = (Count == Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        mItem.mPetIcon.mSelect.SetActive(isSelectPet);

        // Set by OnClick and consumed here once, so the call that follows a click skips rebinding
        // the icon and listener.
        if (mUpdateSelectedOnly)
        {
            mUpdateSelectedOnly = false;
            return;
        }

        // Cleared before branching, so empty and closed slots end with no click handler.
        mItem.mPetIcon.mBtnIcon.onClick.RemoveAllListeners();

        if (Count < Singleton<PetSys>.Inst.GetPetCount())
        {
            mIdx = Count;
            mPetInfo = Singleton<PetSys>.Inst.GetPetByIdx(Count);
           
            bool inBattle = false;
            if (mPetInfo.Id != 0)
            {
                // Any UseId other than 255 marks the pet as in battle; an entry with Id 0 is never
                // marked.
                inBattle = (mPetInfo.UseId != 255);
            }

            PetIconManager.ProcessNormal(ref mItem.mPetIcon, mPetInfo, isSelectPet, inBattle);
            mItem.mPetIcon.mBtnIcon.onClick.AddListener(OnClick);
        }
        else if (Count < Singleton<GPlayerData>.Inst.PetNowNum)
        {
            PetIconManager.ProcessNoPetData(ref mItem.mPetIcon);
        }
        else if (Count < 15)//这个15是最高可开启的宠物格
        {
            PetIconManager.ProcessPetLock(ref mItem.mPetIcon);
            mItem.mPetIcon.mBtnIcon.interactable = true;
            mItem.mPetIcon.mBtnIcon.onClick.AddListener(() =>
            {
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.PetSlot, CostQueryCallBack);

            }
            );

        }
        else
        {
            PetIconManager.ProcessClose(ref mItem.mPetIcon);
        }
    }

    private void CostQueryCallBack(bool isSuccess, EUISell[] ids)
    {
        if (!isSuccess)
            return;

        uint val = 0;
        string text = string.Empty;

        // Only the first PetSlot entry in ids opens the confirm box, and that box's confirm action
        // is SendMsgBuyPetSlot.
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] == EUISell.PetSlot)
            {
                val = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.PetSlot);
                text = string.Format(GText.Get(370935), val);
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370934), text, null, 0, null, 0, string.Empty, SendMsgBuyPetSlot, 0, string.Empty, TextAnchor.MiddleCenter);
                return;
            }

        }
    }

    #endregion

    private void SendMsgBuyPetSlot(GameObject obj, int tagIndex)
    {
        TPacket.SendBufToTemp();
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PetSlot, TPacket.TempBuf);
    }

    void OnClick()
    {
        if (mPetInfo == null || mPetInfo.Id == 0)
            return;

        Singleton<PetSys>.Inst.SelectedPetInfoIdx = (ushort)mIdx;

        mUpdateSelectedOnly = true;

        UI148_PetInfo UIPetInfo = Singleton<PetSys>.Inst.PetInfoUI;
        if(UIPetInfo != null)
        {
            UIPetInfo.ShowPet();
            UIPetInfo.RefreshScrollData();
        }
    }
}
