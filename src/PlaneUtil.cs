/*
 * Intersects rays with a Plane, either given directly or built from the mouse or a touch screen
 * position through Camera.main or a supplied camera.
 */
using UnityEngine;

public class PlaneUtil {
	public static bool planeRaycast(Plane p, Ray r, out Vector3 point) {
		float enter;
		if(p.Raycast (r, out enter)) {
			point = r.GetPoint (enter);
			return true;
		}
		// Plane.Raycast fails for parallel rays or planes behind the origin; point is then zero,
		// so callers must check the return value.
		point = Vector3.zero;
		return false;
	}
	
	public static bool planeRaycastByMouse(Plane p, out Vector3 point) {
		return planeRaycast(p, Camera.main.ScreenPointToRay (Input.mousePosition), out point);
	}
	
	public static bool planeRaycastByMouse(Plane p, Camera c, out Vector3 point) {
		return planeRaycast(p, c.ScreenPointToRay (Input.mousePosition), out point);
	}
	
	public static bool planeRaycastByTouch(Plane p, Vector3 touchPos, out Vector3 point) {
		return planeRaycast(p, Camera.main.ScreenPointToRay (touchPos), out point);
	}
	
	public static bool planeRaycastByTouch(Plane p, Camera c, Vector3 touchPos, out Vector3 point) {
		return planeRaycast(p, c.ScreenPointToRay (touchPos), out point);
	}
}
