/*
 * Turns touch events into a click sound plus a named message, sent to onHandleObjct or up the
 * hierarchy. The flags pick which of the down, enter, up-as-button and exit events count.
 */
using UnityEngine;

public class TouchButton3d : MonoBehaviour {
	
	public MonoBehaviour onHandleObjct;
	public string onClickFunction = "onClick";
	public string onExitFunction = "onExit";
	
	public AudioClip clickSound;
	
	public bool touchDownEnable = true;
	public bool touchEnterEnable = false;
	public bool touchUpAsButtonEnable = false;
	public bool touchExitEnable = false;
	
	protected void onTouchDown(Touch touch){
		if(touchDownEnable)
			click();
	}
	
	void onTouchEnter(Touch touch){
		if(touchEnterEnable)
			click();
	}
	
	void onTouchUpAsButton(Touch touch){
		if(touchUpAsButtonEnable)
			click();
	}
	
	void click(){
		if(clickSound){
			// A clip of its own plays through UIManager's AudioSource, replacing that source's
			// clip.
			AudioSource source = UIManager.singleton.GetComponent<AudioSource>();
			source.clip = clickSound;
			source.Play();
		}else{
			UIManager.singleton.playClickSound();
		}
		// An empty name keeps the sound but sends nothing.
		if(onClickFunction.Length == 0)
			return;
		
		if(onHandleObjct){
			onHandleObjct.SendMessage(onClickFunction,this);
		}else{
			SendMessageUpwards(onClickFunction,this);
		}
	}
	
	void onTouchExit(Touch touch){
		if(touchExitEnable){
			if(clickSound){
				AudioSource source = UIManager.singleton.GetComponent<AudioSource>();
				source.clip = clickSound;
				source.Play();
			}else{
				UIManager.singleton.playClickSound();
			}
			
			if(onExitFunction.Length == 0)
				return;
			
			if(onHandleObjct){
				// Exit passes the Touch itself, while click passes this component.
				onHandleObjct.SendMessage(onExitFunction,touch);
			}else{
				SendMessageUpwards(onExitFunction,touch);
			}
		}
	}
}
