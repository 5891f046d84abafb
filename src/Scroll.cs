/*
 * Turns mouse drags on the object's collider into changes of a scroll value. After each change it
 * broadcasts updateSliderValueChange to this object and its children, and subclasses can override
 * scrollValue to react.
 */
using UnityEngine;

public class Scroll : MonoBehaviour {
	
	private float _lastPos;
	private bool _draging;	
	public bool _XorY = true;
	public float _sliderValue;
	public float sliderSpeed = 0.001f;
	
	public virtual float scrollValue{
		get{return _sliderValue;}
		set{_sliderValue = value;}
	}
	
	public void OnMouseDown(){
		if(_XorY){
			_lastPos = Input.mousePosition.y;
		}else{
			_lastPos = Input.mousePosition.x;
		}
		_draging = false;
	}
	
	public void OnMouseDrag(){
		float d;
		if(_XorY){
			d = Input.mousePosition.y - _lastPos;
			_lastPos = Input.mousePosition.y;
		}else{
			// Horizontal drags are inverted: moving left by 100 pixels at speed 0.001 adds 0.1.
			d = _lastPos - Input.mousePosition.x;
			_lastPos = Input.mousePosition.x;
		}
		
		if(d != 0 ){
			d*=sliderSpeed;
			scrollValue+=d;
			
			this.BroadcastMessage("updateSliderValueChange",SendMessageOptions.DontRequireReceiver);
			_draging = true;
		}
	}
	
	protected bool draging{
		get{return _draging;}
	}
}
