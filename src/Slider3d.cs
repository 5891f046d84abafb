/*
 * Drives a 0-to-1 value with a draggable knob between top and bottom end pieces, clicks on those
 * end pieces, and a parent Scroll kept in step both ways. Start finds missing parts by child name
 * and wires end pieces that have a Renderer as buttons. Every change goes through the clamping
 * sliderValue setter, which pushes the value to the Scroll and moves the knob; the Scroll's
 * broadcasts come back through updateSliderValueChange.
 */
using UnityEngine;

public class Slider3d : MonoBehaviour {
	
	public GameObject top;
	public GameObject bottom;
	public GameObject middle;
	
	public Scroll scroll;
	public MonoBehaviour onHandleObjct;
	public string onSliderValueChangeFunction = string.Empty;
	public string onSliderUpFunction = string.Empty;
	
	public float _sliderValue;
	
	public float sliderSpeed = 0.01f;
	public bool _XorY = true;
	public float moveOffset = 0.1f;
	public float middleMoveRange = 0.75f;
	
	private float _lastPos;
	
	// Use this for initialization
	void Start () {
		
		if(top==null){
			Transform t = transform.Find("top");
			if(t){
				top = t.gameObject;
			}
		}
		
		if(bottom==null){
			Transform t = transform.Find("bottom");
			if(t){
				bottom = t.gameObject;
			}
		}
		
		if(middle==null){
			Transform t = transform.Find("middle");
			if(t){
				middle = t.gameObject;
			}
		}
		
		// Any one of the three parts is enough to continue, but placing the knob needs all three.
		if(top == null && bottom == null && middle == null){
			throw new System.Exception("top != null || bottom != null || middle != null");
		}
		
		if(top && top.GetComponent<Renderer>()){
			Button3d btn = top.AddComponent<Button3d>();
			btn.onHandleObjct = this;
			btn.onClickFunction = "onTopClick";
		}
		
		if(bottom && bottom.GetComponent<Renderer>()){
			Button3d btn = bottom.AddComponent<Button3d>();
			btn.onHandleObjct = this;
			btn.onClickFunction = "onBottomClick";
		}
		
		if(middle){
			middle.AddComponent<Message2Parent>();
		}
		
		// Requires a parent transform; if that parent has no Scroll, the slider simply stays
		// unlinked.
		scroll = transform.parent.GetComponent<Scroll>();
		sliderValue = _sliderValue;
	}
	
	void onTopClick(Button3d b){
		sliderValue -= moveOffset;
		sendSliderValueChangeMessage();
	}
	
	void onBottomClick(){
		sliderValue += moveOffset;
		sendSliderValueChangeMessage();
	}
	
	float sliderValue{
		get{return _sliderValue;}
		set{
			_sliderValue = value;
			if(_sliderValue > 1)
				_sliderValue = 1;
			
			if(_sliderValue < 0)
				_sliderValue = 0;
			
			if(scroll!=null)
				scroll.scrollValue = _sliderValue;
	
			updataMiddlePos();
		}
	}
	
	void OnMouseDown(){
		if(_XorY){
			_lastPos = Input.mousePosition.y;
		}else{
			_lastPos = Input.mousePosition.x;
		}
	}
	
	void OnMouseDrag(){
		float d;
		if(_XorY){
			// Vertical drags are inverted: moving the mouse up 10 pixels at speed 0.01 lowers the
			// value by 0.1.
			d = _lastPos - Input.mousePosition.y;
			_lastPos = Input.mousePosition.y;
		}else{
			d = -(_lastPos - Input.mousePosition.x);
			_lastPos = Input.mousePosition.x;
		}
		
		if(d != 0 ){
			d*=sliderSpeed;
			sliderValue+=d;
			
			sendSliderValueChangeMessage();
		}
	}
	
	void OnMouseUp(){
		if(onSliderUpFunction.Length == 0)
			return;
		
		if(onHandleObjct){
			onHandleObjct.SendMessage(onSliderUpFunction,this);
		}else{
			SendMessageUpwards(onSliderUpFunction,this);
		}
	}
	
	void updateSliderValueChange(){
		if(scroll!=null){
			// Copies the field directly rather than through the setter, so the value is not
			// written back to the Scroll.
			_sliderValue = scroll.scrollValue;
			updataMiddlePos();
		}
	}
	
	public void updataMiddlePos(){
		if(middle==null || top==null || bottom==null)
			return;
		
		// Shrinks the knob's travel around the midpoint: with middleMoveRange 0.75, value 0 maps
		// to 0.125 and value 1 to 0.875 of the way from top to bottom.
		float v = _sliderValue - 0.5f;
		v *= middleMoveRange;
		v += 0.5f;
		
		// The knob is placed only when both top and bottom exist.
		middle.transform.position = Vector3.Lerp(top.transform.position,bottom.transform.position,v);
	}
	
	void sendSliderValueChangeMessage(){
		if(onSliderValueChangeFunction.Length == 0)
			return;
		
		if(onHandleObjct){
			onHandleObjct.SendMessage(onSliderValueChangeFunction,this);
		}else{
			SendMessageUpwards(onSliderValueChangeFunction,this);
		}
	}
}
