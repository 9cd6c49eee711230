/*
 * Holds the index of a formation slot, set through Init; the two delegate types only declare
 * callback signatures.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


public class FormationDragUnit: MonoBehaviour
{
    public delegate void DuringDragFun();       //拖曳過程中的動作;
    public delegate void DragFinishFun();       //拖曳結束後的動作;


    /// <summary>
    /// 索引;
    /// </summary>
    public int Index;


    public void Init( int idx )
    {
        Index = idx;
    }
}
