/*
 * Tweens a Quaternion property of an object. The constructors pass the element, property name,
 * easing and optional start and dest to the base class, and each step writes the slerped rotation
 * back through reflection.
 */
using UnityEngine;

public class QuaternionPropertyData : TPropertyData<Quaternion, QuaternionPropertyData>
{
    public QuaternionPropertyData( object element, string property, Equations.Function equation ) : base( element, property, equation ){}
    public QuaternionPropertyData( object element, string property, Equations.Function equation, Quaternion start_, Quaternion dest_ ) : base( element, property, equation, start_, dest_){}
    public QuaternionPropertyData( object element, Equations.Function equation ) : base( element, equation ){}

    /// <summary>
    /// Slerps from start to dest at the eased fraction of the time range.
    /// </summary>
    public override void onTransition( float time, float timeStart, float timeEnd )
    {
        // Unity's Slerp clamps f to 0..1, so an easing that overshoots stops at start or dest.
        var f = onTransition( time, timeStart, timeEnd, 0f, 1f );
        _property.SetValue( _element, Quaternion.Slerp( start, dest, f ), null );
    }
}
