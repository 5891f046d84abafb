/*
 * Reacts to the onWinWHChange message by choosing the position and scale preset whose aspect ratio
 * lies within 10% of width divided by height, then tweening to it through UIManager's shared
 * tweener.
 */
using UnityEngine;

public class WinWHChange : MonoBehaviour
{
	public Vector3 pos32=Vector3.zero;
	public Vector3 scale32=Vector3.zero;

	public Vector3 pos23=Vector3.zero;
	public Vector3 scale23=Vector3.zero;

	public Vector3 pos43=Vector3.zero;
	public Vector3 scale43=Vector3.zero;

	public Vector3 pos34=Vector3.zero;
	public Vector3 scale34=Vector3.zero;


	public Vector3 pos47=Vector3.zero;
	public Vector3 scale47=Vector3.zero;

	void onWinWHChange(float pixelWidth,float pixelHeight)
	{
		float rate=pixelWidth/pixelHeight;
		// The bands overlap, so order decides: 1.4 lies in both the 1.5 and the 1.333 bands, and
		// it picks the 1.5 preset.
		if(isNear(rate,1.5f))
		{
			tween(pos32,scale32);
		}
		else if(isNear(rate,0.666666667f))
		{
			tween(pos23,scale23);
		}

		else if(isNear(rate,1.33333334f))
		{
			tween(pos43,scale43);
		}
		else if(isNear(rate,0.75f))
		{
			tween(pos34,scale34);
		}

		else if(isNear(rate,0.56338028169014083016516488455342f))
		{
			tween(pos47,scale47);
		}
	}

	void onWinWHChange1(object[] vs)
	{
		float pixelWidth=(float)vs[0];
		float pixelHeight=(float)vs[1];
		onWinWHChange(pixelWidth,pixelHeight);
	}

	bool isNear(float l,float r)
	{
		return l>r*0.9f && l<r*1.1f;
	}

	void tween(Vector3 pos,Vector3 scale)
	{
		// A zero vector means unset, so that property is not tweened; when both are zero, no tween
		// is made.
		if(pos==Vector3.zero && scale==Vector3.zero)
		{
			return;
		}
		Tween tween=new Tween(transform,0.5f,0,Equations.inOutCubic);
		
		if(pos!=Vector3.zero)
		{
			tween.to("localPosition",pos);
		}
		if(scale!=Vector3.zero)
		{
			tween.to("localScale",scale);
		}
		UIManager.tweener.addTweenRemoveLast(tween);
	}
}
