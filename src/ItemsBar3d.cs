/*
 * Arranges this object's children in a row spaced by offset, sorted by position or by a given
 * comparison, and lets the row be dragged along one axis. A positive offset.x picks the horizontal
 * axis and anything else the vertical one; sorting, dragging, flinging and the bounds check all
 * follow that choice. Touch down records a start point, and each move shifts the row by the step
 * since the previous point. Touch up flings the row on, then pulls it back within minPos/maxPos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemsBar3d : MonoBehaviour {
	public Vector3 offset;
	public bool bothSides=false;

	public bool dragEnable;
	public Vector3 minPos;
	public Vector3 maxPos;

	private Vector3 lastDragPos;
	
	public void Awake(){
		updateItemsBar();
	}
	
	public void updateItemsBar(){
		updateItemsBar(null);
	}
	
	/**
	 * Comparison function C#
	 * */
	public void updateItemsBar(Comparison<Transform> compare){
		// Children are gathered into a list so they can be sorted, and indices then follow the
		// sorted order rather than the hierarchy order.
		List<Transform> items = new List<Transform>();
		foreach (Transform item in transform) {
			items.Add(item);
		}
		if (compare != null) {
			items.Sort(compare);
		} else {
			items.Sort(defaultCompare);
		}
		int i = 0;
		foreach (Transform item in items) {
			addItem(item,i++);
		}
	}
	
	/// <summary>
	/// Horizontal rows sort left to right by world x. Vertical rows sort by world y descending, so
	/// the highest item gets index 0. Equal coordinates compare as 0, and their order is not
	/// guaranteed.
	/// </summary>
	private int defaultCompare(Transform x,Transform y){
		if(this.offset.x>0){
			if(x.position.x>y.position.x){
				return 1;
			}else if(x.position.x<y.position.x){
				return -1;
			}
		}else{
			if(x.position.y<y.position.y){
				return 1;
			}else if(x.position.y>y.position.y){
				return -1;
			}
		}

		return 0;
	}
	
	public void addItem(Transform item,int index){
		 // Setting parent keeps the world transform, which changes the local rotation and scale,
		 // so both are saved here and restored after reparenting.
		 Quaternion lr = item.localRotation;
		 Vector3 ls = item.localScale;
		item.parent = transform;
		// Read after reparenting, this is the item's old position in this bar's local space, which
		// is passed on to onPositionChange.
		Vector3 formPos = item.localPosition;
		item.localRotation = lr;
		item.localScale = ls;
		if(!bothSides){
			item.localPosition = offset * index;	
		}else{
			// With bothSides, items alternate around the origin: index 0 at 0, 1 at -offset, 2 at
			// +offset, 3 at -2·offset and 4 at +2·offset.
			int mod = index % 2 ;
			if(mod == 0){
				item.localPosition = offset * index / 2 ;	
			}else{
				item.localPosition = -offset * (index + 1) / 2 ;	
				
			}
		}
		item.SendMessage("onPositionChange",formPos,SendMessageOptions.DontRequireReceiver);
		
		if(dragEnable){
			Message2Parent m2p = item.GetComponent<Message2Parent>();
			if(m2p == null){
				item.gameObject.AddComponent<Message2Parent>();
			}
		}
	}
	
	public void addItem(Transform item){
		// The index is the child count read before reparenting, so an item not yet under this bar
		// goes after the existing ones.
		addItem(item,transform.childCount);
	}

	private void onTouchDown(Touch touch){
		Ray ray = TouchInput.ray;
		Plane dragPlane = new Plane(Camera.main.transform.forward,transform.position);
		PlaneUtil.planeRaycast(dragPlane, ray,out lastDragPos);
		//cancel tween run
		UIManager.tweener.removeByKey(transform);
	}

	private void onTouchMove(Touch touch){
		//屏V平面拖拽
		Ray ray = TouchInput.ray;
		Plane dragPlane = new Plane(Camera.main.transform.forward,transform.position);
		Vector3 outCursor;
		PlaneUtil.planeRaycast(dragPlane, ray,out outCursor);
		
		Vector3 deltaDrag = outCursor - lastDragPos;
		lastDragPos = outCursor;
		
		if(this.offset.x > 0){
			deltaDrag.y=0;
			deltaDrag.z=0;
			transform.localPosition += deltaDrag ;
		}else{
			deltaDrag.x = 0;
			deltaDrag.z = 0;
			transform.localPosition += deltaDrag;
		}
	}

	//拖动松开之后的行为
	private void onTouchUp(Touch touch){
		Ray ray = TouchInput.ray;
		Plane dragPlane = new Plane(Camera.main.transform.forward,transform.position);
		Vector3 outCursor;
		PlaneUtil.planeRaycast(dragPlane, ray,out outCursor);
		
		// lastDragPos still holds the previous move's point, so this is the last movement step,
		// scaled by 12.5 as a fling: a final step of 0.02 carries the row 0.25 further.
		Vector3 deltaDrag = outCursor - lastDragPos;
		if(this.offset.x > 0){
			if(Mathf.Abs(deltaDrag.x)==0){
				dragTweenCompleatX();
				return;
			}
			deltaDrag.y=0;
			deltaDrag.z=0;
			Tween tween = new Tween(transform, 0.75f, 0, Equations.outCubic);
			tween.by("localPosition",deltaDrag * 12.5f);
			//反弹效果
			tween.onComplete = dragTweenCompleatX;
			UIManager.tweener.addTweenRemoveLast(tween);
		}else{
			if(Mathf.Abs(deltaDrag.y)==0){
				dragTweenCompleatY();
				return;
			}

			deltaDrag.x = 0;
			deltaDrag.z = 0;
			Tween tween = new Tween(transform, 0.75f, 0, Equations.outCubic);
			tween.by("localPosition",deltaDrag * 12.5f);
			//反弹效果
			tween.onComplete = dragTweenCompleatY;
			UIManager.tweener.addTweenRemoveLast(tween);
		}
	}
	
	/// <summary>
	/// Runs after a fling or a zero-length release. If the bar's world x is past maxPos.x or below
	/// minPos.x, the whole localPosition is tweened to that bound; within range nothing moves.
	/// </summary>
	private void dragTweenCompleatX(){
		if(transform.position.x > maxPos.x){
			Tween tween =  new Tween(transform,0.5f,0,Equations.inCubic);
			tween.to("localPosition",maxPos);
			UIManager.tweener.addTweenRemoveLast(tween);
		}else if(transform.position.x <minPos.x){
			Tween tween =  new Tween(transform,0.5f,0,Equations.inCubic);
			tween.to("localPosition",minPos);
			UIManager.tweener.addTweenRemoveLast(tween);
		}
	}
	
	private void dragTweenCompleatY(){
		if(transform.position.y > maxPos.y){
			Tween tween =  new Tween(transform,0.5f,0,Equations.inCubic);
			tween.to("localPosition",maxPos);
			UIManager.tweener.addTweenRemoveLast(tween);
		}else if(transform.position.y <minPos.y){
			Tween tween =  new Tween(transform,0.5f,0,Equations.inCubic);
			tween.to("localPosition",minPos);
			UIManager.tweener.addTweenRemoveLast(tween);
		}
	}
}
