/*
 * Renders text with clickable link spans and inline sprite quads on top of the standard Text.
 * Assigned text goes through UrlString, which rewrites link tags and keeps a list of links. Each
 * OnPopulateMesh reads glyph vertices to build per-line hit rectangles for links, collapses
 * quad-tag glyphs and records where their sprites go, then sets a dirty flag. The next Update
 * reuses or creates child Images for sprites and underlines and positions them. A click is
 * converted to local space, matched against the hit rectangles, and the link's index is passed to
 * UrlString.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// Hit rectangle for one text line of one link. index is the link's position in the UrlString list,
/// and RectColor tints its underline.
/// </summary>
public struct sIndexRect
{
    public bool isUnderLine;

    public int index;

    public Color RectColor;

    public Rect rect;

    public sIndexRect(int Index, bool underline, Vector2 LeftTop, Vector2 RightBottom, Color32 color)
    {
        index = Index;
        isUnderLine = underline;
        RectColor = color;
        // Builds the rect from two corners with y growing upward, adding one unit on each axis.
        // For example, LeftTop (0,20) and RightBottom (10,0) give Rect(0,0,11,21).
        rect = new Rect(LeftTop.x, RightBottom.y, RightBottom.x - LeftTop.x + 1, LeftTop.y - RightBottom.y + 1);
    }

    public void SetRect(float left, float bottom, float width, float height)
    {
        rect = new Rect(left, bottom, width, height);
    }

}

public class UrlText : Text, IPointerClickHandler
{
    private UIVertex mTopVertex = new UIVertex();

    private UIVertex mBottomVertex = new UIVertex();

    private bool isDirty;

    /// <summary>
    /// Child Images that show quad sprites. This pool is kept disjoint from mUnderLinePool because
    /// both pools are refilled from the same set of child Images.
    /// </summary>
    private readonly List<Image> mImagesPool = new List<Image>();

    private readonly List<ImageInfo> mImagesInfo = new List<ImageInfo>();

    private readonly List<UnderLine> underlinelist = new List<UnderLine>();

    private readonly List<sIndexRect> mUrlRect = new List<sIndexRect>();

    private readonly List<Image> mUnderLinePool = new List<Image>();

    protected UrlString mUrlString;

    private int mUnderLineCount;

    private Action mCallBack;

    private Action mBeforeDo;

    /// <summary>
    /// Matches quad tags that carry a sprite name, a size and a vertical offset. A trailing percent
    /// sign is accepted but stripped before parsing, so both numbers are used as plain units.
    /// </summary>
    private static readonly Regex s_Regex = new Regex(@"<quad name=(.+?) value=(\d*\.?\d+%?) offsetY=(\d*\.?\d+%?) />", RegexOptions.Singleline);

    protected override void Awake()
    {
        isDirty = false;
        mUnderLineCount = 0;
        mUrlString = new UrlString();
        mUrlString.Text = base.text;
    }

    protected void UpdateQuadImage()
    {
        // Runs only in play mode, so no quad images are tracked in the editor.
        if (!Application.isPlaying)
            return;
        mImagesInfo.Clear();
        foreach (Match match in s_Regex.Matches(text))
        {
            // The tag's last character anchors the sprite. With four vertices per character,
            // VertexIndex is that glyph's fourth vertex; for example, a match at index 10 with
            // length 40 ends at character 49, giving vertex 199.
            int index = match.Index + match.Length - 1;
            ImageInfo imageInfo = new ImageInfo();
            imageInfo.VertexIndex = index * 4 + 3;
            imageInfo.SpriteName = match.Groups[1].Value;
            imageInfo.Size = float.Parse(match.Groups[2].Value.TrimEnd('%'), CultureInfo.InvariantCulture);
            imageInfo.OffSetY = float.Parse(match.Groups[3].Value.TrimEnd('%'), CultureInfo.InvariantCulture);
            mImagesInfo.Add(imageInfo);
        }
    }

    public override string text
    {
        // Reads return the text with its link tags already rewritten. Writes hand the raw string
        // to UrlString and pass its processed result on to the base Text.
        get { return mUrlString.Text; }
        set
        {
            mUrlString.Text = value;
            base.text = mUrlString.Text;
        }
    }

    private void ClearBackGroundText()
    {
        if (underlinelist.Count > 0)
        {
            for (int i = underlinelist.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(underlinelist[i]);
            }
        }

        underlinelist.Clear();
    }

    private void ResetBackGroundText()
    {

    }

    public void SetNotifyCallBack(Action callBack)
    {
        mCallBack = callBack;
    }

    public void SetNotifyBeforeDo(Action beforeDo)
    {
        mBeforeDo = beforeDo;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // While DungeonSys reports InDungeon, the click only shows a floating message and neither
        // callback runs.
        if (MonoSingleton<DungeonSys>.Inst.InDungeon)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopFloat, GText.Get(230629));
            return;
        }

        if (mBeforeDo != null)
        {
            mBeforeDo();
        }

        // Uses the press position, not the release position, converted through the press camera
        // into this transform's local space, which is the space the hit rectangles were built in.
        Vector3 point =   eventData.pressEventCamera.ScreenToWorldPoint (eventData.pressPosition);
        point = transform.InverseTransformPoint(point);
        // InRect returns -1 on a miss and OnNotify ignores negative indices, so a miss still runs
        // the callback below.
        mUrlString.OnNotify(InRect(point));
        if (mCallBack != null)
        {
            mCallBack();
        } 
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);

        // Child objects are not touched during mesh building. Update consumes this flag on the
        // next frame to lay out the images and underlines.
        isDirty = true;
        UpdateQuadImage();

        for (int i = 0; i < mImagesInfo.Count; i++)
        {
            ImageInfo imageInfo = mImagesInfo[i];
            if (imageInfo.VertexIndex < toFill.currentVertCount)
            {
                toFill.PopulateUIVertex(ref mTopVertex, imageInfo.VertexIndex - 3);
                toFill.PopulateUIVertex(ref mBottomVertex, imageInfo.VertexIndex);
                // Copies the first vertex over the other three, so the tag glyph collapses to a
                // point and draws nothing.
                for (var v = imageInfo.VertexIndex; v > imageInfo.VertexIndex - 3; v--)
                {
                    toFill.SetUIVertex(mTopVertex, v);
                }

                imageInfo.TopPos = mTopVertex.position;
                imageInfo.BottomPos = mBottomVertex.position;
            }
        }

        List<sUrltext> urlList = mUrlString.GetUrlTextList();
        if (urlList == null)
        {
            return;
        }
        mUrlRect.Clear();
        mUnderLineCount = 0;
        for (int i = 0; i < urlList.Count; i++)
        {
            sUrltext urlInfo = urlList[i];
            PopulateText(toFill, ref urlInfo);
            // sUrltext is a struct, so the possibly updated copy has to be written back into
            // UrlString's list.
            mUrlString.SetUrlTextData(i, ref urlInfo);
        }

        // Counts rectangles rather than links, because a link that wraps gets one underline per
        // line.
        for (int i = 0; i < mUrlRect.Count; i++)
        {
            if (mUrlRect[i].isUnderLine)
            {
                mUnderLineCount++;
            }
        }
    }

    private void PopulateText(VertexHelper toFill, ref sUrltext info)
    {
        int startIndex = info.CharFromindex * 4 + 3;
        int endIndex = (info.CharEndindex - 1) * 4 + 3;

        if (endIndex < toFill.currentVertCount)
        {
            int count = info.CharEndindex - info.CharFromindex;
            for (int i = 0; i < count; i++)
            {
                // For character CharFromindex+i, this reads vertices 0 and 2, the opposite corners
                // of its quad. For example, CharFromindex 5 gives startIndex 23, and for i = 0
                // reads vertices 20 and 22.
                toFill.PopulateUIVertex(ref mTopVertex, startIndex + i * 4 - 3);
                toFill.PopulateUIVertex(ref mBottomVertex, startIndex + i * 4 - 1);

                CheckRect(mTopVertex.position, mBottomVertex.position, info.index, mTopVertex.color, info.isUnderLine);
            }
        }
        else
        {
            D.warn("Curindex: " + toFill.currentIndexCount.ToString() + "endindex: " + endIndex.ToString());
        }
    }

    private void AddUnderLine(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Creates a default UI Image on this object's layer, parents it here with an identity
            // local transform, and pools it.
            var go = DefaultControls.CreateImage(new DefaultControls.Resources());
            go.layer = gameObject.layer;
            RectTransform rt = go.transform as RectTransform;
            if (rt)
            {
                rt.SetParent(rectTransform);
                rt.localPosition = Vector3.zero;
                rt.localRotation = Quaternion.identity;
                rt.localScale = Vector3.one;
            }

            var image = go.GetComponent<Image>();
            mUnderLinePool.Add(image);
        }
    }

    protected void AddImage(int count)
    {
        for (int i = 0; i < count; i++)
        {
            var go = DefaultControls.CreateImage(new DefaultControls.Resources());
            go.layer = gameObject.layer;
            RectTransform rt = go.transform as RectTransform;
            if (rt)
            {
                rt.SetParent(rectTransform);
                rt.localPosition = Vector3.zero;
                rt.localRotation = Quaternion.identity;
                rt.localScale = Vector3.one;
            }

            var image = go.GetComponent<Image>();
            mImagesPool.Add(image);
        }
    }

    private void ResetUnderLine()
    {
        // Drops destroyed entries, refills the pool from child Images, then removes any image
        // owned by the sprite pool. Update calls ReSetImage before this, so the sprite pool has
        // already claimed its images.
        mUnderLinePool.RemoveAll(image => image == null);
        GetComponentsInChildren(mUnderLinePool);
        mUnderLinePool.RemoveAll(image => mImagesPool.Contains(image));

        if (mUnderLineCount > mUnderLinePool.Count)
            AddUnderLine(mUnderLineCount - mUnderLinePool.Count);

        for (int i = 0; i < mUnderLinePool.Count; i++)
        {
            if (mUnderLinePool[i])
            {
                // Surplus images are disabled rather than destroyed, so later rebuilds can reuse
                // them.
                mUnderLinePool[i].enabled = (i < mUnderLineCount);
            }
        }
    }

    protected void ReSetImage()
    {
        mImagesPool.RemoveAll(image => image == null);
        GetComponentsInChildren(mImagesPool);
        mImagesPool.RemoveAll(image => mUnderLinePool.Contains(image));

        // Grows the pool to at least one image per quad, which ReSetShowInfo relies on when it
        // indexes the pool by quad.
        if (mImagesInfo.Count > mImagesPool.Count)
            AddImage(mImagesInfo.Count - mImagesPool.Count);

        for (int i = 0; i < mImagesPool.Count; i++)
        {
            if (mImagesPool[i])
            {
                mImagesPool[i].enabled = (i < mImagesInfo.Count);
            }
        }
    }

    private void ResetUnderLineInfo()
    {
        int UnderlineCount = 0;
        for (int i = 0; i < mUrlRect.Count; i++)
        {
            if (!mUrlRect[i].isUnderLine)
                continue;

            // Stops early if the pool holds fewer images than there are underline rectangles.
            if (UnderlineCount >= mUnderLinePool.Count)
                break;

            Image image = mUnderLinePool[UnderlineCount];
            image.color = mUrlRect[i].RectColor;
            image.rectTransform.anchoredPosition = new Vector2(mUrlRect[i].rect.center.x, mUrlRect[i].rect.yMin);
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mUrlRect[i].rect.width);
            // The underline is centred on the rect at its bottom edge, and its thickness is a
            // tenth of the rect's height; for example, a 30-unit rect gives a 3-unit line.
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mUrlRect[i].rect.height/10);
            UnderlineCount++;
        }
    }

    protected void ReSetShowInfo()
    {
        for (int i = 0; i < mImagesInfo.Count; i++)
        {
            // Fetches a sprite only when the image has none or has one with a different name, so
            // unchanged quads keep their sprite across rebuilds.
            if (mImagesPool[i].sprite == null || mImagesPool[i].sprite.name != mImagesInfo[i].SpriteName)
            {
                mImagesPool[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(mImagesInfo[i].SpriteName);
            }
            mImagesPool[i].rectTransform.sizeDelta = new Vector2(mImagesInfo[i].Size, mImagesInfo[i].Size);
            // Places the sprite's centre half its size to the right of the glyph point, vertically
            // midway between the top and bottom positions, then lowers it by OffSetY. For example,
            // Size 20, BottomPos (100,10) and TopPos (100,30) give (110, 20 - OffSetY).
            mImagesPool[i].rectTransform.anchoredPosition = new Vector2(mImagesInfo[i].BottomPos.x + mImagesInfo[i].Size / 2, (mImagesInfo[i].BottomPos.y + (mImagesInfo[i].TopPos.y - mImagesInfo[i].BottomPos.y) / 2) - mImagesInfo[i].OffSetY);
        }
    }

    void Update()
    {
        if (!isDirty)
            return;

        isDirty = false;

        // Sprites are laid out before underlines because each pool excludes the other's images.
        ReSetImage();
        ReSetShowInfo();

        // Quad info is discarded once applied; the next OnPopulateMesh rebuilds it.
        mImagesInfo.Clear();

        ResetUnderLine();
        ResetUnderLineInfo();
    }


    public int InRect(Vector2 click)
    {
        // Returns the index of the first rectangle that contains the point, or -1 when there are
        // no links or no hit.
        if (!mUrlString.HaveUrlFunction)
            return -1;

        if (mUrlRect.Count == 0)
        {
            return -1;
        }

        for (int i = 0; i < mUrlRect.Count; i++)
        {
            sIndexRect rect = mUrlRect[i];
            if (rect.rect.Contains(click))
            {
                return mUrlRect[i].index;
            }
        }

        return -1;
    }

    public void CheckRect(Vector2 LeftTop, Vector2 RightBottom, int index, Color32 color, bool isunderline)
    {
        // Merges per-character rectangles into one rectangle per link per text line.
        bool isRepeat = false;
        for (int i = 0; i < mUrlRect.Count; i++)
        {
            if (mUrlRect[i].index == index)
            {
                isRepeat = true;
                // yMax - height is the existing rect's bottom edge. A character whose top is at or
                // below that edge lies on a later line, and a new rect is added only when this
                // matching entry is the last one in the list.
                if (mUrlRect[i].rect.yMax - mUrlRect[i].rect.height >= LeftTop.y)
                {
                    if (i == mUrlRect.Count - 1)
                    {
                        mUrlRect.Add(new sIndexRect(index, isunderline, LeftTop, RightBottom, color));
                        break;
                    }
                }
                else
                {
                    // On the same line, if the character reaches further right, the rect is
                    // rebuilt from its own left edge to the character's right and bottom edges,
                    // taking the character's top.
                    if (mUrlRect[i].rect.xMax < RightBottom.x)
                    {
                        Vector2 temLeftTop = new Vector2(mUrlRect[i].rect.x, LeftTop.y);
                        Vector2 temRightBottom = new Vector2(RightBottom.x, RightBottom.y);
                        mUrlRect[i] = new sIndexRect(index, isunderline, temLeftTop, temRightBottom, color);
                    }
                }
            }
        }
            
        // The first character seen for a link starts that link's first rectangle.
        if (!isRepeat)
            mUrlRect.Add(new sIndexRect(index, isunderline, LeftTop, RightBottom, color));
    }
}
