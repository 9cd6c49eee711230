/*
 * Forwards the MyCard SDK's PayCompleted and PayCancel callbacks, unchanged, to CashFlowManager.
 */
using GameSDK_QUARIZO;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyCardReceiver : MonoBehaviourEx
{
    public void PayCompleted(string result)
    {
        Singleton<CashFlowManager>.Inst.MyCardReceiver(result);
    }
    public void PayCancel(string result)
    {
        Singleton<CashFlowManager>.Inst.MyCardReceiverCancel(result);
    }
}
