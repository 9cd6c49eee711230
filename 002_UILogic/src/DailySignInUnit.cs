/*
 * A row of sign-in day cells. On Awake it clones the template child until there is one per view
 * slot, spaced 90 units apart. It then binds each child to a SignInUnitView. UpdateUnit fills the
 * row's slice of the sign-in data and hides cells past its end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailySignInUnit : UIBehaviour, IUnitSetup
{
  public SignInUnitView[] signInUnitViews;
  private int signInIndex;
  private SignInData signInData;
  private SignInUnitView signUint;
  private int oneLineMaxAmount = 7;

  private UI087_DailySignIn _DailySignInUI;

  protected override void Awake()
  {
    base.Awake();
    _DailySignInUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUINum.UI087_DailySignIn) as UI087_DailySignIn;
    // The row width is the length of the serialized view array, replacing the default 7.
    oneLineMaxAmount = signInUnitViews.Length;

    // The template is cloned width minus one times. The child count must not exceed the array
    // length, or the binding loop overruns it.
    if (gameObject.transform.childCount < oneLineMaxAmount)
    {
      string SiUnitName = "SignInUnit";
      GameObject stage_Row = gameObject.transform.Find(SiUnitName).gameObject;
      for (int i = 1; i < oneLineMaxAmount; i++)
      {
        GameObject clone = GFunction.CloneObject(stage_Row, SiUnitName + string.Format("_{0}", i));
        clone.transform.localPosition += Vector3.right * (i * 90);
      }
    }

    for (int i = 0; i < gameObject.transform.childCount; i++)
    {
      GameObject obj = gameObject.transform.GetChild(i).gameObject;
      signInUnitViews[i] = GUIViewCreater.Create<SignInUnitView>(obj);
    }
  }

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
    bool bVisible = false;

    for (int i = 0; i < oneLineMaxAmount; i++)
    {
      // For example, with 7 per row, row 2 covers entries 14 to 20; entries at or past the data
      // count are hidden.
      signInIndex = count * oneLineMaxAmount + i;
      bVisible = signInIndex < Singleton<DailySignInSys>.Inst.GetSignInDataCount();
      signUint = signInUnitViews[i];
      signUint.Visible = bVisible;

      if (bVisible)
      {
        signUint.Data = Singleton<DailySignInSys>.Inst.GetSignInData(signInIndex);
      }
    }
  }
}
