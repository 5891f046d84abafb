/*
1:TextMesh 
*/
using UnityEngine;

public class TextField : MonoBehaviour {
		
	public Rect rect = new Rect(-0.1f,-0.02f,0.2f,0.04f);
	
	public string editText = string.Empty;
	public MonoBehaviour onHandleObjct;
	
	public int maxCharNum = 25;
	public bool changeEventEnable;
	
	public string onEnterKeyFunction = "OnEnterKey";
	public string onTextChangeFuncton = "OnTextChange";
	
	TouchScreenKeyboard keyboard;
	
	void Awake () {
		// textMesh searches the children on every access, so a field with no TextMesh below it
		// fails at once.
		if(textMesh ==null)
			throw new System.Exception("textMesh == null");
	}
	
	protected void onTouchDown(Touch touch){
		UIManager.singleton.playClickSound();
	}
	
	protected void onTouchUpAsButton(Touch touch){
		UIManager.singleton.focusField = this;
		
		// Taking focus and opening the keyboard happen together; OnGUI reads keyboard only while
		// this field has focus.
		keyboard = TouchScreenKeyboard.Open(editText);
	}
	
	protected Rect getRect(){
		Camera c = UIManager.singleton.UICamera;
		
		Vector3 v = c.WorldToViewportPoint(transform.position);
		
		int w = c.pixelWidth;
		
		int h = c.pixelHeight;
		
		return new Rect((v.x + rect.x) * w,(1-v.y + rect.y)*h,rect.width*w,rect.height*h);
	}

	public bool isFocus{
		get{
			return UIManager.singleton.focusField == this;
		}
	}
	
	void OnGUI(){
		
		if(isFocus && this.enabled){
			// A finished keyboard sends the enter message once and gives up focus, so later OnGUI
			// calls skip this field.
			if(keyboard.done){
				if(UIManager.singleton.focusField == this){
					onEnterKeyHandle();
					UIManager.singleton.focusField = null;
				}else{
					throw new System.Exception("UIManager.singleton.focusField != this");
				}
				return;
			}
			
			string str = keyboard.text;
			// Longer input is cut: with the default maxCharNum, 30 typed characters keep the first
			// 25.
			if(str.Length> maxCharNum)
				str = str.Substring(0,maxCharNum);
	
			if(editText != str){
				editText = str;
				textMesh.text = editText;
				
				if(changeEventEnable){
					onTextChangeHandle();
				}
				// A newline or carriage return in the text ends editing just like the keyboard's
				// done state.
				foreach(char s in editText){
					if(s == "\n"[0] || s == "\r"[0]){
						if(UIManager.singleton.focusField == this){
							onEnterKeyHandle();
							UIManager.singleton.focusField = null;
						}else{
							throw new System.Exception("UIManager.singleton.focusField != this");
						}
						break;
					}
				}
			}
		}
	}
	
	public virtual void onEnterKeyHandle(){
		if(onEnterKeyFunction.Length==0)
			return;
		
		TextMesh tm = textMesh;
		if(tm!=null)
			tm.text = editText;
		
		// The handler gets the message only when the text is non-empty; empty text goes upward
		// instead, even when a handler is set.
		if(onHandleObjct && editText.Length>0){
			onHandleObjct.SendMessage(onEnterKeyFunction,this);
		}else{
			SendMessageUpwards(onEnterKeyFunction,this);
		}
	}
	
	public TextMesh textMesh{
		get{
			return GetComponentInChildren<TextMesh>();
		}
	}
	
	public virtual void onTextChangeHandle(){
		// An empty function name turns the change message off.
		if(onTextChangeFuncton.Length==0)
			return;
		
		if(onHandleObjct){
			onHandleObjct.SendMessage(onTextChangeFuncton,this);
		}else{
			SendMessageUpwards(onTextChangeFuncton,this);
		}
	}
}
