/*
 * Works as a confirm dialog. showMsgBox fills the text and the YES/NO labels, then slides the box
 * down to a point 10 units in front of the UI camera. A click on either label sends that label's
 * text to the handler once, then slides the box back up before destroying it.
 */
using UnityEngine;

public class MsgBox : MonoBehaviour {
	public TextMesh msgTextMesh;
	public MonoBehaviour onHandleObjct;
	public string onMsgBoxClickFunction="onMsgBoxClickFunction";
	
	public MsgBox showMsgBox(string msg){
		return showMsgBox(msg,"确定","取消");
	}
	
	public MsgBox showMsgBox(string msg, string yes , string no){
		print ("ShowMsgBox:" + msg + Time.time);
		msgTextMesh.text = msg;
		transform.Find("YES").GetComponent<TextMesh>().text = yes;
		transform.Find("NO").GetComponent<TextMesh>().text = no;

		Tween tween = new Tween(transform,0.5f,0,Equations.outCubic);
		Vector3 v = UIManager.singleton.UICamera.transform.position;
		Vector3 forward = UIManager.singleton.UICamera.transform.forward;
		// forward is a unit vector, so the target lands 10 units ahead of the camera; the box
		// starts 50 units above that target.
		forward.Scale(new Vector3(10,10,10));
		v += forward;
		tween.fromTo("position",v + new Vector3(0,50,0),v);
		UIManager.tweener.addTweenRemoveLast(tween);
		return this;
	}

	private void onClickNO(){
		if(onMsgBoxClickFunction.Length == 0)return;
		string func = onMsgBoxClickFunction;
		// Clearing the function name makes the callback one-shot, so a second click returns at the
		// check above.
		onMsgBoxClickFunction = string.Empty;

		string result = transform.Find("NO").GetComponent<TextMesh>().text;
		if(onHandleObjct){
			onHandleObjct.SendMessage(func,result);
		}else{
			SendMessageUpwards(func,result,SendMessageOptions.DontRequireReceiver);	
		}
		hide();
	}

	private void onClickYes(){
		if(onMsgBoxClickFunction.Length == 0)return;
		string func = onMsgBoxClickFunction;
		onMsgBoxClickFunction = string.Empty;
		string result = transform.Find("YES").GetComponent<TextMesh>().text;
		if(onHandleObjct){
			onHandleObjct.SendMessage(func,result);
		}else{
			SendMessageUpwards(func,result,SendMessageOptions.DontRequireReceiver);	
		}
		hide();
	}
	
	private void hide(){
		Tween tween = new Tween(transform,0.5f,0,Equations.outCubic);
		Vector3 v = UIManager.singleton.UICamera.transform.position;
		Vector3 forward = UIManager.singleton.UICamera.transform.forward;
		forward.Scale(new Vector3(10,10,10));
		v += forward;
		tween.fromTo("position",v ,v + new Vector3(0,50,0));
		// The object is destroyed only when the slide-out tween completes.
		tween.onComplete = delegate() {
			Destroy(gameObject);
		};
		
		UIManager.tweener.addTweenRemoveLast(tween);
	}
}
