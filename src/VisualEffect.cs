/*
 * A single scene instance, registered in Awake, for short effects. slowMotion sets Time.timeScale
 * and schedules its reset, while cameraZoom and cameraShock tween Camera.main through App.tweener.
 * The two camera effects exclude each other: either call does nothing while _zoomTween or
 * _shockTween is set, and each tween's onComplete clears its own field.
 */
using System;
using UnityEngine;

public class VisualEffect : MonoBehaviour
{
    //singleton
	protected static VisualEffect _singleton = null;
	public static VisualEffect singleton{ get { return _singleton; } }
	// Monobehaviour
	protected void Awake()
	{
		if(VisualEffect._singleton != null)
		{
			throw new Exception();
		}
		VisualEffect._singleton = this;
	}
    //time
    public float originalTimeScale = 1f;
    public float  slowTimeScale = 0.4f;
	public float slowTime = 1f;

    private void resumeOriginalTimeScale()
    {
        Time.timeScale = originalTimeScale;
    }

    public void setTimeSpeed(float timeScale, float time, float originalTimeScale__)
    {
        originalTimeScale = originalTimeScale__;
        Time.timeScale = timeScale;
        // Invoke waits in scaled time, so the delay is multiplied by the new scale: scale 0.4 for
        // 1 second schedules 0.4 scaled seconds, which last 1 real second.
        this.Invoke("resumeOriginalTimeScale", time*timeScale);
    }

    public void slowMotion()
    {
        setTimeSpeed(slowTimeScale, slowTime,1f);
    }

    //camera    
    public float zoom = 0.2f;
	public void cameraZoom(Vector3 pos)
	{
		cameraZoom(pos, slowTime, zoom);
	}

	public void cameraZoom(Vector3 pos, float zoomTime__, float zoom__)
	{
		if (_shockTween == null && _zoomTween == null)
		{
			_zoomTween = new TweenReversion(Camera.main.transform, zoomTime__, 0f, Equations.outQuint);
			_zoomTween.to("position", Vector3.Lerp(Camera.main.transform.position, pos, zoom__));
			_zoomTween.to("forward", (pos - Camera.main.transform.position).normalized);
			_zoomTween.onComplete = delegate ()
			{
				_zoomTween = null;
			};
			App.tweener.addTween(_zoomTween);
		}
	}

	private TweenReversion _zoomTween;
	public void cameraShock(float time, float shockRange)
	{
		if (_shockTween == null && _zoomTween == null)
		{
			_shockTween = new Tween(Camera.main.transform, time, 0f, Equations.outElastic);
			Vector3 shockDir = UnityEngine.Random.onUnitSphere;
			// Shrinking z to a tenth before normalizing keeps the shake offset mostly along world
			// x and y.
			shockDir.z *= 0.1f;
			shockDir.Normalize();
			_shockTween.from("position", Camera.main.transform.position + shockDir * shockRange);
			_shockTween.onComplete = delegate ()
			{
				_shockTween = null;
			};
			App.tweener.addTween(Camera.main, _shockTween);
		}
	}

	Tween _shockTween;
}
