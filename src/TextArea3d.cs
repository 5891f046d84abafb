/*
 * A Scroll whose value picks which showLine lines a TextMesh shows, out of a fixed queue of
 * maxNumLine lines. Drags reach setSliderValue through the overridden scrollValue, and writeLine
 * drops the oldest line and redraws at the same position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextArea3d : Scroll {
	
	TextMesh textMesh;
	
	
	private int startLine;
	public int maxNumLine = 20;
	public int showLine = 5;
	
	Queue<string> strList = new Queue<string>();
	
	// Use this for initialization
	void Awake () {
		textMesh = GetComponent<TextMesh>();
		
		if(textMesh == null){
			throw new System.Exception("cannot find TextMesh");
		}
		
		for(int i=0; i<maxNumLine;i++){
			strList.Enqueue(string.Empty);
		}
	}
	
	void Start () {
		if(UIManager.singleton.isDebug){
			strList.Clear();
			for(int i=0; i<maxNumLine; i++){
				strList.Enqueue(i+"-");
			}
			test();
		}
		setSliderValue(_sliderValue);
	}
	
	void test(){
		writeLine("12345678");
	}
	
	public override float scrollValue {
		get {
			return _sliderValue;
		}
		set {
			setSliderValue(value);
		}
	}
	
	public void setSliderValue(float v){
		_sliderValue = v;
		
		if(_sliderValue > 1)
			_sliderValue = 1;
		
		if(_sliderValue < 0)
			_sliderValue = 0;
		
		startLine = (int) (_sliderValue * (maxNumLine-showLine));
		textMesh.text = string.Empty;
		
		string[] strArr = strList.ToArray();
		
		for(int i=startLine; i<startLine+showLine; i++){
			textMesh.text += strArr[i]+"\n";
		}
	}
	
	public void writeLine(string str){
		strList.Dequeue();
		strList.Enqueue(str);
		
		textMesh.text = string.Empty;
		
		string[] strArr = strList.ToArray();
		for(int i=startLine; i<startLine+showLine; i++){
			textMesh.text += strArr[i]+"\n";
		}
	}
}
