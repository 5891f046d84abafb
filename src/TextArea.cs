/*
 * Shows a fixed number of text lines in an immediate-mode scroll view placed at this object's
 * projected screen position. WriteLine drops the oldest line, appends the new one and rebuilds
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextArea : MonoBehaviour {
	
	/// <summary>
	/// 測試用
	/// </summary>
	public bool testEnable = true;
	/// <summary>
	/// 顯示的位置大小
	/// </summary>
	public Rect rect = new Rect(-0.1f,-0.04f,0.2f,0.08f);
	/// <summary>
	/// 文字內存的位置大小
	/// </summary>
	public	Rect textRect = new Rect(0,0,400,400);
	
	public Vector2 scrollViewVector = new Vector2(0,0);

	/// <summary>
	/// GUI text
	/// </summary>
	public string text = string.Empty;
	Queue<string> _strList = new Queue<string>();
	public int numLine = 26;
	
	
	protected Rect getRect(){
		Vector3 v = UIManager.singleton.UICamera.WorldToViewportPoint(transform.position);
		
		int w = Camera.main.pixelWidth;
		
		int h = Camera.main.pixelHeight;
		
		// Viewport y grows upward while GUI y grows downward, hence 1 - v.y; for example, v at
		// (0.5,0.5) on an 800 by 600 camera with the default rect gives (320,276,160,48).
		return new Rect((v.x + rect.x) * w,(1-v.y + rect.y)*h,rect.width*w,rect.height*h);
	}	
	
	void OnGUI(){
		scrollViewVector = GUI.BeginScrollView(getRect(),scrollViewVector,textRect,false,false);
		string s = GUI.TextArea(textRect,text,UIManager.singleton.guiSkin.textField);
		GUI.EndScrollView();
		
		if(testEnable){
			text = s;
		}
	}
	
	// Use this for initialization
	void Start () {
		scrollViewVector.y = textRect.height;
		// The queue is filled to numLine so each WriteLine has a line to dequeue and the length
		// stays fixed.
		for(int i=0; i<numLine; i++){
			if(UIManager.singleton.isDebug){
				_strList.Enqueue(i+"-");
			}else{
				_strList.Enqueue(string.Empty);
			}
		}
		if(UIManager.singleton.isDebug){
			InvokeRepeating("test",2,1);
		}
	}
	
	public void test(){
		WriteLine("12345678");
	}
	
	public void WriteLine(string str){
		_strList.Dequeue();
		_strList.Enqueue(str);
		text = string.Empty;
		foreach(string s in _strList){
			text +=  s+"\n";
		}
	}
}
