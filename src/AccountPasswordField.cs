using System;
using UnityEngine;

public class AccountPasswordField : TextField {
	public float offset = 0.05f;
	public string passwordText = System.String.Empty;
	/// <summary>
	/// Focus cycle. 0 focuses account, 2 focuses password, and Enter at 3 submits. The fifth Enter
	/// wraps back to 0, so the first Enter moves to password, the second submits and the third
	/// returns to account.
	/// </summary>
	int curr = 0;
	
	protected void onTouchUpAsButton(Touch touch)
	{
	}
		
	void OnGUI() {
		if (enabled == false)
			return;

		Rect rc = getRect();
		GUI.SetNextControlName("account");
		editText = GUI.TextField(rc, editText, 32, UIManager.singleton.guiSkin.textField);
		// Places the password box below by a fraction of screen height, e.g. 0.05 × 1080 = 54 px.
		rc.y += offset * Camera.main.pixelHeight;
		GUI.SetNextControlName("password");
		passwordText = GUI.PasswordField(rc, passwordText, char.Parse("*"), 32, UIManager.singleton.guiSkin.textField);
		if ( curr == 0) { 
			GUI.FocusControl("account");
			curr += 1;
		} else if ( curr == 2 ) {
			GUI.FocusControl("password");
			curr += 1;	
		}
	}
	
	void LateUpdate () {
		if (enabled == false)
			return;
		
		foreach (char c in Input.inputString) {
			if (c == char.Parse("\n") || c == char.Parse("\r") )	{
				if ( curr == 3) {
					onEnterKeyHandle();
				}
				curr += 1;
				if (curr >=5 ) 
					curr = 0;
			}
		}
	}
	
	public virtual void onEnterKeyHandle() {
		if (onEnterKeyFunction.Length == 0)
			return;
		
		// Goes to onHandleObjct only when the account text is non-empty; otherwise it is sent to
		// this object and its ancestors.
		if (onHandleObjct && editText.Length > 0) {
			onHandleObjct.SendMessage(onEnterKeyFunction, this);
		} else {
			SendMessageUpwards(onEnterKeyFunction, this);
		}
	}
}
