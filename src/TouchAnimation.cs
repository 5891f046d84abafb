/*
 * Pops the object on touch down, or on touch enter if touchEnterEnable is set, and plays a click
 * sound.
 */
using UnityEngine;

public class TouchAnimation : UIAnimation {
	
	public AudioClip clickSound;
	
	public bool touchEnterEnable;
	
	void onTouchDown(Touch touch){
		if(!touchEnterEnable)
			tween();
	}
	
	void onTouchEnter(Touch touch){
		if(touchEnterEnable)
			tween();
	}
	
	void tween(){
		Tween tween = new Tween(transform,0.40f,0,Equations.outBack);
		Vector3 v = transform.localScale;
		// The scale tweens from 1.25 times the current size back to it, so a scale of 2 jumps to
		// 2.5 and then settles at 2.
		v.Scale(new Vector3(1.25f,1.25f,1.25f));
		tween.from("localScale",v);
		UIManager.tweener.addTween(this,tween);
		
		if(clickSound){
			AudioSource source = UIManager.singleton.GetComponent<AudioSource>();
			source.clip = clickSound;
			source.Play();
		}else{
			UIManager.singleton.playClickSound();
		}
		
	}
}
