/*
 * Holds one mesh piece for a combined body with its bounds, bone indices, bone names and their
 * parents, an atlas rectangle and an effect name. It also has helpers that move bounds between
 * transforms and log the mesh's contents.
 */
using UnityEngine;

[System.Serializable]
public class ModelSlot: ScriptableObject
{
    public Mesh mesh;
    public Bounds rendererLocalBounds;
	public int rootBoneIndex;
    public int[] boneIndex;
    public string[] prefabBones;
    public string[] prefabBonesParent;
    public Rect atlasRect;
	public string effectName;

    /// <summary>
    /// Maps all 8 corners of srcbnd from srctm's local space through world space into destm's local
    /// space and encapsulates them. A rotation therefore makes the box grow: a 1×1×1 box turned 45°
    /// about Y comes out about 1.41 wide in X and Z.
    /// </summary>
    public static Bounds TransformBounds(Bounds srcbnd, Transform srctm, Transform destm)
    {
        Vector3 origin = srcbnd.min;
        Vector3 end = srcbnd.max;

        Vector3[] vertex = new Vector3[]{
            origin,
            new Vector3(origin.x,origin.y,end.z),
            new Vector3(origin.x,end.y,origin.z),
            new Vector3(origin.x,end.y,end.z),
            new Vector3(end.x,origin.y,origin.z),
            new Vector3(end.x,origin.y,end.z),
            new Vector3(end.x,end.y,origin.z),
            end
        };

        for (int i = 0; i < 8; i++)
        {
            Vector3 worldpos = srctm.TransformPoint(vertex[i]);

            vertex[i] = destm.InverseTransformPoint(worldpos);
        }

        Bounds newbnd = new Bounds();

        for (int i = 0; i < 8; i++)
        {
            newbnd.Encapsulate(vertex[i]);
        }
        return newbnd;
    }

	/// <summary>
	/// Logs the submesh count and which vertex channels the mesh holds.
	/// </summary>
	public void ShowInfos()
	{
		D.log ("sub " + this.mesh.subMeshCount);
		if (this.mesh.normals != null && this.mesh.normals.Length > 0)
			D.log ("has normal");
		if (this.mesh.tangents != null && this.mesh.tangents.Length > 0)
			D.log ("has tangent");

		if (this.mesh.colors != null && this.mesh.colors .Length > 0)
			D.log ("has color");
		if (this.mesh.uv != null && this.mesh.uv.Length > 0)
			D.log ("has uv");
		if (this.mesh.uv2 != null && this.mesh.uv2.Length > 0)
			D.log ("has uv1");
		if (this.mesh.uv2 != null && this.mesh.uv2.Length > 0)
			D.log ("has uv2");
	}
}
