/*
 * Exposes rotation about a world point and axis as an angle property for tweening. Each set
 * rotates by the whole new value, so setting 10 then 20 turns 30 degrees; changing point or axis
 * alone does not rotate.
 */
using UnityEngine;

public class RotateAroundWrapper {
	Transform _transform;
	Vector3  _point;
	Vector3  _axis;
	float _angle;
	
	public RotateAroundWrapper(Transform transform, Vector3 point, Vector3 axis, float angle)
	{
		_transform = transform;
		_point = point;
		_axis = axis;
		_angle = angle;
	}
	
	public Vector3 point{
		get {
			return _point;
		}
		set {
			_point = value;
		}
	}
	public Vector3 axis{
		get {
			return _axis;
		}
		set {
			_axis = value;
		}
	}
	
	public float angle{
		get {
			return _angle;
		}
		set {
			_angle = value;
			_transform.RotateAround(_point, _axis, _angle);
		}
	}
}
