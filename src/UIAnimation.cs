/*
 * Shows or hides renderers on this object and its direct children, not deeper ones, and sets
 * localPosition; each of these objects needs a Renderer.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour 
{
	public virtual void fadein(FaceState state)
	{
		GetComponent<Renderer>().enabled=true;
		foreach(Transform c in transform)
		{
			c.GetComponent<Renderer>().enabled=true;
		}
	}

	public virtual void fadeout(FaceState state)
	{
		GetComponent<Renderer>().enabled=false;
		foreach(Transform c in transform)
		{
			c.GetComponent<Renderer>().enabled=false;
		}
	}

	public virtual void move(Vector3 pos)
	{
		transform.localPosition=pos;
	}
}
