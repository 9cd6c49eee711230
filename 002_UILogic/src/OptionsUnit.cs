/*
 * Binds one options-menu row: indices within the switch view's OptionData list show that option's
 * name and run its Action when clicked, and indices past the end hide the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionsUnit : UIBehaviour, IUnitSetup
{
    [System.Serializable]
    public struct sOptions
    {
        public GameObject Self;
        public Button Button;
        public Text Name;
    }

    [SerializeField]
    private sOptions mOptions;

    private OptionsSys.sOptionsData mData;

    #region IUnitSetup implementation

    public GameObject Unit
    {
        get { return this.gameObject; }
    }



    public void UpdateUnit(int Count)
    {
        if (Count < Singleton<OptionsSys>.Inst.UI.UISwitch.OptionData.Count)
        {
            mData = Singleton<OptionsSys>.Inst.UI.UISwitch.OptionData[Count];

            mOptions.Self.SetActive(true);
            mOptions.Name.text = mData.Name;
            // Listeners are cleared before adding, so a recycled row never fires the previous
            // option's Action.
            mOptions.Button.onClick.RemoveAllListeners();
            mOptions.Button.onClick.AddListener(mData.Action);
           
        }
        else
        {
            mOptions.Self.SetActive(false);
            
        }
      

    }
    #endregion
}
