/*
 * Drives one tween on a named property of any object through reflection. The base class keeps the
 * target object and the easing delegate, and converts absolute times plus start and end values
 * into the delegate's t, b, c, d form. TPropertyData looks the property up, holds start and dest,
 * and offers chaining setters that return the concrete subclass; several of them also write the
 * start value to the object at once. Each typed subclass overrides onTransition to ease every
 * component separately with the same curve and write the combined value back. A caller sets start
 * and dest, then calls onTransition with the current time on each step.
 */
using System.Reflection;
using UnityEngine;

public class IPropertyData{
 
    /// <summary>
    /// The object whose property is read and written; it is passed to every reflection call as the
    /// instance.
    /// </summary>
    public object _element;
    public Equations.Function _equations;

    public IPropertyData( object element, Equations.Function equation )
    {
        _element = element;
        _equations = equation;
    }

    /// <summary>
    /// No-op defaults that the typed subclasses override, so a caller can drive any IPropertyData
    /// without knowing its value type.
    /// </summary>
    public virtual void onTransition( float time, float timeStart, float timeEnd ){}
    public virtual void setStartValueToElement(){}
    public virtual void setDestValueToElement(){}

    public float onTransition( float time, float timeStart, float timeEnd, float valueStart, float valueEnd )
    {
        // Example: time 2, timeStart 1, timeEnd 5, valueStart 10 and valueEnd 30 with linear give
        // t = 1, b = 10, c = 20, d = 4 and a result of 15. time is not clamped, so values outside
        // the range follow the curve beyond its ends.
        float t = time - timeStart;
        float b = valueStart;
        float c = valueEnd - valueStart;
        float d = timeEnd - timeStart;
        return _equations( t,b,c,d );
    }
}        

/// <summary>
/// TDerive is the subclass itself, so the chaining methods return it typed. as TDerive yields null
/// if the runtime object is not a TDerive.
/// </summary>
public class TPropertyData<T,TDerive> : IPropertyData where TDerive : class {

    /// <summary>
    /// Stays null after the element-only constructor until Property is called, and every read or
    /// write of the element needs it set.
    /// </summary>
    public PropertyInfo _property;


    public TPropertyData( object element, string property, Equations.Function equation, T start_, T dest_ ) : base( element, equation )
    {
        Property( property );
        start = start_;
        dest = dest_;
        // Writes start to the element right away, so the element jumps to the start value at
        // construction.
        _property.SetValue( _element, start, null );
    }

    public TPropertyData( object element, string property, Equations.Function equation ) : base( element, equation )
    {
        Property( property );
    }

    /// <summary>
    /// Looks up no property, so Property must be called before any method that touches the element.
    /// </summary>
    public TPropertyData( object element, Equations.Function equation ) : base( element, equation )
    {
    }

    public void Property( string property )
    {
        // Matches public and non-public instance properties by exact name. GetProperty returns
        // null when nothing matches and throws AmbiguousMatchException when more than one property
        // matches.
        _property = _element.GetType().GetProperty( property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic );
    }

    public TDerive Start ()
    {
        // Reads the element's current value as the start. For value types the unboxing cast throws
        // InvalidCastException unless the property's type is exactly T.
        start = (T)_property.GetValue( _element, null );
        return this as TDerive;
    }

    public TDerive Dest ()
    {
        dest = (T)_property.GetValue( _element, null );
        return this as TDerive;
    }

    public TDerive Start ( T v )
    {
        start = v;
        return this as TDerive;
    }

    public TDerive Dest ( T v )
    {
        dest = v;
        return this as TDerive;
    }
   

    public TDerive From ()
    {
        start = (T)_property.GetValue( _element, null ); 
        return this as TDerive;
    }

    public TDerive From ( T v )
    {
        // Captures the current value as the destination before overwriting it with v, so the tween
        // runs from v back to what the element held.
        dest = (T)_property.GetValue( _element, null ); 
        start = v;
        _property.SetValue( _element, start, null );
        return this as TDerive;
    }

    public TDerive To ()
    {
        // Uses the element's current value as the end point and leaves start unchanged.
        dest = (T)_property.GetValue( _element, null ); 
        return this as TDerive;
    }

    public TDerive To ( T v )
    {
        dest = v;
        return this as TDerive;
    }

    public TDerive FromTo ( T f, T t )
    {
        start = f;
        // Only start is written to the element; dest is just stored for later steps.
        _property.SetValue( _element, start, null );
        dest = t;
        return this as TDerive;
    }



    public T from { 
        get {
            return start;
        }
        set {
            start = value;
            // Setting from also moves the element, while setting to below only stores the value.
            _property.SetValue( _element, start, null );
        }
    }

    public T to {
        get {
            return dest;
        }
        set {
            dest = value;
        }
    }

    /// <summary>
    /// Snaps the element to one end of the tween without evaluating the curve.
    /// </summary>
    public override void setStartValueToElement ()
    {
        _property.SetValue( _element, start, null );
    }

    public override void setDestValueToElement ()
    {
        _property.SetValue( _element, dest, null );
    }
    
    /// <summary>
    /// Read on every onTransition call, so changing start or dest mid-tween reshapes the rest of
    /// the motion.
    /// </summary>
    public  T start;
    public  T dest;
}


public class FloatPropertyData : TPropertyData<float, FloatPropertyData>
{
    public FloatPropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public FloatPropertyData( object element, string property, Equations.Function equation, float start_, float dest_ ) : base( element, property, equation, start_, dest_){}
    public FloatPropertyData( object element, Equations.Function equation ) : base( element, equation ){}

    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        // Boxes the eased float and writes it through reflection; SetValue throws if the property
        // cannot accept a float.
        _property.SetValue( _element, v, null );
    }

    public FloatPropertyData By( float v )
    {
        // Sets a destination relative to the stored start, so start must be set first. A start of
        // 5 with By(3) gives a dest of 8.
        dest = start + v;
        return this;
    }

    public float dir {
        get {
            return dest - start;
        }
    }
}

public class DoublePropertyData : TPropertyData<double, DoublePropertyData>
{
    public DoublePropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}

    public DoublePropertyData( object element, string property, Equations.Function equation, double start_, double dest_) : base( element, property, equation, start_,dest_){}
    public DoublePropertyData( object element, Equations.Function equation ) : base( element, equation ){}

    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        // Binds to the private double overload below rather than the base float one, because start
        // and dest are double.
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }

    double onTransition( float time, float timeStart, float timeEnd, double valueStart, double valueEnd )
    {
        float t = time - timeStart;
        double b = valueStart;
        double c = valueEnd - valueStart;
        float d = timeEnd - timeStart;

        // The start and the change are cast to float before the curve runs, and the float result
        // is widened back, so any precision beyond float is lost.
        return _equations( t, (float)b, (float)c, d );
    }

    public DoublePropertyData By( double v )
    {
        dest = start + v;
        return this;
    }

    public double dir {
        get {
            return dest - start;
        }
    }
}

public class Vector2PropertyData : TPropertyData<Vector2, Vector2PropertyData>
{
    public Vector2PropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public Vector2PropertyData( object element, string property, Equations.Function equation, Vector2 start_, Vector2 dest_) : base( element, property, equation, start_,dest_){}
    public Vector2PropertyData( object element, Equations.Function equation ) : base( element, equation ){}
        
    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }
    Vector2 onTransition( float time, float timeStart, float timeEnd, Vector2 start, Vector2 dest )
    {
        // Each axis is eased with the same curve and times, so the axes stay in step. With linear
        // at a quarter of the duration, a start of (0,0) and a dest of (8,4) give (2,1).
        float x = base.onTransition( time, timeStart, timeEnd, start.x, dest.x );
        float y = base.onTransition( time, timeStart, timeEnd, start.y, dest.y );
        return new Vector2( x, y );
    }

    public Vector2PropertyData By( Vector2 v )
    {
        dest = start + v;
        return this;
    }

    public Vector2 dir {
        get {
            return dest - start;
        }
    }
}

public class Vector3PropertyData : TPropertyData<Vector3, Vector3PropertyData>
{
    public Vector3PropertyData ( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public Vector3PropertyData ( object element, string property, Equations.Function equation, Vector3 start_, Vector3 dest_) : base( element, property, equation, start_,dest_){}
    public Vector3PropertyData ( object element, Equations.Function equation ) : base( element, equation ){}

    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }
    Vector3 onTransition( float time, float timeStart, float timeEnd, Vector3 start, Vector3 dest )
    {
        // Eases x, y and z independently with the same times.
        float x = base.onTransition( time, timeStart, timeEnd, start.x, dest.x );
        float y = base.onTransition( time, timeStart, timeEnd, start.y, dest.y );
        float z = base.onTransition( time, timeStart, timeEnd, start.z, dest.z );
        return new Vector3( x, y, z );
    }

    public Vector3PropertyData By( Vector3 v )
    {
        dest = start + v;
        return this;
    }

    public Vector3 dir {
        get {
            return dest - start;
        }
    }
}

public class Vector4PropertyData : TPropertyData<Vector4, Vector4PropertyData>
{
    public Vector4PropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public Vector4PropertyData( object element, string property, Equations.Function equation, Vector4 start_, Vector4 dest_) : base( element, property, equation, start_,dest_){}
    public Vector4PropertyData( object element, Equations.Function equation ) : base( element, equation ){}
        
    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }
    Vector4 onTransition( float time, float timeStart, float timeEnd, Vector4 start, Vector4 dest )
    {
        // Eases all four components, w included, the same way.
        float x = base.onTransition( time, timeStart, timeEnd, start.x, dest.x );
        float y = base.onTransition( time, timeStart, timeEnd, start.y, dest.y );
        float z = base.onTransition( time, timeStart, timeEnd, start.z, dest.z );
        float w = base.onTransition( time, timeStart, timeEnd, start.w, dest.w );
        return new Vector4( x, y, z, w);
    }

    public Vector4PropertyData By( Vector4 v )
    {
        dest = start + v;
        return this;
    }

    public Vector4 dir {
        get {
            return dest - start;
        }
    }
}
public class RectPropertyData : TPropertyData<Rect, RectPropertyData>
{
    public RectPropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public RectPropertyData( object element, string property, Equations.Function equation, Rect start_, Rect dest_ ) : base( element, property, equation, start_, dest_ ){}
    public RectPropertyData( object element, Equations.Function equation ) : base( element, equation ){}

    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }
    Rect onTransition( float time, float timeStart, float timeEnd, Rect start, Rect dest )
    {
        // Eases position and size as four separate floats.
        float x = base.onTransition( time, timeStart, timeEnd, start.x, dest.x );
        float y = base.onTransition( time, timeStart, timeEnd, start.y, dest.y );
        float w = base.onTransition( time, timeStart, timeEnd, start.width, dest.width );
        float h = base.onTransition( time, timeStart, timeEnd, start.height, dest.height );
        return new Rect( x, y, w, h );
    }

    public RectPropertyData By( Rect v )
    {
        // Adds field by field: a start of (0,0,10,10) plus (5,0,2,2) gives (5,0,12,12).
        dest = new Rect( start.x + v.x, start.y + v.y, start.width + v.width, start.height + v.height );
        return this;
    }
}

public class ColorPropertyData : TPropertyData<Color, ColorPropertyData>
{
    public ColorPropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public ColorPropertyData( object element, string property, Equations.Function equation, Color start_, Color dest_) : base( element, property, equation, start_,dest_){}
    public ColorPropertyData( object element, Equations.Function equation ) : base( element, equation ){}

    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        var v = onTransition( time, timeStart, timeEnd, start, dest );
        _property.SetValue( _element, v, null );
    }

    Color onTransition( float time, float timeStart, float timeEnd, Color start, Color dest )
    {
        // Channels are eased independently and are not clamped, so overshooting curves such as
        // Back or Elastic can push a channel outside 0..1.
        float r = base.onTransition( time, timeStart, timeEnd, start.r, dest.r );
        float g = base.onTransition( time, timeStart, timeEnd, start.g, dest.g );
        float b = base.onTransition( time, timeStart, timeEnd, start.b, dest.b );
        float a = base.onTransition( time, timeStart, timeEnd, start.a, dest.a );
        return new Color( r,g,b,a );
    }

    public ColorPropertyData By( Color v )
    {
        dest = start + v;
        return this;
    }

    /// <summary>
    /// Per-channel difference, which can be negative for any channel that decreases.
    /// </summary>
    public Color dir {
        get {
            return dest - start;
        }
    }
}
