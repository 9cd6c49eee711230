/*
 * Asset pairing a shader with a set of textures.
 */
using UnityEngine;

public class CompleteOverlay : ScriptableObject
{
    public Shader shader;
    public Texture[] usetexture;
}
