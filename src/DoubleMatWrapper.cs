/*
 * Exposes the color channels of exactly two materials as float properties so one tween changes
 * both, as AnimationText3d does to fade text and shadow together. Setters write both materials;
 * getters read only the first. The component-based constructors take each Renderer's material
 * instance.
 */
using UnityEngine;

public class DoubleMatWrapper {
	private Material _mat0;
	private Material _mat1;
	private string _propertyName;
	public DoubleMatWrapper( Material mat0, Material mat1, string propertyName)
	{
		this._mat0 = mat0;
		this._mat1 = mat1;
		_propertyName = propertyName;
	}
	
	public DoubleMatWrapper(Transform t0, Transform t1, string propertyName)
	{
		_mat0 = t0.GetComponent<Renderer>().material;
		_mat1 = t1.GetComponent<Renderer>().material;
		_propertyName = propertyName;
	}

	public DoubleMatWrapper(GameObject go0, GameObject go1, string propertyName)
	{
		_mat0 = go0.GetComponent<Renderer>().material;
		_mat1 = go1.GetComponent<Renderer>().material;
		_propertyName = propertyName;
	}
	
	public DoubleMatWrapper(MonoBehaviour mono0, MonoBehaviour mono1, string propertyName)
	{
		_mat0 = mono0.GetComponent<Renderer>().material;
		_mat1 = mono1.GetComponent<Renderer>().material;
		_propertyName = propertyName;
	}
	
	public float a {
		get { 
			return _mat0.GetColor(_propertyName).a;
		}
		set { 
			// Each material keeps its other channels: with white text and a black shadow, setting
			// a changes only the alpha of both.
			var c = _mat0.GetColor(_propertyName);
			c.a = value;
			_mat0.SetColor(_propertyName, c);
			c = _mat1.GetColor(_propertyName);
			c.a = value;
			_mat1.SetColor(_propertyName, c);
		}
	}
	
	public float r {
		get { 
			return _mat0.GetColor(_propertyName).r;
		}
		set { 
			var c = _mat0.GetColor(_propertyName);
			c.r = value;
			_mat0.SetColor(_propertyName, c);
			c = _mat1.GetColor(_propertyName);
			c.r = value;
			_mat1.SetColor(_propertyName, c);
		}
	}
	
	public float g {
		get { 
			return _mat0.GetColor(_propertyName).g;
		}
		set { 
			var c = _mat0.GetColor(_propertyName);
			c.g = value;
			_mat0.SetColor(_propertyName, c);
			c = _mat1.GetColor(_propertyName);
			c.g = value;
			_mat1.SetColor(_propertyName, c);
		}
	}
	
	public float b {
		get { 
			return _mat0.GetColor(_propertyName).b;
		}
		set { 
			var c = _mat0.GetColor(_propertyName);
			c.b = value;
			_mat0.SetColor(_propertyName, c);
			c = _mat1.GetColor(_propertyName);
			c.b = value;
			_mat1.SetColor(_propertyName, c);
		}
	}
	
	/// <summary>
	/// Unlike the channel setters, this replaces the whole color, making both materials identical.
	/// </summary>
	public Color color {
		get { 
			return _mat0.GetColor(_propertyName);
		}
		set { 
			_mat0.SetColor(_propertyName, value);
			_mat1.SetColor(_propertyName, value);
		}
	}
	
	/// <summary>
	/// Uses Material.color, the shader's main color, rather than the property named at
	/// construction.
	/// </summary>
	public Color mainColor {
		get { 
			return _mat0.color;
		}
		set { 
			_mat0.color = value;
			_mat1.color = value;
		}
	}
		
}
