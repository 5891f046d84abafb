/*
 * Places this object's children on a grid spaced by offset, either at coordinates read from each
 * child's ItemIndex or at sequential slots filled column by column.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemsWin3d : MonoBehaviour {
	public bool useItemIndex=false;//use ItemIndex.xIndex and ItemIndex.yIndex
	public Vector3 offset;
	public int xCount = 5;
	public int yCount = 5;
	
	public void Start(){
		updateItemsBar();
	}
	
	public void updateItemsBar(){
		List<Transform> items = new List<Transform>();
		foreach (Transform item in transform) {
			items.Add(item);
		}
		
		// Detaching every child first makes childCount restart at 0, so the re-added items get
		// slots 0, 1, 2 in turn.
		foreach (Transform item in items) {
			item.parent = null;
		}

		foreach (Transform item in items) {
			addItem(item);
		}
	}
	
	
	private void addItem(Transform item,int x_index,int y_index){
		item.parent = transform;
		Vector3 formPos = item.localPosition;
		// z is always 0 here, and offset.z is not used.
		item.localPosition = new Vector3(offset.x * x_index,offset.y * y_index);
		item.SendMessage("onPositionChange",formPos,SendMessageOptions.DontRequireReceiver);
	}
	
	public void addItem(Transform item){
		int x_index=0,y_index=0;
		if(useItemIndex){
			ItemIndex itemIndex = item.GetComponent<ItemIndex>();
			x_index = itemIndex.xIndex;
			y_index = itemIndex.yIndex;
			// Rejects a second item claiming the same coordinates, searching the whole hierarchy
			// under this object.
			if(getItem(x_index,y_index)!=null){
				throw new Exception("getItem(index) != null, has the same item index in this ItemsWin3d. item.name=" + item.name );
			}
		}else{
			index2xyIndex(transform.childCount,out x_index, out y_index); 
		}
		addItem(item,x_index,y_index);
	}

	public Transform getItem(int x_index,int y_index){
		ItemIndex[] itemIndexes =  GetComponentsInChildren<ItemIndex>();
		foreach (ItemIndex item in itemIndexes) {
			if(item.xIndex == x_index && item.yIndex == y_index){
				return item.transform;
			}
		}
		return null;
	}
	
	private void index2xyIndex(int index ,out int x_index ,out int y_index){
		// Column-major: with yCount 5, index 7 gives x 1 and y 2.
		x_index=index/yCount;
		y_index=index%yCount;
	}
}
