/*
 * Asset holding a shader, a base texture and overlay textures with their origins.
 */
using UnityEngine;

public class ModelOverlay : ScriptableObject
{
    public Shader shader;
    public Texture basetexture;
    public Texture[] ovtexture;
    public Vector2[] ovorigin;
}
