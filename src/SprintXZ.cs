/*
 * Gives every object one shared 1x1 quad lying flat in the XZ plane at y = 0. The quad is built on
 * the first Awake and kept in a static field.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]

[ExecuteInEditMode]
public class SprintXZ : MonoBehaviour
{
	private static Mesh _sharedMesh;
	private static float _size=1.0f;
	public static Mesh createPlane (float size) 
	{
		float halfSize = size*0.5f;
		Vector3[] vertices = {new Vector3(-halfSize,0 ,-halfSize),new Vector3(halfSize,0 ,-halfSize),new Vector3(-halfSize,0 ,halfSize),new Vector3(halfSize , 0, halfSize)};
		Vector2[] uv = {new Vector2(0,0),new Vector2(1,0),new Vector2(0,1),new Vector2(1,1)};
		int[] triangles = {2,1,0,1,2,3};
		Mesh mesh = new Mesh();
		mesh.vertices =  vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.name = "sprintXZ";
		mesh.hideFlags = HideFlags.HideAndDontSave;
		return mesh;
	}

	void Awake () 
	{
		// The null check also rebuilds the quad if the shared mesh was destroyed, because Unity's
		// == treats a destroyed object as null.
		if(_sharedMesh==null)
		{
			_sharedMesh = createPlane(_size);
		}
		GetComponent<MeshFilter> ().sharedMesh = _sharedMesh;
	}
}
