/*
 * Mirrors the text of this object's TextMesh onto the TextMesh of its child named shadow, once in
 * Start and again on every set of text.
 */
using UnityEngine;

public class TextShadow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TextMesh tm = GetComponent<TextMesh>();
		TextMesh sm = transform.Find("shadow").GetComponent<TextMesh>();
		
		sm.text = tm.text;
	}
	
	public string text{
		get {
			TextMesh tm = GetComponent<TextMesh>();
			return tm.text;
		}
		
		set {
			TextMesh tm = GetComponent<TextMesh>();
			tm.text = value;
			TextMesh sm = transform.Find("shadow").GetComponent<TextMesh>();
			sm.text = value;
		}
	}
}
