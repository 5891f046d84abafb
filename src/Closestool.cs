/*
 * Textures every mesh material with Tex[id], id being the saved closestool value's part before
 * '_'.
 */
using UnityEngine;

public class Closestool : MonoBehaviour {
	public Texture[] Tex;
	public MeshRenderer m_Mesh;
	public void init() {
		string[] s = UserData.getUserData().getClosestool().Split('_');
		int id = int.Parse (s[0]);
		if(id < Tex.Length) {
			foreach(Material mat in m_Mesh.materials)
			mat.mainTexture = Tex[id];
		}
	}
}
