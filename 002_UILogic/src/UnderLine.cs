/*
 * Draws one line image as a child of a Text object, placed by AnchorPosition, sized by Width and
 * Height, and tinted by a color passed to Refresh. Start builds the child line, anchored at the
 * text's pivot. A Refresh made before that point is stored and replayed from Update once the child
 * exists. If no color was ever passed, the line takes the text's color.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnderLine : MonoBehaviourEx
{
    public int underlineStart;

    public int underlineEnd;

    private Vector2 mAndchor = Vector2.zero;

    private float mWidth;

    private float mHeight;

    /// <summary>
    /// Set when Refresh runs before Start has created the line. Update keeps retrying Refresh until
    /// it can be applied.
    /// </summary>
    private bool isWaitRefresh;

    private Color32 mColor;

    /// <summary>
    /// True once Refresh has supplied a color. Start falls back to the text color only while this
    /// is false.
    /// </summary>
    private bool isColorSet;

    private Text text;

    private RectTransform textRectTransform;

    private GameObject lineGameObject;

    private Image lineImage;

    private RectTransform lineRectTransform;
    public UnderLine()
    {

    }
    public float Width
    {
        get
        {
            return mWidth;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }

            mWidth = value;
            RefreshLayout();
        }
    }

    public float Height
    {
        get
        {
            return mHeight;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }

            mHeight = value;
            RefreshLayout();
        }
    }

    public Vector2 AnchorPosition
    {
        get
        {
            return mAndchor;
        }
        set
        {
            mAndchor = value;
            RefreshLayout();
        }
    }

    private void RefreshLayout()
    {
        // Refresh always marks the color as set, so the flag is saved here and restored after the
        // call. Otherwise a size or position change made before Start would stop Start from
        // adopting the text color.
        bool colorSet = isColorSet;
        Refresh(mAndchor, mWidth, mHeight, mColor);
        isColorSet = colorSet;
    }

    private void Start()
    {
        text = gameObject.GetComponent<Text>();
        textRectTransform = gameObject.GetComponent<RectTransform>();

        lineGameObject = new GameObject("UnderLine");
        lineImage = lineGameObject.AddComponent<Image>();
        lineImage.color = text.color;
        if (!isColorSet)
        {
            mColor = text.color;
        }
        lineRectTransform = lineGameObject.GetComponent<RectTransform>();
        lineRectTransform.SetParent(transform, false);
        // The min and max anchors both sit at the text pivot. SetSizeWithCurrentAnchors therefore
        // sets the line's size directly, and anchoredPosition is an offset from that pivot.
        lineRectTransform.anchorMin = textRectTransform.pivot;
        lineRectTransform.anchorMax = textRectTransform.pivot;
    }

    public void Refresh(Vector2 anchor, float width, float height, Color32 color)
    {
        mAndchor = anchor;
        mWidth = width;
        mHeight = height;
        mColor = color;
        isColorSet = true;
        if (lineRectTransform == null)
        {
            isWaitRefresh = true;
            return;
        }
        else
        {
            isWaitRefresh = false;
            lineImage.color = mColor;

            lineRectTransform.anchoredPosition = anchor;
            lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        }
    }

    private void Update()
    {
        if (isWaitRefresh)
        {
            Refresh(mAndchor, mWidth, mHeight, mColor);
        }
    }

    public void OnDestroy()
    {
        text = null;
        textRectTransform = null;
        if (lineGameObject != null)
        {
            GameObject.Destroy(lineGameObject);
            lineGameObject = null;
            lineImage = null;
        }
    }
}
