/*
 * Forwards physics and touch callbacks from this object to the assigned target's GameObject, where
 * Component.SendMessage calls the method on every MonoBehaviour that has it. DontRequireReceiver
 * makes each handler optional, so the target needs to implement only the events it cares about.
 */
using UnityEngine;

public class Message2Target : MonoBehaviour {
	/// <summary>
	/// Must be set before any callback arrives, since every relay uses it without a null check.
	/// </summary>
	public MonoBehaviour target;
	
	public void OnTriggerEnter(Collider other) {
		target.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnTriggerExit(Collider other) {
		target.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnTriggerStay(Collider other) {
		target.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnCollisionEnter(Collision collision) {
		target.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnCollisionExit(Collision collision) {
		target.SendMessage("OnCollisionExit", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnCollisionStay(Collision collision) {
		target.SendMessage("OnCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// No engine argument is received here, so this component is passed as the message parameter
	/// instead.
	/// </summary>
	public void OnControllerColliderHit() {
		target.SendMessage("OnControllerColliderHit", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnJointBreak() {
		target.SendMessage("OnJointBreak", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnParticleCollision() {
		target.SendMessage("OnParticleCollision", this, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Touch messages go through GOUtil.sendMessage with the Touch boxed in an object array.
	/// </summary>
	void onTouchDown(Touch touch) {
		GOUtil.sendMessage(target, "onTouchDown", new object[]{touch});
	}
	
	void onTouchMove(Touch touch) {
		GOUtil.sendMessage(target, "onTouchMove", new object[]{touch});
	}
	
	void onTouchUpAsButton(Touch touch) {
		GOUtil.sendMessage(target, "onTouchUpAsButton", new object[]{touch});
	}
	
	void onTouchUp(Touch touch) {
		GOUtil.sendMessage(target, "onTouchUp", new object[]{touch});
	}
	
	void onTouchEnter(Touch touch) {
		GOUtil.sendMessage(target, "onTouchEnter", new object[]{touch});
	}
	
	void onTouchExit(Touch touch) {
		GOUtil.sendMessage(target, "onTouchExit", new object[]{touch});
	}
}
