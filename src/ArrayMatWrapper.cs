/*
 * Exposes the color channels of a list of materials as float properties, so a tween can animate
 * them by name. Setters write the value into every material, while getters read only the first, so
 * getting from an empty list throws while setting does nothing. The component-based constructors
 * collect the material of every Renderer in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrayMatWrapper {
	private string _propertyName;
	List<Material> _mats = new List<Material>();
	
	public ArrayMatWrapper(Transform t, string propertyName)
	{
		var renders = t.GetComponentsInChildren<Renderer>();
		foreach(var r in renders) {
			// Renderer.material returns a per-renderer instance, so changes here do not reach the
			// shared material asset.
			_mats.Add(r.material);
		}
		_propertyName = propertyName;
	}
	
	public ArrayMatWrapper(GameObject go, string propertyName)
	{
		var renders = go.GetComponentsInChildren<Renderer>();
		foreach(var r in renders) {
			_mats.Add(r.material);
		}
		_propertyName = propertyName;
	}
	
	public ArrayMatWrapper(MonoBehaviour mono, string propertyName)
	{
		var renders = mono.GetComponentsInChildren<Renderer>();
		foreach(var r in renders) {
			_mats.Add(r.material);
		}
		_propertyName = propertyName;
	}

	/// <summary>
	/// Starts with no materials; add some with addMat before reading any property.
	/// </summary>
	public ArrayMatWrapper(string propertyName)
	{
		_propertyName = propertyName;
	}
	
	public void addMat(Material m)
	{
		_mats.Add(m);
	}
	
	public float a {
		get { 
			return _mats[0].GetColor(_propertyName).a;
		}
		set { 
			foreach(var mat in _mats) {
				// Each channel setter reads, changes and writes back the color per material, so
				// the other channels of each material keep their own values.
				var color = mat.GetColor(_propertyName);
				color.a = value;
				mat.SetColor(_propertyName, color);
			}
		}
	}
	
	public float r {
		get { 
			return _mats[0].GetColor(_propertyName).r;
		}
		set { 
			foreach(var mat in _mats) {
				var color = mat.GetColor(_propertyName);
				color.r = value;
				mat.SetColor(_propertyName, color);
			}
		}
	}
	
	public float g {
		get { 
			return _mats[0].GetColor(_propertyName).g;
		}
		set { 
			foreach(var mat in _mats) {
				var color = mat.GetColor(_propertyName);
				color.g = value;
				mat.SetColor(_propertyName, color);
			}
		}
	}
	
	public float b {
		get { 
			return _mats[0].GetColor(_propertyName).b;
		}
		set { 
			foreach(var mat in _mats) {
				var color = mat.GetColor(_propertyName);
				color.b = value;
				mat.SetColor(_propertyName, color);
			}
		}
	}
	
	/// <summary>
	/// The whole-color setter makes the property identical on every material.
	/// </summary>
	public Color color {
		get { 
			return _mats[0].GetColor(_propertyName);
		}
		set { 
			foreach(var mat in _mats) {
				mat.SetColor(_propertyName, value);
			}
		}
	}
	
	/// <summary>
	/// Uses Material.color, the shader's main color, rather than the property named at
	/// construction.
	/// </summary>
	public Color mainColor {
		get { 
			return _mats[0].color;
		}
		set { 
			foreach(var mat in _mats) {
				mat.color = value;
			}
		}
	}
		
}
