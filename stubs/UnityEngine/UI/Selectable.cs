// Stand-in for the engine's UI: UnityEngine.UI.Selectable, the base of the controls a player presses or edits.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        /// <summary>How the control shows its state; nothing is drawn here.</summary>
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        private bool mInteractable = true;

        private Transition mTransition = Transition.ColorTint;

        private Graphic mTargetGraphic;

        public bool interactable
        {
            get { return mInteractable; }
            set { mInteractable = value; }
        }

        public Transition transition
        {
            get { return mTransition; }
            set { mTransition = value; }
        }

        /// <summary>
        /// The Image that shows the control's state. A scene names it; unset, it is the graphic on
        /// the control's own object, as the editor assigns when the control is added.
        /// </summary>
        public Image image
        {
            get
            {
                if (mTargetGraphic == null)
                {
                    mTargetGraphic = GetComponent<Graphic>();
                }
                return mTargetGraphic as Image;
            }
            set { mTargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return mInteractable;
        }

        /// <summary>Makes this control the event system's selected object.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }
}
