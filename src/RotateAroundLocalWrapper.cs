/*
 * Exposes a local-axis rotation as an angle property for tweening; each set rotates by the whole
 * new value, so setting 10 then 20 turns 30 degrees in total.
 */
using UnityEngine;

public class RotateAroundLocalWrapper {
	Transform _transform;
	Vector3  _axis;
	float _angle;
	
	public RotateAroundLocalWrapper(Transform transform, Vector3 axis, float angle)
	{
		_transform = transform;
		_axis = axis;
		_angle = angle;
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
			_transform.RotateAroundLocal(_axis, _angle);
		}
	}
}
