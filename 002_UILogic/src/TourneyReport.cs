/*
 * Fills one tourney report row from TourneySys for the given index: both names, the win and lose
 * markers, the local player's score and a replay button. An index at or past the report count
 * hides the row instead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TourneyReport : UIBehaviour, IUnitSetup
{
  private readonly Vector2 LEFT_ANCHOREDPOS = new Vector2(-188f, 4f);
  private readonly Vector2 RIGHT_ANCHOREDPOS = new Vector2(-72f, 4f);
  [SerializeField]
  private TourneyReport.sReportUnit mUnit = new TourneyReport.sReportUnit();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int Count)
  {
    if (Count >= Singleton<TourneySys>.Inst.GetReportNum())
    {
      this.Unit.SetActive(false);
    }
    else
    {
      TourneySys.sReport report = Singleton<TourneySys>.Inst.GetReportData(Count);
      this.mUnit.Name1.text = report.Result.CampAy[0].Name;
      this.mUnit.Name2.text = report.Result.CampAy[1].Name;
      // Only WinCamp 1 puts the win marker at the left position; any other value puts it at the
      // right, and the lose marker always takes the opposite side.
      if (report.Result.WinCamp == (byte) 1)
      {
        this.mUnit.WinRect.anchoredPosition = this.LEFT_ANCHOREDPOS;
        this.mUnit.LoseRect.anchoredPosition = this.RIGHT_ANCHOREDPOS;
      }
      else
      {
        this.mUnit.WinRect.anchoredPosition = this.RIGHT_ANCHOREDPOS;
        this.mUnit.LoseRect.anchoredPosition = this.LEFT_ANCHOREDPOS;
      }
      int Score;
      // The score comes from whichever camp matches the player's ManID; if neither matches, the
      // second camp's score is used.
      if (report.Result.CampAy[0].ManID == Singleton<GPlayerData>.Inst.ManID)
        Score = report.Result.CampAy[0].Score;
      else
        Score = report.Result.CampAy[1].Score;
      // Zero and positive scores get an explicit plus: 5 shows as +5 and 0 as +0, while -3 is
      // formatted as -3.
      if (Score > -1)
        this.mUnit.Score.text = string.Format(GText.Get(21508U, new string[0]), (object) ("+" + (object) Score));
      else
        this.mUnit.Score.text = string.Format(GText.Get(21508U, new string[0]), (object) Score);
      // Cleared first so repeated updates do not stack handlers; a ReplayID of 0 leaves the button
      // with no listener.
      this.mUnit.ReplayBtn.onClick.RemoveAllListeners();
      if ((int) report.ReplayID == 0)
        return;
      this.mUnit.ReplayBtn.onClick.AddListener((UnityAction) (() => Singleton<TourneySys>.Inst.SendReportReplay(report.ReplayID)));
    }
  }

  [Serializable]
  public struct sReportUnit
  {
    public Text Name1;
    public Text Name2;
    public Text Score;
    public Button ReplayBtn;
    public RectTransform WinRect;
    public RectTransform LoseRect;
  }
}
