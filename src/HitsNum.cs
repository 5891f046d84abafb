/*
 * Counts a combo of hits. hitOnes increments the count, restarts the hitTime countdown and, once
 * the count reaches hitNumF, shows "N Hits " with a pop-in scale tween. While playing, Update runs
 * the countdown; when it expires after a qualifying combo, it shrinks the text away, computes a
 * score, spawns floating score text and sends the score to a handler. The count resets to zero
 * whenever the countdown expires.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationText3d))]
public class HitsNum : MonoBehaviour {
	public AnimationText3d animText;
	public AnimationText3d hitScoreTextPrefab;
	public float hitTime = 0.5f;
	public int hitScore = 100;
	public int hitNumF = 2;
	public float pow = 1.25f;
	public MonoBehaviour onHandleObjct;
	public string onHandleFunction = "addScore";
	
	private int _hitNum;
	private float curHitTime = 0;
	
	void Awake() {
		if (animText == null)
			animText = GetComponent<AnimationText3d>();
		
		if (animText == null)
			throw new System.Exception();
		
		if (hitScoreTextPrefab != null) {
			// Spawned score text is parented under this object's parent.
			hitScoreTextPrefab.rootByNewText = transform.parent;
		}
		
		visible = false;
	}
	
	public TextMesh textMesh {
		get {
			return animText.textMesh;
		}
	}
	
	public string text {
		set {
			animText.text = value;
		}
		get {
			return animText.text;
		}
	}
	
	public bool visible {
		set {
			animText.visible = value;
		}
	}
	
	public void hitOnes() {
		_hitNum ++;
		curHitTime = hitTime;
		
		if ( _hitNum >= hitNumF) {
			visible = true;
			text = _hitNum + " Hits ";
			
			var tween = new Tween(animText.transform, 0.25f, 0, Equations.outBack);
			tween.fromTo("localScale", new Vector3(1, 0, 1), Vector3.one);
			App.tweener.addTweenRemoveLast(tween);
		}
	}
	
	void Update() {
		// While not playing the countdown is frozen, so a combo survives a pause.
		if (App.singleton.isPlaying == false) return;
		
		if (curHitTime > 0 ) {
			curHitTime -= Time.deltaTime;
			if (curHitTime <= 0) {
				if ( _hitNum >= hitNumF) {
					var tween = new Tween(animText.transform, 0.5f, 0, Equations.inCubic);
					tween.to("localScale", new Vector3(1, 0, 1));
					tween.onComplete = delegate() {
						animText.transform.localScale = Vector3.one;	
						visible = false;
					};
					App.tweener.addTweenRemoveLast(tween);
					
					
					// Score is hitScore times (hits / hitNumF) to the power pow; with defaults, 4
					// hits gives 100 × 2^1.25 ≈ 237.8, shown as 237 and sent as the float.
					var score = hitScore*Mathf.Pow((float)_hitNum/(float)hitNumF, pow);
					if ( hitScoreTextPrefab != null) {
						hitScoreTextPrefab.newText((int)score, transform.position + Camera.main.transform.forward*5);
					}
					
					if (onHandleObjct) {
						// DontRequireReceiver lets the message go out without error when nothing
						// handles it.
						onHandleObjct.SendMessage(onHandleFunction, score, SendMessageOptions.DontRequireReceiver);
					} else {
						SendMessageUpwards(onHandleFunction, score, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				_hitNum = 0;
			}
		}
		
	}
		
	
}
