using UnityEngine;

/// <summary>
/// A scene trigger of event index: it starts its event when it fires, with the way it fired
/// (TSMTriggerType: 1 collider, 2 input, 3 dead).
/// </summary>
public class TSMTrigger : MonoBehaviour
{
    public int index;

    public void OnEvent(GameObject obj)
    {
        OnEvent(obj, (int)TSMTriggerType.tr_None);
    }

    public void OnEvent(GameObject obj, int triggerType)
    {
        Singleton<TSM_EventManager>.Inst.EventIDTrigEvent(obj, index, 0, (byte)triggerType, 0);
    }
}
