/*
 * Plays a one-shot death animation on start: over time seconds the object rises by moveUp, grows
 * by scaleOffset, sways toward the camera's right axis and fades its _TintColor alpha to zero,
 * then destroys its own GameObject when the tween completes.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour {
	public Vector3 moveUp = Vector3.up;
	public Vector3 scaleOffset = Vector3.up;
	public float rightOffset = 2;
	public float time = 2;
	
	void Start()
	{
		Tween tween = new Tween(this.transform, time, 0f, new Equations.Function(Equations.inCubic));
		tween.by("position", moveUp);
		tween.by("localScale", scaleOffset);

		Vector3PropertyData swayData = new Vector3PropertyData(new AddPosWrap(this.transform, Vector3.zero), "addPosition", new Equations.Function(Equations.sin))
			.From()
			.To(Camera.main.transform.right * rightOffset);
		tween.add(swayData);
		
		FloatPropertyData fadeData = new FloatPropertyData(new MatWrapper(this, "_TintColor"), "a", new Equations.Function(Equations.inCubic)).From().To(0);
		tween.add(fadeData);
		
		App.tweener.addTween(tween);
		
		tween.onComplete = ()=>{
			Destroy(this.gameObject);
		};
	}	
}
