/*
 * Puts a pet icon slot into one of four states: locked, empty, hidden, or showing a pet. Each
 * method only touches the widgets that are non-null, so a slot prefab can leave any of them out.
 * ProcessNormal falls back to the empty state when it has no pet. It also resets the icon size and
 * every badge it uses, so the methods can be called in any order on the same slot without leaving
 * marks from the previous state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class PetIconManager
{
    /// <summary>
    /// Locked state: the slot shows a fixed sprite at a smaller 40x47 size. Grade, growth, equip
    /// and select marks are cleared, and the button is disabled so it cannot be tapped.
    /// </summary>
    public static void ProcessPetLock(ref sPetIcon icon)
    {
        if (icon.mSelf != null)
            icon.mSelf.SetActive(true);
        if (icon.mColorLv != null)
            icon.mColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
        if (icon.mStarRank != null)
            icon.mStarRank.gameObject.SetActive(false);
        if (icon.mGrowLv != null)
            icon.mGrowLv.text = string.Empty;
        if (icon.mIcon != null)
        {
            icon.mIcon.gameObject.SetActive(true);
            icon.mIcon.rectTransform.sizeDelta = new Vector2(40f, 47f);
            icon.mIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk035");
        }
        if (icon.mBtnIcon != null)
            icon.mBtnIcon.interactable = false;
        if (icon.mEquip != null)
            icon.mEquip.SetActive(false);
        if (icon.mSelect != null)
            icon.mSelect.SetActive(false);
    }

    /// <summary>
    /// Empty state: unlike the locked one, it hides the pet image entirely and leaves the button
    /// enabled, so the slot still responds to taps. It does not touch the image size, because
    /// ProcessNormal sets that again when a pet is shown.
    /// </summary>
    public static void ProcessNoPetData(ref sPetIcon icon)
    {
        if (icon.mSelf != null)
            icon.mSelf.SetActive(true);
        if (icon.mColorLv != null)
            icon.mColorLv.overrideSprite = GFunction.GetColorLvIcon(0);
        if (icon.mStarRank != null)
            icon.mStarRank.gameObject.SetActive(false);
        if (icon.mGrowLv != null)
            icon.mGrowLv.text = string.Empty;
        if (icon.mIcon != null)
            icon.mIcon.gameObject.SetActive(false);
        if (icon.mEquip != null)
            icon.mEquip.SetActive(false);
        if (icon.mSelect != null)
            icon.mSelect.SetActive(false);
        if (icon.mBtnIcon != null)
            icon.mBtnIcon.interactable = true;
    }

    public static void ProcessClose(ref sPetIcon icon)
    {
        if (icon.mSelf != null)
            icon.mSelf.SetActive(false);
    }

    public static void ProcessNormal(ref sPetIcon icon, PetInfo info, bool isSelect = false, bool isUsed = false)
    {
        if (info == null)
        {
            ProcessNoPetData(ref icon);
            return;
        }
        if (icon.mSelf != null)
            icon.mSelf.SetActive(true);
        if (icon.mColorLv != null)
            icon.mColorLv.overrideSprite = GFunction.GetColorLvIcon(info.ColorLv);
        if (icon.mStarRank != null)
        {
            // A rank of 0 hides the star badge instead of looking up a sprite for it.
            if (info.StarRank > 0)
            {
                icon.mStarRank.gameObject.SetActive(true);
                icon.mStarRank.overrideSprite = GFunction.GetRankStarIcon(info.StarRank);
            }
            else
            {
                icon.mStarRank.gameObject.SetActive(false);
            }
        }
        if (icon.mGrowLv != null)
        {
            if (info.GrowLv > 0)
            {
                // For example, GrowLv 3 shows "+3"; level 0 shows nothing.
                icon.mGrowLv.text = "+" + info.GrowLv.ToString();
            }
            else
            {
                icon.mGrowLv.text = string.Empty;
            }
        }
        if (icon.mIcon != null)
        {
            icon.mIcon.gameObject.SetActive(true);
            // Restores the full 64x64 size, which ProcessPetLock may have shrunk.
            icon.mIcon.rectTransform.sizeDelta = new Vector2(64f, 64f);
            // The sprite name is "H_" plus the head icon number padded to four digits, so 12
            // becomes "H_0012".
            string name = string.Format("H_{0:0000}", info.AppearanceData.HeadIcon);
            icon.mIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(name);
        }

        if (icon.mEquip != null)
        {
            icon.mEquip.SetActive(isUsed);
        }

        if (icon.mSelect != null)
        {
            icon.mSelect.SetActive(isSelect);
        }
        if (icon.mBtnIcon != null)
            icon.mBtnIcon.interactable = true;
    }
}
