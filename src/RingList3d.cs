/*
 * Arranges children on a ring around this object and spins the ring with touch drags reported by
 * its RingItem3d children. Drags rotate the ring about its forward axis by slideSpeed times the
 * pointer step on one screen axis. A release with a nonzero last step hands that step to a tween
 * that eases it to 0. A click is reported only if no drag happened since touch down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RingList3d : MonoBehaviour {

	public bool _XorY = true;
	//0 3 up down 控制交互方式
	
	private bool _visible = true;
	
	//3 3 按下拉出速度
	public float slideSpeed=0.0025f;

	//4 1 item-rot-offset返回当前list列表单项跨度，只读
	private float _itemRotOffset=10;
	public float itemRotXOffset=30;
	
	public float radiusOffset=5;
	public float rightRotOffset=-45;
	
	public MonoBehaviour onHandleObjct;
	public string onRingListItemClickFunction= "OnRingListItemClick";
	private float _lastPos;
	public AudioClip clickSound;
	private bool _draging=false;
	//5. 绑定事件
	private void Start(){
		foreach (Transform item in transform) {
			RingItem3d ring = item.GetComponent<RingItem3d>();
			if(ring == null){
				item.gameObject.AddComponent<RingItem3d>();
			}
		}
		updateItemsPos();
	}

	
	//7. default visible
	public bool visible {
		get{return _visible;}
		set{ 
			if(_visible == value) return;
			_visible = value;
			GOUtil.visible(this,value);
		}
	}
	
	//8. get item-rot-offset
	public float itemRotOffset {
		get {return _itemRotOffset;}
	}

	public void updateItemsPos(){
		updateItemsPos(null);
	}

	/**
	 * Comparison function C#
	 * */
	public void updateItemsPos(Comparison<Transform> compare){
		List<Transform> items = new List<Transform>();
		foreach (Transform item in transform) {
			items.Add(item);
		}
		if(compare != null) items.Sort(compare);
		// Each item gets an equal share of 360 degrees, so 4 items sit 90 apart. With no children
		// the step is infinite, but no item is placed.
		_itemRotOffset = 360f / items.Count;
		int i =0;
		foreach (Transform item in items) {
			// Each item starts at radiusOffset along local x with zeroed rotation, is swung around
			// the ring centre by its angle, then is tilted by rightRotOffset about its own right
			// axis.
			item.transform.localPosition = new Vector3(radiusOffset,0,0);

			item.transform.localEulerAngles = Vector3.zero;
			item.transform.RotateAround(transform.position,transform.forward,_itemRotOffset * i++);
			item.transform.RotateAround(item.transform.right,rightRotOffset);
		}
	}
	
	//6. add ring item
	public RingItem3d addItem(Transform tran ){
		RingItem3d ringItem = tran.GetComponent<RingItem3d>();
		if(ringItem == null){
			ringItem = tran.gameObject.AddComponent<RingItem3d>();
		}
		// Reparenting does not re-lay the ring, so call updateItemsPos afterwards to place the new
		// item.
		ringItem.transform.parent = transform;
		return ringItem;
	}
	
	public void OnTouchDown(Vector3 touchPos){
		if(_XorY){
			_lastPos = touchPos.y;
		}else{
			_lastPos = touchPos.x;
		}
		_draging = false;
	}

	
	public void OnTouchDrag(Vector3 touchPos){
		float delta;
		// On the y axis the step is last minus current; on x its sign is flipped. For example,
		// slideSpeed 0.0025 and a 40-pixel step rotate by 0.1.
		if(_XorY){
			delta= _lastPos - touchPos.y;
			_lastPos = touchPos.y;
		}else{
			delta = -(_lastPos - touchPos.x);
			_lastPos = touchPos.x;
		}

		if(delta!=0){
			//推拉距离
			transform.RotateAroundLocal(transform.forward,slideSpeed*delta);
			_draging = true;
		}
	}
	
	public void OnTouchUp(Vector3 touchPos){
		float delta;
		if(_XorY){
			delta= _lastPos - touchPos.y;
			_lastPos = touchPos.y;
		}else{
			delta = -(_lastPos - touchPos.x);
			_lastPos = touchPos.x;
		}
		//12 切换选择
		if(delta!=0){
			// The wrapper starts from the final step, and the tween drives its angle to 0 over 2
			// seconds, keyed to this transform.
			RotateAroundLocalWrapper rw = new RotateAroundLocalWrapper(transform,transform.forward,slideSpeed*delta);
			Tween tween = new Tween(rw,2,0,Equations.outCubic);
			tween.to("angle",0);
			
			UIManager.tweener.addTweenRemoveLast(transform,tween);
		}
	}
	
	//handle event
	public void handleClick(RingItem3d item){
		//拖动
		if(_draging)return;
		if(clickSound){
			AudioSource audio = UIManager.singleton.GetComponent<AudioSource>() ;
			audio.clip = clickSound;
			audio.Play();
		}else{
			//base sound
			UIManager.singleton.playClickSound();
		}
		if(onRingListItemClickFunction.Length == 0)return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onRingListItemClickFunction,item);
		}else{
			SendMessageUpwards(onRingListItemClickFunction,item);
		}
	}
}
