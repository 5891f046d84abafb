/*
 * Shows a scrolling window of showLine items out of a list, with optional filtering by text. Each
 * assignment to scrollValue re-lays the window. Items before the window are hidden toward
 * left/top, items inside it are shown and moved to slots itemSize apart, and items after it are
 * hidden toward right/bottom. While a filter has matches, the window runs over the matches instead
 * of all items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class List3d : Scroll {
	public GameObject itemPrefab;
	private List<Item3d> _items = new List<Item3d>();
	private List<Item3d> _finds = new List<Item3d>();
	private int _startLine=0;
	public float itemSize = 0.2f;
	public int showLine = 8;
	public MonoBehaviour onHandleObjct;
	public string onListItemClickFunction = "onListItemClick";

	
	private void Start(){
		Item3d[] childItems = GetComponentsInChildren<Item3d>();
		if(childItems.Length>0){
			foreach (Item3d item in childItems) {
				// Items are added without layout and laid out once by the scrollValue assignment
				// below.
				addItem(item,false);
			}
		}else{
			for (int i = 0; i < 20; i++) {
				addItem(this.name+i,false);
			}
			for (int i = 0; i < 10; i++) {
				addItem("好友"+i,false);
			}
		}
		scrollValue = _sliderValue;
	}
	
	public void find(string text){
		print ("Find" + text);
		_finds.Clear();
		// Non-matching items are hidden here. If nothing matches, _finds stays empty and the
		// setter lays out the full list again, as it does for empty text.
		if(text.Length > 0 ){
			foreach (Item3d item in _items) {
				if(item.text.Contains(text)){
					_finds.Add(item);
				}else{
					item.setItemVisible(false,FaceState.FaceOut);
				}
			}
		}
		scrollValue = _sliderValue;
	}
	
	public void onFind(TextField tf){
		find(tf.editText);
	}
	
	public Item3d addItem(string text,bool updataPos){
		GameObject itemObject = GameObject.Instantiate(itemPrefab);
		itemObject.transform.parent = transform;
		itemObject.transform.localPosition = new Vector3(0,0,0);
		Item3d item = itemObject.AddComponent<Item3d>();
		item.text = text;
		
		return addItem(item,updataPos);

	}
	
	public Item3d addItem(Item3d item,bool updataPos){
		_items.Add(item);
		if(updataPos){
			scrollValue = _sliderValue;
		}
		return item;
	}
	
	public object removeItem(object text_or_userData){
		// A string argument matches by text, and anything else by reference equality on userData.
		// Returning right after Remove keeps the foreach from continuing over the changed list.
		if(text_or_userData is string){
			foreach (Item3d item in _items) {
				if(item.text == (String)text_or_userData){
					_items.Remove(item);
					_finds.Remove(item);
					object userData = item.userData;
					DestroyObject(item.gameObject);
					return userData;
				}
			}
		}else{
			foreach (Item3d item in _items) {
				if(item.userData == text_or_userData){
					_items.Remove(item);
					_finds.Remove(item);
					object userData = item.userData;
					DestroyObject(item.gameObject);
					return userData;
				}
			}
		}
		
		throw new Exception("cannot find " + text_or_userData + "in List3d:" + this.name);
	}
	
	public void clearAllItems(){
		foreach (Item3d item in _items) {
			DestroyObject (item.gameObject);
		}
		_items.Clear();
		_finds.Clear();
	}
	
	public override float scrollValue {
		get {
			return _sliderValue;
		}
		set {
			_sliderValue = value;
			if(_sliderValue>1){
				_sliderValue = 1;
			}
			
			if(_sliderValue<0){
				_sliderValue = 0;
			}
			
			List<Item3d> listedItems = _items;
			if(_finds.Count>0)listedItems = _finds;
			
			// The start line is truncated. For example, 30 items with showLine 8 and value 0.5
			// give 11, so items 11 to 18 are shown. With fewer items than showLine the product is
			// negative and clamps to 0.
			_startLine = (int)(_sliderValue * (listedItems.Count - showLine));
			if(_startLine<0)_startLine = 0;
			for(int i= 0;i< _startLine ;i++)   {
				if( i >= listedItems.Count){
					return;
				}
				listedItems[i].setItemVisible(false,FaceState.FaceOut_Left_Top);
			}

			for(int i= _startLine ; i< _startLine + showLine; i++){
				if( i >= listedItems.Count){
					return;
				}
				Item3d item = listedItems[i];
				listedItems[i].setItemVisible(true,FaceState.FaceIn);
				// When _XorY is set, items stack downward from the origin; otherwise they run
				// rightward.
				if(_XorY){
					item.move(new Vector3(0,- itemSize * (i - _startLine),0));
				}else{
					item.move(new Vector3(itemSize * (i - _startLine),0,0));
				}
			}
			
			for(int i= _startLine + showLine ; i< listedItems.Count; i++)   {
				if( i >= listedItems.Count){
					return;
				}
				listedItems[i].setItemVisible(false,FaceState.FaceOut_Right_Botton);
			}
		}
	}

	public void handleClick(Item3d item){
		//拖动
		if(draging)return;
		if(onListItemClickFunction.Length == 0)return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onListItemClickFunction,item);
		}else{
			SendMessageUpwards(onListItemClickFunction,item);
		}
	}
}
