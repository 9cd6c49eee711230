using UnityEngine;

/// <summary>
/// Lays its active children out one after another (left to right, or top to bottom), so hidden
/// children leave no gap.
/// </summary>
public class UIRelocation : MonoBehaviour
{
    public bool Horizontal = true;
    public float Spacing;

    public void Reposition()
    {
        float pos = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform child = transform.GetChild(i) as RectTransform;
            if (child == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            if (Horizontal)
            {
                child.anchoredPosition = new Vector2(pos, child.anchoredPosition.y);
                pos += child.sizeDelta.x + Spacing;
            }
            else
            {
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -pos);
                pos += child.sizeDelta.y + Spacing;
            }
        }
    }
}
