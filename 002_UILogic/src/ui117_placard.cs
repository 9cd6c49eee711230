/*
 * Shows one notice image per page from PlacardSys and keeps the toggle in step with its UseToggle
 * flag. Closing, a bad argument or a missing texture each pass control to NextPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI117_Placard : BaseUGUI
{
    public RawImage ShowImage;
    public Toggle ClickToggle;

    public void Btn_CloseUI()
    {
        ShowImage.gameObject.SetActive(false);
        Singleton<PlacardSys>.Inst.NextPage();
    }

    public void Btn_ClickToggle()
    {
        Singleton<PlacardSys>.Inst.UseToggle = ClickToggle.isOn;
    }

    public void ResetUI(int page)
    {
        ShowImage.gameObject.SetActive(true);
        ClickToggle.isOn = Singleton<PlacardSys>.Inst.UseToggle;
        ShowImage.texture = Singleton<PlacardSys>.Inst.GetTexture(page);
        // A page with no texture moves on at once, so pages without images are skipped.
        if (ShowImage.texture == null)
        {
            Singleton<PlacardSys>.Inst.NextPage();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // A missing or extra page value is treated like an empty page.
        if (pageAy.Length != 1)
        {
            Singleton<PlacardSys>.Inst.NextPage();
            return;
        }
        ResetUI(pageAy[0]);
    }

    public override string ResName
    {
        get { return "UI117"; }
    }

}
