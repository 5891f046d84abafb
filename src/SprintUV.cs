/*
 * Gives each object a unit quad whose four UV coordinates are set in the inspector. All objects
 * with the same UVs share one cached mesh. The create method builds a key from the UVs and reuses
 * the mesh stored under it, building a new one only when it is missing or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]

[ExecuteInEditMode]
public class SprintUV : MonoBehaviour
{
	public static float size = 1.0f;
	public Vector2[] uv = {new Vector2(0,0),new Vector2(1,0),new Vector2(0,1),new Vector2(1,1)};
	
	public static Dictionary<string, Mesh> meshs = new Dictionary<string, Mesh> ();

	public static Mesh createPlane(float size, Vector2[] uv)
	{
		float halfSize = size * 0.5f;
		Vector3[] vertices = {new Vector3(-halfSize,-halfSize,0),new Vector3(halfSize,-halfSize,0),new Vector3(-halfSize,halfSize,0),new Vector3(halfSize,halfSize , 0)};
		// The two triangles (2,1,0 and 1,2,3) cover the quad's four corners: bottom-left,
		// bottom-right, top-left and top-right.
		int[] triangles = {2,1,0,1,2,3};
		Mesh mesh = new Mesh();
		mesh.vertices =  vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.name = "UVPlane";
		mesh.hideFlags = HideFlags.HideAndDontSave;
		return mesh;
	}

	void Awake ()
	{
		create();
	}

	public string getPlaneName()
	{
		// The key joins the default string form of each Vector2 after "p", so equal UV arrays map
		// to the same mesh.
		string name = "p";
		foreach(Vector2 v in uv)
		{
			name+=v;
		}
		return name;
	}
    
    public void create()
    {
        string name = getPlaneName();
        // Unity's == is true for a destroyed mesh, so a destroyed cached entry is rebuilt.
        if (!meshs.ContainsKey(name) || meshs[name] == null)
        {
            Mesh mesh = createPlane(size, uv);
            meshs[name] = mesh;
        }
        GetComponent<MeshFilter> ().sharedMesh = meshs [name];
    }
}
