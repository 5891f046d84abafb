/*
 * Tweens this object's localPosition between entries of posList, registering each tween with
 * UIManager's shared tweener under the GameObject's name; set jumps there without animating.
 */
using UnityEngine;

using System.Collections.Generic;


public class UIMove : MonoBehaviour
{
	public List<Vector3> posList=new List<Vector3>();

	public Tween move(bool back)
	{
		Tween tween=new Tween(transform);
		// back picks entry 0 and forward picks entry 1, so posList needs at least two entries.
		if (back)
		{
			tween.to("localPosition",posList[0]);
		}
		else
		{
			tween.to("localPosition",posList[1]);
		}
		UIManager.tweener.addTweenRemoveLast(name,tween);
		return tween;
	}

	public Tween move(int toPosIndex)
	{
		Tween tween=new Tween(transform);
		tween.to("localPosition",posList[toPosIndex]);
		UIManager.tweener.addTweenRemoveLast(name,tween);
		return tween;
	}

	public Tween move(int fromPosIndex,int toPosIndex)
	{
		Tween tween=new Tween(transform);
		tween.fromTo("localPosition",posList[fromPosIndex],posList[toPosIndex]);
		UIManager.tweener.addTweenRemoveLast(name,tween);
		return tween;
	}


	public UIMove set(int index)
	{
		transform.localPosition=posList[index];
		return this;
	}
}
