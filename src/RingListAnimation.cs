/*
 * Animates a list's children into and out of a ring around it. show and hide each tween the list's
 * own rotation. Each child gets a Wrapper whose radius and angle numbers the tweener drives, and
 * child n gets the slot angle itemRotOffset times n.
 */
using UnityEngine;

public class RingListAnimation {
	
	public class Wrapper{
		private Transform _transform;

		public float radiusOffset { get; set; }
		
		private float _angle;
		private RingList3d _list;

		public float angle {
			get{
				return _angle;
			}
			set {
				// Each set rebuilds the pose: the child is reset to radiusOffset along local x
				// with no rotation, swung about the list's forward axis by the angle, then tilted
				// about its own right axis by rightRotOffset, so changing radiusOffset alone moves
				// nothing.
				_angle = value;
				_transform.localPosition = new Vector3(radiusOffset,0,0);
				_transform.localEulerAngles = Vector3.zero;
				_transform.RotateAround(_list.transform.position, _list.transform.forward, _angle);
				_transform.RotateAround(_transform.right, _list.rightRotOffset );
			}
		}

		public Wrapper(Transform transform,RingList3d list){
			_transform = transform;
			_list = list;
			_angle = 0;
			radiusOffset = 0;
		}
	}

	public static void show(RingList3d list){
		if(list.visible)
			return;
		
		// Marked visible at once, so a second show during the animation returns early.
		list.visible = true;
		
		Tween tween;

		tween = new Tween(list.transform,1,0,Equations.outCubic);
		tween.from("localEulerAngles",new Vector3(0,0,-45));
		UIManager.tweener.addTween(tween);

		int n=0;
	
		foreach(Transform item in list.transform){
			RingListAnimation.Wrapper w = new RingListAnimation.Wrapper(item,list);
			
			tween = new Tween(w,1,0,Equations.outCubic);
			tween.to("radiusOffset",list.radiusOffset);
			// With itemRotOffset 30, the fourth child (n = 3) ends at 90 degrees.
			tween.to("angle",list.itemRotOffset * n);

			UIManager.tweener.addTweenRemoveLast(item,tween);
			n++;
		}
	}

	public static void hide(RingList3d list){
		if(!list.visible)
			return;

		Tween tween;
		tween = new Tween(list.transform,1,0,Equations.inCubic);
		Vector3 v = list.transform.localEulerAngles;
		v.z = -60;
		tween.to("localEulerAngles",v);
		// visible stays true until the list has turned to z = -60; then z is reset to 0.
		tween.onComplete = delegate {
			list.visible = false;
			v.z = 0;
			list.transform.localEulerAngles = v;
		};

		var lastTween = UIManager.tweener.addTweenRemoveLast(list,tween);
		if(lastTween!=null)
			throw new System.Exception("r != null ="+lastTween._key.ToString());
	
		int n=0;
		foreach(Transform item in list.transform){
			RingListAnimation.Wrapper w = new RingListAnimation.Wrapper(item,list);
			
			tween = new Tween(w,1,0,Equations.linear);
			tween.fromTo("radiusOffset",list.radiusOffset,-8);
			float slotAngle = list.itemRotOffset * n;
			// The angle is held at the slot so the setter re-places each child as its radius
			// shrinks toward -8.
			tween.fromTo("angle",slotAngle,slotAngle);

			UIManager.tweener.addTweenRemoveLast(item,tween);
			n++;
		}
	}


}
