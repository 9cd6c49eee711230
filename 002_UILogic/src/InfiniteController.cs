/*
 * Sets up an InfiniteScrollSys on the same object. OnPostSetupItems subscribes OnUpdateItem,
 * applies the configured movement type to the parent ScrollRect, and sizes the content for max
 * items along the scroll direction. OnUpdateItem hides items whose index falls outside 0 to max -
 * 1 and passes valid indexes to the IUnitSetup found in the item.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScrollSys))]
public class InfiniteController : UIBehaviour,IInfiniteScrollSetup {
	[UnityEngine.Range(1,999)]
	[UnityEngine.SerializeField]
	public int max = 96;

    public ScrollRect.MovementType MovemenType = UnityEngine.UI.ScrollRect.MovementType.Elastic;

    public GameObject Unit
    {
        get
        {
            return this.gameObject;
        }
    }
    public void OnPostSetupItems ()
    {
		var script = this.GetComponent<InfiniteScrollSys>();

		// Existing listeners are removed first so that repeated setup does not register
		// OnUpdateItem twice.
		script.onUpdateItem.RemoveAllListeners();
		script.onUpdateItem.AddListener (OnUpdateItem);

		var scrollRect = this.GetComponentInParent<ScrollRect>();

		if (scrollRect) {
            scrollRect.movementType = MovemenType;
		}

		var rectTransform = this.GetComponent<RectTransform> ();

		var size = rectTransform.sizeDelta;
		if (script.mDirection == InfiniteScrollSys.Direction.Vertical) {
			// The length is the item size times the item count. For example, with an ItemScale of
			// 100 and a max of 96, the content is 9600 long.
			size.y = script.ItemScale * max;
		} else {
			size.x = script.ItemScale * max;
		}
		rectTransform.sizeDelta = size;
	}

	public void OnUpdateItem(int itemCount,GameObject obj){
		// An out-of-range index restores the configured movement type and hides the item. An
		// in-range index switches to Unrestricted and refreshes the item.
		if ((itemCount < 0) || ((itemCount > (max - 1)))) {
            GetComponentInParent<ScrollRect>().movementType = MovemenType;
            obj.SetActive (false);
		} else {
			GetComponentInParent<ScrollRect> ().movementType = ScrollRect.MovementType.Unrestricted;
			obj.SetActive (true);

			var viewSetup = obj.GetComponentInChildren<IUnitSetup>();

			viewSetup.UpdateUnit(itemCount);
		}
	}
}
