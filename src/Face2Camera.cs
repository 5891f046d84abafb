using UnityEngine;

public class Face2Camera : MonoBehaviour
{
	// Update is called once per frame
	void Update () 
	{
		// Copies the camera's direction rather than aiming at its position.
		transform.forward=Camera.main.transform.forward;
	}
}
