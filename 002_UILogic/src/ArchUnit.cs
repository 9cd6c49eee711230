/*
 * Keeps the widget references for one arch entry in ArchItem and hands them by ref to the arch
 * screen's current switch object, which fills them when it implements IArchUnit. The entry whose
 * ChapterObj is named DownObj also gets a particle effect on its reward image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArchUnit : UIBehaviour, IUnitSetup {

	[SerializeField]
	public ArchItem archItem = new ArchItem();

	[System.Serializable]
	public struct ArchItem
	{
		public GameObject ChapterObj;
		public Text Text_Chapter;
		public Text Text_Content;
		public Image Image_ArchImg;
		public Image Image_Reward;
		public Image MuitlImage;
		public Image StarLv;
		public Button Button_Reward;
		public Image Image_Chapter;
		public Button Button_Chapter;
		public GameObject StatusOK;
		public GameObject NowObj;
		public Text Title_add1;
		public Text Title_add2;
		public Text Text_Time;
		public GameObject LockObj;
		public EffectData PrizeLight;
	}

	public GameObject Unit {
		get { return gameObject; }
	}

	public void UpdateUnit(int count) {
		// PrizeLight is kept after the first play, so later updates do not start a second effect.
		if (archItem.ChapterObj.name == "DownObj" && archItem.PrizeLight == null) {
			archItem.PrizeLight = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.bg, 31, true, archItem.Image_Reward.transform);	
		}
		
		var UIArch = (UI036_Arch)MonoSingleton<UGUIManager>.Inst.GetUIComponent(36);
		if (UIArch.UISwitch != null) {
			if (UIArch.UISwitch is IArchUnit) {
				(UIArch.UISwitch as IArchUnit).UpdateUnit(count, ref archItem);
			}
		}
	}
}
