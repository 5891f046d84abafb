/*
 * Relays physics and touch callbacks received on a child collider to its parent transform, so the
 * parent's scripts can handle events for colliders on child objects. SendMessage with
 * DontRequireReceiver ignores a parent that lacks a handler. The object must have a parent,
 * because transform.parent is used without a check.
 */
using UnityEngine;

public class Message2Parent : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		transform.parent.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other) {
		transform.parent.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerStay(Collider other) {
		transform.parent.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionEnter(Collision collision) {
		transform.parent.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionExit(Collision collision) {
		transform.parent.SendMessage("OnCollisionExit", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionStay(Collision collision) {
		transform.parent.SendMessage("OnCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// These three callbacks take no engine argument here, so the relay component itself is sent as
	/// the parameter.
	/// </summary>
	void OnControllerColliderHit() {
		transform.parent.SendMessage("OnControllerColliderHit", this, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnJointBreak() {
		transform.parent.SendMessage("OnJointBreak", this, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnParticleCollision() {
		transform.parent.SendMessage("OnParticleCollision", this, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Touch events go through GOUtil.sendMessage with the touch wrapped in an object array, unlike
	/// the physics relays above.
	/// </summary>
	void onTouchDown(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchDown", new object[]{touch});
	}
	
	void onTouchMove(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchMove", new object[]{touch});
	}
	
	void onTouchUpAsButton(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchUpAsButton", new object[]{touch});
	}
	
	void onTouchUp(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchUp", new object[]{touch});
	}
	
	void onTouchEnter(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchEnter", new object[]{touch});
	}
	
	void onTouchExit(Touch touch) {
		GOUtil.sendMessage(transform.parent, "onTouchExit", new object[]{touch});
	}
}
