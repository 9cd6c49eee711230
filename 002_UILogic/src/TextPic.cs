/*
 * A UGUI Text that draws sprites inline in place of quad tags. During mesh generation
 * OnPopulateMesh parses the tags, collapses the glyph quad at each tag, and records that quad's
 * top and bottom vertex positions. The next Update resizes a pool of child Images to the tag
 * count, assigns sprites and places each image at its recorded spot. mIsChange links the two
 * steps, and mImagesInfo is cleared after each layout pass.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public class TextPic : Text
{
    /// <summary>
    /// Captures sprite name, scale and vertical offset; a trailing percent sign is matched and
    /// stripped before parsing in UpdateQuadImage.
    /// </summary>
    static readonly Regex s_Regex = new Regex(@"<quad name=(.+?) value=(\d*\.?\d+%?) offsetY=(\d*\.?\d+%?) />", RegexOptions.Singleline);

    /// <summary>
    /// Set during the mesh rebuild and consumed by Update, so image layout happens on a later
    /// frame, outside the graphic rebuild.
    /// </summary>
    bool mIsChange = false;
    /// <summary>
    /// Scratch vertices reused for every tag; they hold the first and last vertex of the quad being
    /// processed.
    /// </summary>
    UIVertex mTopVertex = new UIVertex();
    UIVertex mBottomVertex = new UIVertex();
    readonly List<Image> mImagesPool = new List<Image>();
    readonly List<ImageInfo> mImagesInfo = new List<ImageInfo>();

    protected void UpdateQuadImage()
    {
        // Outside play mode the tag list is neither cleared nor rebuilt.
        if (!Application.isPlaying)
        {
            return;
        }

        mImagesInfo.Clear();
        foreach (Match match in s_Regex.Matches(text))
        {
            int index = match.Index;
            ImageInfo info = new ImageInfo();
            // Assumes four vertices per character of text: a tag starting at character 5 maps to
            // vertex 23, the last of vertices 20 to 23.
            info.VertexIndex = index * 4 + 3;
            info.SpriteName = match.Groups[1].Value;
            info.Size = float.Parse(match.Groups[2].Value.TrimEnd('%'), CultureInfo.InvariantCulture);
            info.OffSetY = float.Parse(match.Groups[3].Value.TrimEnd('%'), CultureInfo.InvariantCulture);
            mImagesInfo.Add(info);
        }
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);
        mIsChange = true;
        UpdateQuadImage();

        for (int i = 0; i < mImagesInfo.Count; ++i)
        {
            ImageInfo info = mImagesInfo[i];
            // Skips tags whose vertices were not generated, for example text cut off by the rect.
            if (info.VertexIndex >= toFill.currentVertCount)
            {
                continue;
            }
            toFill.PopulateUIVertex(ref mTopVertex, info.VertexIndex - 3);
            toFill.PopulateUIVertex(ref mBottomVertex, info.VertexIndex);
            // Copies the quad's first vertex over the other three, which shrinks the quad to a
            // point so the tag's first glyph is not drawn.
            for (int j = info.VertexIndex; j > info.VertexIndex - 3; j--)
            {
                toFill.SetUIVertex(mTopVertex, j);
            }
            info.TopPos = mTopVertex.position;
            info.BottomPos = mBottomVertex.position;
        }
    }

    protected void AddImage(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            GameObject go = DefaultControls.CreateImage(new DefaultControls.Resources());

            go.layer = this.gameObject.layer;

            RectTransform rt = go.transform as RectTransform;
            if (rt)
            {
                // Parented to this text with a reset local transform, so only ReSetShowInfo
                // decides where the image sits.
                rt.SetParent(rectTransform);
                rt.localPosition = Vector3.zero;
                rt.localRotation = Quaternion.identity;
                rt.localScale = Vector3.one;
            }
            mImagesPool.Add(go.GetComponent<Image>());
        }
    }

    protected void ReSetImage()
    {
        // Destroyed images are dropped, then the pool is refilled from the Images currently under
        // this object.
        mImagesPool.RemoveAll(image => image == null);
        this.GetComponentsInChildren<Image>(mImagesPool);

        if (mImagesInfo.Count > mImagesPool.Count)
        {
            // Creates only the shortfall; for example 3 tags and 1 pooled image add 2 images.
            AddImage(mImagesInfo.Count - mImagesPool.Count);
        }

        for (int i = 0; i < mImagesPool.Count; ++i)
        {
            if (mImagesPool[i])
            {
                // Pool slot i shows tag i, and surplus images stay in the pool disabled.
                mImagesPool[i].enabled = i < mImagesInfo.Count;
            }
        }
    }

    protected void ReSetShowInfo()
    {
        for (int i = 0; i < mImagesInfo.Count; ++i)
        {
            if (mImagesPool[i].sprite == null || mImagesPool[i].sprite.name != mImagesInfo[i].SpriteName)
            {
                // The sprite is fetched only when the name differs, so an unchanged tag keeps its
                // current sprite.
                mImagesPool[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(mImagesInfo[i].SpriteName);
            }

            // Size is the sprite's pixel rect, and the value attribute scales it, so value=1.5 on
            // a 32-pixel-wide sprite draws 48 pixels wide.
            mImagesPool[i].rectTransform.sizeDelta = new Vector2(mImagesPool[i].sprite.rect.width, mImagesPool[i].sprite.rect.height);
            mImagesPool[i].rectTransform.localScale = new Vector3(mImagesInfo[i].Size, mImagesInfo[i].Size, 1);
            // x puts the image centre half a sprite width to the right of the bottom vertex, and y
            // is the quad's vertical midpoint plus OffSetY. BottomPos (10, -20), TopPos.y 0, width
            // 32 and offset 2 give (26, -8).
            mImagesPool[i].rectTransform.anchoredPosition =
                new Vector2(mImagesInfo[i].BottomPos.x + mImagesPool[i].sprite.rect.width / 2,
                mImagesInfo[i].BottomPos.y + (mImagesInfo[i].TopPos.y - mImagesInfo[i].BottomPos.y) / 2 + mImagesInfo[i].OffSetY);
        }
    }

    void Update()
    {
        if (!mIsChange)
        {
            return;
        }
        ReSetImage();
        ReSetShowInfo();
        // Clearing here means a later Update with no new mesh rebuild does nothing.
        mImagesInfo.Clear();
        mIsChange = false;
    }
}
