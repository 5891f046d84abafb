/*
 * Animation for list items driving its own Tweener from Update. fadein turns renderers on, move
 * slides in 0.2 seconds, and fadeout slides 20 units left or right according to the state before
 * hiding.
 */
using UnityEngine;

public class ItemFadeAnimation1 : TouchAnimation {
    Tweener tweener = null;
    void Awake() {
        tweener = new Tweener();
    }
    
    void Update () {
        tweener.update(Time.deltaTime);
    }
    
    public override void fadein(FaceState state) {
		visible = true;
    }
    
    public override void fadeout(FaceState state) {

        var ptarget = transform.localPosition;

        var tween = new Tween(transform, 0.1f, 0.0f, Equations.linear);
        // For any other state no target is set on the tween.
        if (state==FaceState.FaceOut_Left_Top)
			tween.to("localPosition", ptarget + new Vector3(-20, 0, 0));
		else if (state==FaceState.FaceOut_Right_Botton)
			tween.to("localPosition", ptarget + new Vector3(20, 0, 0));

        tweener.addTweenRemoveLast(tween);
        tween.onComplete = delegate() {
			visible = false;
        };
    }
    
    public override void move(Vector3 pos) {
        var tween = new Tween(transform, 0.2f, 0.0f, Equations.linear);
        tween.to("localPosition", pos);
	    tweener.addTweenRemoveLast(tween);
    }
    
    public bool visible {
        get { return GetComponent<Renderer>().enabled; }
		set { 
			GetComponent<Renderer>().enabled = value;
			
            var renders = GetComponentsInChildren<Renderer>();
			foreach (var r in renders) {
				r.GetComponent<Renderer>().enabled = value;
			}
		}
    }
}
