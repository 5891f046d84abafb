/*
 * Acts on touch down rather than release. It plays clickSound on the UIManager's AudioSource,
 * replacing its clip, or else the default click, then sends onClickFunction with this component.
 */
using UnityEngine;

public class MultiTouchButton3d : MonoBehaviour {
	public AudioClip clickSound;
	public MonoBehaviour onHandleObjct;
	public string onClickFunction="OnClick";
	protected void onTouchDown(Touch touch){
		//play sound
		if(clickSound){
			AudioSource audio = UIManager.singleton.GetComponent<AudioSource>() ;
			audio.clip = clickSound;
			audio.Play();
			
		}else{
			//base sound
			UIManager.singleton.playClickSound();
		}
		
		if(onClickFunction.Length == 0)return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onClickFunction,this);
		}else{
			SendMessageUpwards(onClickFunction,this);
		}
	}
}
