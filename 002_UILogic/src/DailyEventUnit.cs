/*
 * A daily mission row. It reads one mission from the daily event system and shows its title,
 * picture, activity reward, progress, content, open days, open hours and one state button. The
 * button is chosen by completion first, then by expiry, then by movement type. Tapping the row
 * navigates to the mission's target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailyEventUnit : UIBehaviour, IUnitSetup
{
  /// <summary>
  /// Each value is a position in mButton; ShowButton activates only that one.
  /// </summary>
  private enum ButtonInfo : byte
  {
    Move = 0,
    Complete = 1,
    Over = 2,
    None = 3,
  }

  [System.Serializable]
  private struct DayIcon
  {
    public Text Label;
    public GameObject gameObject;
  }

  [SerializeField]
  private Text mTitle;
  [SerializeField]
  private Image mPicture;
  [SerializeField]
  private Text mActiveReward;
  [SerializeField]
  private Text mFinishCount;
  [SerializeField]
  private Text mTime;
  [SerializeField]
  private Text mContent;

  [SerializeField]
  private GameObject[] mButton;

  [SerializeField]
  private DayIcon[] mWeekIcons;

  [SerializeField]
  private UIRelocation mPositionControl;

  private DailyEventSys.DailyEvent Data;
  private static System.Action<byte> ayd;

  //天數的dic有變動時，跟ID也要一起變動
  private readonly uint[] DayID = new uint[] {
    110081,110082,110083,110084,110085,
    110086,110087,110088,110089
  };


  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  //更新Unit
  public void UpdateUnit(int count)
  {
    // An index outside the mission list hides the row.
    if (count >= 0 && count < Singleton<DailyEventSys>.Inst.DayMissionList.Count)
    {
      Data = Singleton<DailyEventSys>.Inst.DayMissionList[count];
      mTitle.text = Data.Name;
      mPicture.sprite = Data.Picture;
      mActiveReward.text = string.Format(GText.Get(110075), Data.ActiveReward);
      mFinishCount.text = string.Format("{0}/{1}", Data.NowTime, Data.MaxTime);
      mContent.text = Data.Content;
      // Text taller than one line plus half a font size is treated as multi-line and aligned
      // top-left. For example, with fontSize 20 and lineSpacing 1, a height over 30 counts as
      // multi-line.
      if (mContent.preferredHeight > mContent.fontSize * mContent.lineSpacing + mContent.fontSize / 2)
        mContent.alignment = TextAnchor.UpperLeft;
      else
        mContent.alignment = TextAnchor.UpperCenter;
      ShowDay(Data.OpenDay);
      ShowTime(Data.OpenTime);
      if (Data.isComplete)
        ShowButton((byte)ButtonInfo.Complete);
      else if (Data.isOver)
        ShowButton((byte)ButtonInfo.Over);
      else
      {
        // A movement of 0 shows the None button and 1 or 2 show Move; any other value leaves the
        // buttons as they were.
        switch (Data.Movement)
        {
          case 0:
            ShowButton((byte)ButtonInfo.None);
            break;
          case 1:
          case 2:
            ShowButton((byte)ButtonInfo.Move);
            break;
        }
      }
      gameObject.SetActive(true);
    }
    else
    {
      gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// The days array must be at least as long as mWeekIcons. Codes 1, 3 and 5 are green, 2, 4 and 6
  /// red, 7 and 8 yellow, and any other code hides its icon.
  /// </summary>
  private void ShowDay(byte[] days)
  {
    bool show = true;
    //補上當天是yellow
    for (int i = 0; i < mWeekIcons.Length; i++)
    {
      switch (days[i])
      {
        case 1:
        case 3:
        case 5:
          mWeekIcons[i].Label.text = GText.Get(DayID[days[i]]);
          mWeekIcons[i].Label.color = GColor.NoramlGreen;
          mWeekIcons[i].gameObject.SetActive(true);
          show = false;
          break;
        case 2:
        case 4:
        case 6:
          mWeekIcons[i].Label.text = GText.Get(DayID[days[i]]);
          mWeekIcons[i].Label.color = GColor.FontRed;
          mWeekIcons[i].gameObject.SetActive(true);
          show = false;
          break;
        case 7:
        case 8:
          mWeekIcons[i].Label.text = GText.Get(DayID[days[i]]);
          mWeekIcons[i].Label.color = GColor.Yellow;
          mWeekIcons[i].gameObject.SetActive(true);
          show = false;
          break;
        default:
          mWeekIcons[i].gameObject.SetActive(false);
          break;
      }
    }
    // When no icon matched, the first icon shows days[0]'s text in yellow.
    if (show)
    {
      mWeekIcons[0].Label.text = GText.Get(DayID[days[0]]);
      mWeekIcons[0].Label.color = GColor.Yellow;
      mWeekIcons[0].gameObject.SetActive(true);
    }
    mPositionControl.Reposition();
  }

  private void ShowTime(sTimePeriod time)
  {
    // An all-zero period shows a fixed text instead of a time range.
    if (time.StartHour == 0 && time.StartMinute == 0 && time.EndHour == 0 && time.EndMinute == 0)
      mTime.text = GText.Get(110090);
    else
      mTime.text = string.Format("{0:00}:{1:00}~{2:00}:{3:00}", time.StartHour, time.StartMinute, time.EndHour, time.EndMinute);
  }

  private void ShowButton(byte num)
  {
    for (byte i = 0; i < mButton.Length; i++)
      mButton[i].SetActive(i == num);
  }

  public void OnClick()
  {
    if (Data.isComplete)
      return;
    // The callback closes the daily event window when navigation reports movement 2.
    GFunction.ClickUINavigate((InstructionType)Data.Movement, Data.MovementID, Data.Parameter, (byte moveMent) =>
    {
      if (moveMent == 2)
      {
        UI109_DailyEvent UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUINum.UI109_DailyEvent) as UI109_DailyEvent;
        if (UI)
        {
          UI.CloseUI();
        }
      }
    });
  }
}
