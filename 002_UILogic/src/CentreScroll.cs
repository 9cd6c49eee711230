/// <summary>
/// Keeps a horizontal ScrollRect of fixed-size grid cells either centred or clamped. Initialize
/// must run first: it reads content, viewport and cell sizes from the GridLayoutGroup on this
/// object and builds one normalized-position limit per child. Then it either centres the enabled
/// cells when there are too few to scroll, or starts at the left edge and enables horizontal
/// scrolling. A ScrollController added to the ScrollRect sets mIsDraging on drag begin and end, and
/// Update uses that flag to clamp the position while the user drags.
/// </summary>
public class CentreScroll : UnityEngine.EventSystems.UIBehaviour
{
	public void Initialize(int enabled)
	{
		UnityEngine.UI.GridLayoutGroup component = base.GetComponent<UnityEngine.UI.GridLayoutGroup>();
		float width = this.mScrollRect.content.GetComponent<UnityEngine.RectTransform>().rect.width;
		this.mViewportLength = this.mScrollRect.GetComponent<UnityEngine.RectTransform>().rect.width;
		this.mElementLength = component.cellSize.x;
		this.mLayoutSpacing = component.spacing.x;
		// mOffset is the scrollable span in pixels that every normalized position below is divided
		// by.
		this.mOffset = width - this.mViewportLength;
		this.mEnabledElementAmount = enabled;
		this.CalculateViewBoundNormalizedPositionForEachPage(enabled);
		this.SetScrollToCentre();
		this.SetScrollRect(this.Scrollable());
		ScrollController scrollController = this.mScrollRect.gameObject.AddComponent<ScrollController>();
		scrollController.EndDragEvent = delegate()
		{
			this.mIsDraging = false;
		};
		scrollController.BeginDragEvent = delegate()
		{
			this.mIsDraging = true;
		};
	}

	private void Update()
	{
		bool flag = this.mIsDraging && this.Scrollable();
		if (flag)
		{
			bool flag2 = this.mScrollRect.horizontalNormalizedPosition < 0f;
			if (flag2)
			{
				this.mScrollRect.horizontalNormalizedPosition = 0f;
			}
			else
			{
				// The upper clamp is the limit of the last enabled cell, so dragging stops once
				// that cell's right edge meets the viewport's right edge.
				bool flag3 = this.mScrollRect.horizontalNormalizedPosition > this.mScrollableRangeLimit[this.mEnabledElementAmount - 1];
				if (flag3)
				{
					this.mScrollRect.horizontalNormalizedPosition = this.mScrollableRangeLimit[this.mEnabledElementAmount - 1];
				}
			}
		}
	}

	private void CalculateViewBoundNormalizedPositionForEachPage(int enabled)
	{
		int childCount = this.mScrollRect.content.childCount;
		System.Collections.Generic.List<float> list = new System.Collections.Generic.List<float>();
		for (int i = 1; i <= childCount; i++)
		{
			// Gives the normalized position at which cell i's right edge meets the viewport's
			// right edge. For example, with cell 100, spacing 10, viewport 250 and content 430
			// (offset 180), i=3 gives (300+20-250)/180 ≈ 0.389.
			list.Add(((float)i * this.mElementLength + (float)(i - 1) * this.mLayoutSpacing - this.mViewportLength) / this.mOffset);
		}
		this.mScrollableRangeLimit = list.ToArray();
	}

	private void SetScrollToCentre()
	{
		bool flag = this.Scrollable();
		if (flag)
		{
			this.mScrollRect.horizontalNormalizedPosition = 0f;
		}
		else
		{
			// The negative position shifts content right so the enabled cells sit mid-viewport,
			// using half a cell per cell with no spacing. For example, viewport 250, cell 100, 2
			// cells and offset 180 give -(125-100)/180 ≈ -0.139.
			this.mScrollRect.horizontalNormalizedPosition = -(this.mViewportLength / 2f - this.mElementLength / 2f * (float)this.mEnabledElementAmount) / this.mOffset;
		}
	}

	private void SetScrollRect(bool value)
	{
		this.mScrollRect.horizontal = value;
	}

	/// <summary>
	/// True only when enabled cells exceed the Inspector-set mUnscrollableLimit; for example, limit
	/// 3 scrolls 4 cells but centres 3.
	/// </summary>
	private bool Scrollable()
	{
		bool result;
		if (this.mEnabledElementAmount > this.mUnscrollableLimit)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public UnityEngine.UI.ScrollRect mScrollRect;

	private float mViewportLength;

	private float mElementLength;

	private float mLayoutSpacing;

	private float mOffset;

	[UnityEngine.SerializeField]
	private int mUnscrollableLimit;

	private int mEnabledElementAmount;

	private bool mIsDraging;

	private float[] mScrollableRangeLimit;
}
