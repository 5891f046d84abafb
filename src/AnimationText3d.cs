/*
 * Wraps a TextMesh and an optional child TextMesh named "shadow", keeping both showing the same
 * text and visibility. numberAnim counts between integers with a one-second tween on the shared UI
 * tweener, keyed by this component so clearNumberAnim can remove it. newText clones this object as
 * floating text: it pops the clone's scale in from zero, moves it, fades its "_Color" alpha to
 * zero on text and shadow, and destroys the clone when the movement tween completes.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class AnimationText3d : MonoBehaviour {
	public TextMesh textMesh;
	public TextMesh shadow;
	
	public Transform rootByNewText;

	public float time = 0.75f;
	public float delay = 0;
	public Vector3 scale = Vector3.one;
	public Vector3 forwardOffset = Vector3.up * 0.75f;
	public Vector3 moveDis = Vector3.up*2;
	public bool   randomMove;
	public float randomMoveDis = 2.0f;

	void Awake() {
		textMesh = GetComponent<TextMesh>();
		
		// A shadow assigned in the inspector is kept; otherwise it is looked up by child name, and
		// its absence is allowed here.
		if (shadow == null) {
			Transform shadowTrans = transform.Find("shadow");
			if (shadowTrans != null)
				shadow = transform.Find("shadow").GetComponent<TextMesh>();
		} 
		
		if (shadow != null)
			shadow.text = textMesh.text;
	}
	
	public void addShadow() {
		Transform shadowTrans = transform.Find("shadow");
		if (shadowTrans != null)
			shadow = transform.Find("shadow").GetComponent<TextMesh>();

		// Unlike Awake, addShadow requires the child to exist and throws when no shadow TextMesh
		// is found.
		if (shadow == null)
			throw new System.Exception();
		
		shadow.text = textMesh.text;
	}
	
	public bool visible {
		set {
			textMesh.GetComponent<Renderer>().enabled = value;
			if (shadow != null)
				shadow.GetComponent<Renderer>().enabled = value;
		}
	}
	
	public string text {
		set {
			textMesh.text = value.ToString();
			if (shadow != null)
				shadow.text = textMesh.text;
		}
		get {
			return textMesh.text;
		}
	}
	
	public int number {
		set {
			textMesh.text = value.ToString();
			if (shadow != null)
				shadow.text = textMesh.text;
		}
	}
	
	public void numberAnim(int from, int to) {
		// Steps of one or zero are written at once, for example 5 to 6; a jump such as 5 to 20 is
		// animated through the text wrapper.
		if ( Mathf.Abs(to - from) > 1) {
			var t = new Tween(new TextWrapper(textMesh, shadow, from), 1.0f, 0,	Equations.linear);
			t.to("int2Text", to);
			UIManager.tweener.addTweenRemoveLast(this, t);
		} else {
			textMesh.text = to.ToString();
			if (shadow != null)
				shadow.text = textMesh.text;
		}
	}
	
	public void clearNumberAnim() {
		UIManager.tweener.removeByKey(this);
	}

	public Transform newText(int value, Vector3 pos) {
		// Positive values get a "+" prefix; zero and negatives print as they are, so 3 gives "+3",
		// 0 gives "0" and -3 gives "-3".
		if ( value > 0)
			return newText("+" + value.ToString(), pos, time, delay, scale, rootByNewText);
		else
			return newText(value.ToString(), pos, time, delay, scale, rootByNewText);

	}

	public Transform newText(string str, Vector3 pos) {
		return newText(str, pos, time, delay, scale, rootByNewText);
	}

	public Transform newText(string str, Vector3 pos, float time_, float delay_, Vector3 scale_, Transform root_) {
		var newGO = GameObject.Instantiate(gameObject);
		// Without a root the clone goes under App.singleton.temp.
		if ( root_ == null) {
			newGO.transform.parent = App.singleton.temp;
		} else {
			newGO.transform.parent = root_;
		}
		newGO.transform.position = pos;
		newGO.transform.localScale = scale_;
		newGO.transform.forward = Camera.main.transform.forward + forwardOffset;
		
		var tm = newGO.GetComponent<TextMesh>();

		tm.text = str;
		
		var tshadow = newGO.transform.Find("shadow");
		if (tshadow != null) {
			var tmshadow = tshadow.GetComponent<TextMesh>();	
			if (tmshadow != null)
				tmshadow.text = str;
		}
		
		// Both tweens use the same time and delay, so the fade ends as the movement does, when the
		// clone is destroyed.
		var tweenT = new Tween(newGO.transform, time_, delay_, Equations.outBack);
		tweenT.from("localScale", Vector3.zero);
		if ( randomMove) {
			tweenT.by("localPosition", Random.insideUnitSphere*randomMoveDis);
		} else {
			tweenT.by("localPosition", moveDis);
		}
		tweenT.onComplete = delegate() {
			GameObject.Destroy(newGO);
		};
		App.tweener.addTween(newGO.transform, tweenT);
		
		// With a shadow, one wrapper fades the alpha of both clone materials together.
		if (tshadow != null) {
			var doubleMatWrapper = new DoubleMatWrapper(newGO, tshadow.gameObject, "_Color");
			var tweenA = new Tween(doubleMatWrapper, time_, delay_, Equations.inCubic);
			tweenA.to("a", 0);
			App.tweener.addTween(newGO, tweenA);
		} else {		
			var matWrapper = new MatWrapper(newGO, "_Color");
			var tweenA = new Tween(matWrapper, time_, delay_, Equations.inCubic);
			tweenA.to("a", 0);
			App.tweener.addTween(newGO, tweenA);
		}
		
		return newGO.transform;
	}
}
