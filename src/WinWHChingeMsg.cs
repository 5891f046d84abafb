/*
 * Each frame, compares Camera.main's pixel size with the last size seen and, when it changes,
 * dispatches onWinWHChange with width and height to every descendant.
 */
using UnityEngine;

public class WinWHChingeMsg : MonoBehaviour 
{
	float originalPixelWidth;
	float originalPixelHeight;

	// Use this for initialization
	void Start () 
	{
		Update();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (originalPixelWidth!=Camera.main.pixelWidth 
		    || originalPixelHeight!=Camera.main.pixelHeight)
		{
			originalPixelWidth=Camera.main.pixelWidth;
			originalPixelHeight=Camera.main.pixelHeight;

			GOUtil.dispatchMessageToChildren(transform,"onWinWHChange",originalPixelWidth,originalPixelHeight);
		}
	}
}
