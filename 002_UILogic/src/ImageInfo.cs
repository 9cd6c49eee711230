/*
 * A plain mutable holder of two positions, an offset, a size, a sprite name and a vertex index,
 * with no logic.
 */
using UnityEngine;

public class ImageInfo
{
    public Vector3 TopPos;
    public Vector3 BottomPos;
    public float OffSetY;
    public float Size;
    public string SpriteName;
    public int VertexIndex;
}
