public partial class MAffairsBtnType
{
    /// <summary>
    /// Shows the building's texture on the raw picture and hides the plain one (SetImage's
    /// opposite).
    /// </summary>
    private void SetRawImage(string iTextureName)
    {
        TextureManager.Load(iTextureName, mItem.Raw_Edifice);
        SetUP(mItem.Raw_Edifice.gameObject);
        mItem.Image_Edifice.gameObject.SetActive(false);
    }
}
