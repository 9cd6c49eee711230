/*
 * Contract for a scrolling list: a post-setup hook, a per-item update given a count and a
 * GameObject, and the template unit.
 */
using UnityEngine;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);

    GameObject Unit { get; }
}
