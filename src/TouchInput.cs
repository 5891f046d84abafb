using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns touches into onTouchDown, onTouchMove, onTouchUp, onTouchUpAsButton, onTouchEnter and
/// onTouchExit messages, sent to every component of the object under the finger. The object hit
/// on touch-down is the finger's target: it gets the moves and the lift even off its collider.
/// </summary>
public class TouchInput : MonoBehaviour {
	
	static Ray _ray;
	/// <summary>
	/// The ray of the touch being dispatched, set before each message goes out.
	/// </summary>
	public static Ray ray {
		get { return _ray; }
	}
	
	Dictionary<int, GameObject> targets = new Dictionary<int, GameObject>();
	Dictionary<int, GameObject> overs = new Dictionary<int, GameObject>();
	
	void Update() {
		Camera cam = Camera.main;
		if (cam == null)
			return;
		foreach (Touch touch in Input.touches) {
			Ray r = cam.ScreenPointToRay(touch.position);
			RaycastHit hit;
			GameObject over = Physics.Raycast(r, out hit, Mathf.Infinity, -1) ? hit.collider.gameObject : null;
			int id = touch.fingerId;
			GameObject target;
			targets.TryGetValue(id, out target);
			
			switch (touch.phase) {
			case TouchPhase.Began:
				targets[id] = over;
				overs[id] = over;
				send(over, "onTouchDown", r, touch);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				GameObject last;
				overs.TryGetValue(id, out last);
				if (last != over) {
					send(last, "onTouchExit", r, touch);
					send(over, "onTouchEnter", r, touch);
					overs[id] = over;
				}
				send(target, "onTouchMove", r, touch);
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (touch.phase == TouchPhase.Ended && over == target)
					send(target, "onTouchUpAsButton", r, touch);
				send(target, "onTouchUp", r, touch);
				targets.Remove(id);
				overs.Remove(id);
				break;
			}
		}
	}
	
	static void send(GameObject go, string message, Ray r, Touch touch) {
		if (go == null)
			return;
		_ray = r;
		go.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
	}
}
