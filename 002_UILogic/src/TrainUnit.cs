/*
 * A train row whose references are filled, by ref and for the given count, by the UI held in
 * TrainOverviewSys.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TrainUnit : UIBehaviour, IUnitSetup
{
  /// <summary>
  /// Second value UI021 gets when opened from the role screen (UI015 passes 2).
  /// </summary>
  public enum eTrainRoll
  {
    eTrainRollBtn = 2
  }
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
    // The unit keeps no index of its own, so mapping Count to data is left entirely to the
    // overview UI.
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
