using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tile of the treasure-hunt picture: it shows its own part (UVRect) of the picture; isGet
/// tells whether the player has the tile yet.
/// </summary>
public class UIPuzzle : MonoBehaviour
{
    public RawImage Image;
    public Rect UVRect = new Rect(0f, 0f, 1f, 1f);
    public GameObject Cover;

    private bool mIsGet;

    public bool isGet
    {
        get { return mIsGet; }
        set
        {
            mIsGet = value;
            if (Cover != null)
            {
                Cover.SetActive(!mIsGet);
            }
        }
    }

    public void SetImage(Texture texture)
    {
        Image.texture = texture;
        Image.uvRect = UVRect;
    }
}
