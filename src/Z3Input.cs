/*
 * Turns touch drags into aiming: a touch down starts firing and records its start point and
 * finger, moves of that finger send the scaled offset from the start as the fire direction, and
 * lifting that finger ends firing.
 */
using UnityEngine;

public class Z3Input : MonoBehaviour {

    private Vector3 _touchBeginPos;
    int fingerId;
    public float dirScaleX = 0.005f;
	public float dirScaleY = 0.005f;        
	public float pow = 0.75f;

    private void onTouchDown(Touch touch) {
        _touchBeginPos = touch.position;
        // Each new touch takes over tracking, even while another finger is down.
        fingerId = touch.fingerId;
        MyActor.singleton.fireBegin();
        // The renderer is hidden while a finger is down and shown again when the aiming finger is lifted.
        this.GetComponent<Renderer>().enabled = false;
    }

    private void onTouchUp(Touch touch) {
        if (fingerId != touch.fingerId) {
            return;
        }
        this.GetComponent<Renderer>().enabled = true;
        MyActor.singleton.fireEnd();
    }

    private void onTouchMove(Touch touch) {
        if (fingerId != touch.fingerId) {
            return;
        }
		// Pixel offset from the touch-down point, scaled per axis; a 200-pixel drag right gives x
		// = 200 × 0.005 = 1 with the defaults.
		Vector3 dir = new Vector3 (touch.position.x,touch.position.y);
		dir = dir - _touchBeginPos;
		dir.x *= dirScaleX;
		dir.y *= dirScaleY;
        MyActor.singleton.setFireDir(dir);
    }
}
