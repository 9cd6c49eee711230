public partial class Appearance
{
    /// <summary>
    /// What kind of model an appearance describes.
    /// </summary>
    public enum eAppearanceType
    {
        Pet = 1,
    }
}
