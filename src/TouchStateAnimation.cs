/*
 * Swaps the renderers of a normal and a touchDown branch on touch down and up, leaving their
 * colliders enabled.
 */
using UnityEngine;

public class TouchStateAnimation : MonoBehaviour
{
	public Transform normal;
	public Transform touchDown;

	void Awake()
	{
		if (normal==null)
		{
			normal=transform.Find("normal");
		}
		if (normal==null)
		{
			normal=transform;
		}
		if (normal==null)
		{
			throw new System.Exception();
		}

		if (touchDown==null)
		{
			touchDown=transform.Find("touchDown");
		}
		if (touchDown==null)
		{
			throw new System.Exception();
		}
		GOUtil.visibleWithOutCollider(touchDown,false);
	}


	void onTouchDown(Touch touch)
	{
		// If normal fell back to this object, hiding it also hides touchDown, so touchDown must be
		// shown second.
		GOUtil.visibleWithOutCollider(normal,false);
		GOUtil.visibleWithOutCollider(touchDown,true);
	}

	void onTouchUp(Touch touch)
	{
		GOUtil.visibleWithOutCollider(normal,true);
		GOUtil.visibleWithOutCollider(touchDown,false);
	}
}
