/*
 * An entry of a RingList3d. It forwards its touch events to the RingList3d on its parent, which
 * must exist. It shows or hides itself by fading through UIAnimation when that is present, or by
 * toggling renderers otherwise.
 */
using UnityEngine;

public class RingItem3d : MonoBehaviour {

	public object userData;
	private  string _text;
	private bool _itemVisible=false;

	public string text{
		get{return _text;}
		set{
			TextMesh textMesh = GetComponent<TextMesh>();
			if(textMesh){
				textMesh.text = value;
			}
			_text = value;
		}
	}
	
	private void onTouchUpAsButton(Touch touch){
		transform.parent.GetComponent<RingList3d>().handleClick(this);
	}
	
	//5. item Touch
	private void onTouchDown(Touch touch){
		transform.parent.GetComponent<RingList3d>().OnTouchDown(touch.position);
	}
	
	private void onTouchMove(Touch touch){
		transform.parent.GetComponent<RingList3d>().OnTouchDrag(touch.position);
	}
	
	private void onTouchUp(Touch touch){
		transform.parent.GetComponent<RingList3d>().OnTouchUp(touch.position);
	}

	public bool itemVisible{
		get{ return _itemVisible;}
	}
	
	public void setItemVisible(bool value,FaceState state){
		_itemVisible = value;
		UIAnimation ani = GetComponent<UIAnimation>();
		if(ani){
			if(value){
				ani.fadein(state);
			}else{
				ani.fadeout(state);
			}
		}else{
			GetComponent<Renderer>().enabled = value;
			// Without UIAnimation, only the direct children's renderers are toggled, and each
			// child needs a Renderer.
			foreach (Transform item in transform) {
				item.GetComponent<Renderer>().enabled = value;
			}
		}
		// The collider follows visibility so that hidden items cannot be touched.
		GetComponent<Collider>().enabled = value;
	}

	public void move(Vector3 pos){
		UIAnimation ani = GetComponent<UIAnimation>();
		if(ani){
			ani.move(pos);
		}else{
			transform.localPosition = pos;
		}
	}
}
