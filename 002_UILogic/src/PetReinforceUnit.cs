/*
 * Fills one cell of a scrolling pet list. UpdateUnit highlights the cell when its index matches
 * PetSys's selected index. It then draws the pet at that index with a click handler, or shows the
 * cell as closed when the index is at or past the pet count. A click stores the index as the
 * selection and sets a flag, so the next UpdateUnit on this cell only updates the highlight, and
 * then asks the reinforce screen to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PetReinforceUnit : UIBehaviour, IUnitSetup
{
	[SerializeField]
	private PetItem					mItem;

	private PetInfo					mPetInfo;
	private int						mIdx;
	private bool					mUpdateSelectedOnly;

	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int Count)
	{
		bool isSelect = Count == Singleton<PetSys>.Inst.SelectedPetInfoIdx;
		mItem.mPetIcon.mSelect.SetActive(isSelect);
		if (mUpdateSelectedOnly)
		{
			mUpdateSelectedOnly = false;
			return;
		}


		// Listeners are cleared first so that a reused cell, including one that becomes closed,
		// does not keep the handler added for its previous pet.
		mItem.mPetIcon.mBtnIcon.onClick.RemoveAllListeners();

		if (Count < Singleton<PetSys>.Inst.GetPetCount())
		{
			mIdx = Count;
			mPetInfo = Singleton<PetSys>.Inst.GetPetByIdx(Count);

			bool isUse = false;
			if (mPetInfo.Id != 0 && mPetInfo.UseId != 0xff)
			{
				isUse = true;
			}

			PetIconManager.ProcessNormal(ref mItem.mPetIcon, mPetInfo, isSelect, isUse);

			mItem.mPetIcon.mBtnIcon.onClick.AddListener(OnClick);
		}
		else
		{
			PetIconManager.ProcessClose(ref mItem.mPetIcon);
		}
	}

	private void OnClick()
	{
		if(mPetInfo == null || mPetInfo.Id == 0)
		{
			return;
		}
		Singleton<PetSys>.Inst.SelectedPetInfoIdx = (ushort)mIdx;
		mUpdateSelectedOnly = true;
		UI150_PetReinforce petReinforceUI = Singleton<PetSys>.Inst.PetReinforceUI;
		if(petReinforceUI != null)
		{
			petReinforceUI.RefreshShow();
		}
	}

	[System.Serializable]
	public struct PetItem
	{
		public sPetIcon					mPetIcon;
	}
}
