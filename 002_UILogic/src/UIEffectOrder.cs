/*
 * Once at Start, gives every Renderer on this object and its active children the sortingOrder held
 * in order.
 */
using UnityEngine;

public class UIEffectOrder : MonoBehaviourEx
{
    public int order;


    void Start ()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.sortingOrder = order;
        }
    }
}
