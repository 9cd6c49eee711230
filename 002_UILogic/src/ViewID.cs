namespace UI.GUI
{
    /// <summary>
    /// Screen numbers as UGUIManager opens and checks them (EUINum gives the same numbers).
    /// </summary>
    public static class ViewID
    {
        /// <summary>
        /// The daily events screen, UI109_DailyEvent.
        /// </summary>
        public const int VIEW_DAILYEVENT_MAIN = (int)EUINum.DailyEvent;
    }
}
