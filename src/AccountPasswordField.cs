/*
 * Draws an account text field and, just below it, a masked password field, and moves keyboard
 * focus between them as Enter or Return is pressed. OnGUI and LateUpdate share focusStep: OnGUI
 * focuses the account field at step 0 and the password field at step 2, advancing one step each
 * time, while LateUpdate advances one step per newline character, wraps from 5 to 0, and calls the
 * enter handler at step 3.
 */
using System;
using UnityEngine;

public class AccountPasswordField : TextField {
	public float offset = 0.05f;
	public string passwordText = System.String.Empty;
	int focusStep = 0;
	
	protected void onTouchUpAsButton(Touch touch)
	{
	}
		
	void OnGUI() {
		if (enabled == false)
			return;

		Rect rc = getRect();
		GUI.SetNextControlName("account");
		editText = GUI.TextField(rc, editText, 32, UIManager.singleton.guiSkin.textField);
		// The gap is a fraction of screen height, so 0.05 on a 1000-pixel-high camera places the
		// password field 50 pixels lower.
		rc.y += offset * Camera.main.pixelHeight;
		GUI.SetNextControlName("password");
		passwordText = GUI.PasswordField(rc, passwordText, char.Parse("*"), 32, UIManager.singleton.guiSkin.textField);
		if ( focusStep == 0) { 
			GUI.FocusControl("account");
			focusStep += 1;
		} else if ( focusStep == 2 ) {
			GUI.FocusControl("password");
			focusStep += 1;	
		}
	}
	
	void LateUpdate () {
		if (enabled == false)
			return;
		
		foreach (char c in Input.inputString) {
			if (c == char.Parse("\n") || c == char.Parse("\r") )	{
				if ( focusStep == 3) {
					onEnterKeyHandle();
				}
				focusStep += 1;
				if (focusStep >=5 ) 
					focusStep = 0;
			}
		}
	}
	
	public virtual void onEnterKeyHandle() {
		if (onEnterKeyFunction.Length == 0)
			return;
		
		// The handler gets this field; it goes to onHandleObjct only when that is set and the
		// account text is non-empty, otherwise up the hierarchy.
		if (onHandleObjct && editText.Length > 0) {
			onHandleObjct.SendMessage(onEnterKeyFunction, this);
		} else {
			SendMessageUpwards(onEnterKeyFunction, this);
		}
	}
}
