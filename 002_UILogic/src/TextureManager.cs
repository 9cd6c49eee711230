using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Textures of the screens (backgrounds, lights, portraits), loaded once by name and kept, from
/// the resource bundles (Load) or the built-in resources (LoadFromResources).
/// </summary>
public static class TextureManager
{
    private static Dictionary<string, Texture> mTextureAy = new Dictionary<string, Texture>();

    /// <summary>
    /// Puts the texture on the image; isShow shows the image once it has it; callback follows.
    /// </summary>
    public static void Load(string name, RawImage image, bool isShow = false, Action callback = null)
    {
        Texture tex;
        if (mTextureAy.TryGetValue(name, out tex))
        {
            SetTexture(image, tex, isShow, callback);
            return;
        }
        RMS.LoadEx<Texture>(name, (obj) =>
        {
            Texture loaded = obj as Texture;
            if (loaded != null)
            {
                mTextureAy[name] = loaded;
            }
            SetTexture(image, loaded, isShow, callback);
        });
    }

    public static void LoadFromResources(string name, RawImage image, bool isShow = false, Action callback = null)
    {
        Texture tex;
        if (!mTextureAy.TryGetValue(name, out tex))
        {
            tex = Resources.Load(name) as Texture;
            if (tex != null)
            {
                mTextureAy[name] = tex;
            }
        }
        SetTexture(image, tex, isShow, callback);
    }

    private static void SetTexture(RawImage image, Texture tex, bool isShow, Action callback)
    {
        if (image != null && tex != null)
        {
            image.texture = tex;
            if (isShow)
            {
                image.gameObject.SetActive(true);
            }
        }
        if (callback != null)
        {
            callback();
        }
    }
}
