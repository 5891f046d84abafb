/*
 * Adapters that let a tween drive values through named properties: TextWrapper shows a number in a
 * TextMesh and its optional shadow, AddPosWrap adds each value it receives to a Transform's
 * position, and MatWrapper reads and writes a material color whole or one channel at a time.
 */
using UnityEngine;


public class TextWrapper
{
    TextMesh _textMesh;
    TextMesh _textShadow;
    private float _value;


    public TextWrapper(TextMesh m, float v)
    {
        _textMesh = m; _value = v;
    }

    /// <summary>
    /// The int is stored as a float, so both text properties work from either constructor.
    /// </summary>
    public TextWrapper(TextMesh m, int v)
    {
        _textMesh = m; _value = v;
    }

    public TextWrapper(TextMesh m, TextMesh s, float v)
    {
        _textMesh = m; _textShadow = s; _value = v;
    }

    public TextWrapper(TextMesh m, TextMesh s, int v)
    {
        _textMesh = m; _textShadow = s; _value = v;
    }

    public float float2Text
    {
        get { return _value; }
        // Uses float.ToString as is; the shadow copies the main text so both always match.
        set
        {
            _value = value;
            _textMesh.text = _value.ToString();
            
            if (_textShadow != null)
            {
                 _textShadow.text = _textMesh.text;
            }
        }
    }

    public float int2Text
    {
        get { return _value; }
        set
        {
            _value = value;
            // The cast truncates toward zero: 2.9 shows "2" and -1.5 shows "-1".
            _textMesh.text = ((int)_value).ToString();
            
            if (_textShadow != null)
            {
                 _textShadow.text = _textMesh.text;
            }
        }
    }
}

/// <summary>
/// Each set adds to the position instead of replacing it: setting (1,0,0) twice moves the Transform
/// 2 units, and the getter returns the last value set, not the position.
/// </summary>
public class AddPosWrap
{
    Transform elem;
    public Vector3 _value;

    public AddPosWrap(Transform e)
    {
        elem = e;
    }

    public AddPosWrap(Transform e, Vector3 v)
    {
        elem = e; _value = v;
    }

    public Vector3 addPosition
    {
        get { return _value; }
        set
        {
            _value = value;
            elem.position += value;
        }
    }

    public Vector3 addLocalPosition
    {
        get { return _value; }
        set
        {
            _value = value;
            elem.localPosition += value;
        }
    }
}

public class MatWrapper
{
    private Material _mat;
    /// <summary>
    /// Shader color property used by a, r, g, b and color.
    /// </summary>
    private string _propertyName;
    

    public MatWrapper(Material mat, string propertyName)
    {
        _mat = mat;
        _propertyName = propertyName;
    }

    public MatWrapper(Transform t, string propertyName)
    {
        // Uses the renderer's own material instance; an object without a Renderer fails here.
        _mat = t.GetComponent<Renderer>().material;
        _propertyName = propertyName;
    }

    public MatWrapper(GameObject go, string propertyName)
    {
        _mat = go.GetComponent<Renderer>().material;
        _propertyName = propertyName;
    }

    public MatWrapper(MonoBehaviour mono, string propertyName)
    {
        _mat = mono.GetComponent<Renderer>().material;
        _propertyName = propertyName;
    }

    public float a
    {
        get { return _mat.GetColor(_propertyName).a; }
        set { 
            // Color is a struct, so each channel setter reads the whole color, changes one channel
            // and writes it back: setting a to 0.5 keeps r, g and b.
            Color c = _mat.GetColor(_propertyName); 
            c.a = value; 
            _mat.SetColor(_propertyName, c);
        }
    }

    public float r
    {
        get { return _mat.GetColor(_propertyName).r; }
        set { 
            Color c = _mat.GetColor(_propertyName); 
            c.r = value; 
            _mat.SetColor(_propertyName, c);
        }
    }

    public float g
    {
        get { return _mat.GetColor(_propertyName).g; }
        set {
            Color c = _mat.GetColor(_propertyName); 
            c.g = value; 
            _mat.SetColor(_propertyName, c);
        }
    }

    public float b
    {
        get { return _mat.GetColor(_propertyName).b; }
        set { 
            Color c = _mat.GetColor(_propertyName); 
            c.b = value; 
            _mat.SetColor(_propertyName, c);
        }
    }

    public Color color
    {
        get { return _mat.GetColor(_propertyName); }
        set { _mat.SetColor(_propertyName, value); }
    }

    /// <summary>
    /// Works on Material.color, separate from _propertyName.
    /// </summary>
    public Color mainColor
    {
        get { return _mat.color; }
        set { _mat.color = value; }
    }

    public float mainColor_a
    {
        get { return _mat.color.a; }
        set { Color c = _mat.color; c.a = value; _mat.color = c; }
    }

    public float mainColor_r
    {
        get { return _mat.color.r; }
        set { Color c = _mat.color; c.r = value; _mat.color = c; }
    }

    public float mainColor_g
    {
        get { return _mat.color.g; }
        set { Color c = _mat.color; c.g = value; _mat.color = c; }
    }

    public float mainColor_b
    {
        get { return _mat.color.b; }
        set { Color c = _mat.color; c.b = value; _mat.color = c; }
    }
}
