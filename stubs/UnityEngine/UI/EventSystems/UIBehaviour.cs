// Stand-in for the engine's UI: UnityEngine.EventSystems.UIBehaviour, the base of every UI component.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A MonoBehaviour whose life cycle messages are virtual, so UI components and the game's
    /// units override them; the engine core sends them.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Enabled, on an object active in the hierarchy.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
