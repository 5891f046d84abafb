/*
 * Makes a Button3d act as a two-state slide switch. Awake redirects the button's clicks here, and
 * each click flips the state, tweens the knob to the matching position and passes this component
 * to a handler.
 */
using UnityEngine;

[RequireComponent(typeof(Button3d))]
public class SlideButton3d : MonoBehaviour {

	public Transform slideButton;
	public Vector3 selectPos;
	public Vector3 unselectPos;
	public MonoBehaviour onHandleObjct;
	public string onClickFunction = "OnSelect";
	public bool _isSelect = true;
	
	void Awake () {
		Button3d btn = GetComponent<Button3d>();
		btn.onHandleObjct = this;
		btn.onClickFunction = "OnClick2SlideButton3d";
		
		if(slideButton == null){
			slideButton = transform.Find("slideButton");
		}
		
		if(slideButton == null){
			slideButton = transform;
		}
		
		// A zero vector counts as unset: selectPos then takes the knob's current spot, and
		// unselectPos becomes selectPos plus 0.5 on x, so (1,0,0) gives (1.5,0,0).
		if(selectPos == Vector3.zero){
			selectPos = slideButton.localPosition;
		}
		
		if(unselectPos == Vector3.zero){
			unselectPos = selectPos + Vector3.right * 0.50f;
		}
		
		isSelect = _isSelect;
	}
	
	private	void OnClick2SlideButton3d(Button3d b){
		// The field, not the property, is flipped so the knob glides instead of jumping.
		_isSelect = !_isSelect;
		Tween tween = new Tween(slideButton,0.50f,0,Equations.outCubic);
		if(isSelect){
			tween.to("localPosition",selectPos);
		}else{
			tween.to("localPosition",unselectPos);
		}
		
		UIManager.tweener.addTweenRemoveLast(tween);
		
		if(onHandleObjct){
			onHandleObjct.SendMessage(onClickFunction,this);
		}else{
			SendMessageUpwards(onClickFunction,this);
		}
	}
	
	public bool isSelect{
		get{return _isSelect;}
		set {
			_isSelect =value;
			if(_isSelect){
				slideButton.localPosition = selectPos;
			}else{
				slideButton.localPosition = unselectPos;
			}
		}
	}
}
