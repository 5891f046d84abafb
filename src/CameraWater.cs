/*
 * Spawns droplets from waterPrefab at random intervals inside the box spanned by the leftBottom
 * and rightTop markers, parenting them under root. Each droplet fades its tint alpha and sinks
 * through tweens, then destroys itself. The single instance starts disabled and is driven by
 * begin, pause, onResume and clear, while setIncremental shortens the spawn interval relative to
 * the bounds captured in Awake.
 */
using UnityEngine;
using System;

public class CameraWater : MonoBehaviour {
	public GameObject waterPrefab;
	public Transform leftBottom;
	public Transform rightTop;
	public Transform root;
	
	public float[] createTimeRange = new float[]{5,10};
	public float[] liveTimeRange = new float[]{1,3};
	public float[] sizeRange = new float[]{.5f, 1.5f};
	public float cameraWaterIncremental = 3f;
	
	#region private
	private float _curTime;
	
	#endregion
	
	private static CameraWater _singleton = null;
	public static CameraWater singleton {
		get {
			return _singleton;
		}
	}
	
	private float originalCreateTime0;
	private float originalCreateTime1;
	private void Awake() {
		// A second instance throws here.
		if(_singleton != null)
			throw new Exception();
		_singleton = this;
		
		if(leftBottom==null) {
			leftBottom = transform.Find("leftBottom");
		}
		if(leftBottom==null) {
			throw new Exception();
		}
		
		// Unlike leftBottom, rightTop and root are always looked up by child name, replacing any
		// inspector value.
		rightTop = transform.Find("rightTop");
		if(rightTop==null) {
			throw new Exception();
		}
		
		root = transform.Find("root");
		if(root==null) {
			throw new Exception();
		}
		
		
		// The first droplet appears only after the full upper bound, 10 seconds by default.
		_curTime = createTimeRange[1];
		
		enabled = false;
		originalCreateTime0 = createTimeRange[0];
		originalCreateTime1 = createTimeRange[1];
	}
	
	private void Update() {
		_curTime -= App.deltaTime;
		if(_curTime <= 0) {
			_curTime = UnityEngine.Random.Range(createTimeRange[0], createTimeRange[1]);
			create();
		}
	}
	
	private void create() {
		Vector3 pos = new Vector3(UnityEngine.Random.Range(leftBottom.localPosition.x, rightTop.localPosition.x)
			, UnityEngine.Random.Range(leftBottom.localPosition.y, rightTop.localPosition.y)
			, UnityEngine.Random.Range(leftBottom.localPosition.z, rightTop.localPosition.z)
				);
		GameObject go = Instantiate (waterPrefab);
		go.transform.parent = root;
		go.transform.localPosition = pos;
		go.transform.localEulerAngles = Vector3.zero;
		// Multiplies the prefab's own scale, so the default range gives half to one and a half
		// times its size.
		go.transform.localScale *= UnityEngine.Random.Range(sizeRange[0], sizeRange[1]);
		float time = UnityEngine.Random.Range(liveTimeRange[0], liveTimeRange[1]);
		DoubleTweens tween = new DoubleTweens(new MatWrapper(go, "_TintColor"), time, 0f, Equations.inCubic);
		Color c = go.GetComponent<Renderer>().material.GetColor("_TintColor");
		c.a = 0;
		tween.to("color", c);
		tween.tween2 = new Tween(go.transform, Equations.inCubic);
		tween.tween2.move("localPosition", 1f, time, Vector3.down);
		tween.onComplete = ()=>{
			Destroy (go);
		};
		App.tweener.addTween(go.transform, tween);
	}
	
	public void revert() {
		
	}
	
	public void begin() {
		enabled = true;
	}
	
	public void pause() {
		enabled = false;
	}
	
	public void onResume() {
		enabled = true;
	}
	
	public void clear() {
		enabled = false;
		// Tweens were keyed by each droplet's transform, so they are removed before the objects
		// are destroyed.
		foreach(object o in root) {
			App.tweener.removeByKey(o);
		}
		GOUtil.destroyChildren(root);
	}
	
	public void setIncremental(float v) {
		// Both bounds drop by v times cameraWaterIncremental from the Awake values, so v=1 with
		// the defaults turns {5,10} into {2,7}.
		createTimeRange[0] = originalCreateTime0 - v * cameraWaterIncremental;
		createTimeRange[1] = originalCreateTime1 - v * cameraWaterIncremental;
	}
	public void setOriginalIncremental() {
		createTimeRange[0] = originalCreateTime0;
		createTimeRange[1] = originalCreateTime1;
	}
}
