// Stand-in for the engine's UI: UnityEngine.UI.ToggleGroup, which keeps at most one of its toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> mToggles = new List<Toggle>();

        private bool mAllowSwitchOff;

        /// <summary>Whether every toggle of the group may be off at once.</summary>
        public bool allowSwitchOff
        {
            get { return mAllowSwitchOff; }
            set { mAllowSwitchOff = value; }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!mToggles.Contains(toggle))
            {
                mToggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            mToggles.Remove(toggle);
        }

        /// <summary>Turns every other toggle of the group off, each running its onValueChanged.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            if (!mToggles.Contains(toggle))
            {
                throw new System.ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
            foreach (Toggle other in mToggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return mToggles.Exists(t => t.isOn);
        }
    }
}
