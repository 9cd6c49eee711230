using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrainUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private TrainUnit.sTrainUnit mTrainUnit = new TrainUnit.sTrainUnit();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int Count)
  {
    // The training overview screen fills the struct by reference and needs to be loaded.
    Singleton<TrainOverviewSys>.Inst.UI.UpdateUnit(Count, ref this.mTrainUnit);
  }

  [Serializable]
  public struct sTrainUnit
  {
    public GameObject mSelf;
    public Text mName;
    public Button mBtn;
    public Text mClass;
    public Text mLimitText;
    public GameObject mDot;
    public Image mIcon;
  }
}
