/*
 * Scales a bar's x axis relative to its scale at Awake, to show value out of maxValue.
 */
using System;
using UnityEngine;

public class ValueBar3d : MonoBehaviour 
{
	public Vector3 originalScale;

	public float _value=0;
	public float maxValue=100;
    
    void Awake()
    {
        originalScale=transform.localScale;
    }

	public float value
	{
		get 
		{
			return _value;
		}
		set
		{
			_value=value;
			// Example: with maxValue 100, value 25 gives p 0.25, so x becomes a quarter of
			// originalScale.x.
			float p=_value/maxValue;
			Vector3 s=originalScale;
			s.x=originalScale.x*p;
			transform.localScale=s;
		}
	}

	public float percent
	{
		get
		{
			return _value/maxValue;
		}
		set
		{
			if(value>1)
			{
				throw new System.Exception();
			}
			_value=value*maxValue;
			Vector3 s=originalScale;
			s.x=originalScale.x*value;
			transform.localScale=s;
		}
	}
}
