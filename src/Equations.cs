/*
 * Supplies easing curves for tweening. Each static function maps elapsed time t, start value b,
 * total change c and duration d to a value that starts at b when t is 0 and ends at or very near b
 * + c when t is d. getEquation turns an enum member into a delegate to one of these functions, so
 * a caller can pick a curve by value and store it as a Function. The outIn variants are built by
 * calling the out curve for the first half and the in curve for the second. inBounce and
 * inOutBounce are built on outBounce, so changing a base curve also changes the curves built on
 * it.
 */
using System;
using UnityEngine;


public class Equations
{
    /// <summary>
    /// Signature shared by every curve. IPropertyData calls it with t as the time since the start,
    /// b as the start value, c as the end value minus the start value, and d as the total duration;
    /// the result is the value at time t.
    /// </summary>
    public delegate float Function( float t, float b, float c, float d );

    /// <summary>
    /// MaxCount has no case in getEquation, so passing it throws.
    /// </summary>
    public enum Enum {
        linear,
        inQuad, outQuad, inOutQuad, outInQuad,
        inCubic, outCubic, inOutCubic, outInCubic,
        inQuart, outQuart, inOutQuart, outInQuart,
        inQuint, outQuint, inOutQuint, outInQuint,
        inSine, outSine, inOutSine, outInSine,
        inExpo, outExpo, inOutExpo, outInExpo,
        inCirc, outCirc, inOutCirc, outInCirc,
        inBounce, outBounce, inOutBounce, outInBounce,
        inElastic, outElastic, inOutElastic, outInElastic,
        inBack,outBack, inOutBack, outInBack,
        MaxCount,
    }


    /// <summary>
    /// Each call builds a new delegate over the matching method. sin, cos, sinOnePi and cosOnePi
    /// have no enum member, so they can only be used by referring to them directly.
    /// </summary>
    public static Function getEquation( Enum e )
    {
        switch( e )
        {
        case Enum.linear		:	return new Function( linear );

        case Enum.inQuad		:	return new Function( inQuad );              
        case Enum.outQuad		:	return new Function( outQuad );              
        case Enum.inOutQuad		:	return new Function( inOutQuad );          
        case Enum.outInQuad		:	return new Function( outInQuad );          

        case Enum.inCubic		:	return new Function( inCubic );
        case Enum.outCubic		:	return new Function( outCubic );
        case Enum.inOutCubic	:	return new Function( inOutCubic );
        case Enum.outInCubic	:	return new Function( outInCubic );

        case Enum.inQuart		:	return new Function( inQuart );
        case Enum.outQuart		:	return new Function( outQuart );
        case Enum.inOutQuart	:	return new Function( inOutQuart );
        case Enum.outInQuart	:	return new Function( outInQuart );

        case Enum.inQuint		:	return new Function( inQuint );
        case Enum.outQuint		:	return new Function( outQuint );
        case Enum.inOutQuint	:	return new Function( inOutQuint );
        case Enum.outInQuint	:	return new Function( outInQuint );

        case Enum.inSine		:	return new Function( inSine );
        case Enum.outSine		:	return new Function( outSine );
        case Enum.inOutSine		:	return new Function( inOutSine );
        case Enum.outInSine		:	return new Function( outInSine );

        case Enum.inExpo		:	return new Function( inExpo );
        case Enum.outExpo		:	return new Function( outExpo );
        case Enum.inOutExpo		:	return new Function( inOutExpo );
        case Enum.outInExpo		:	return new Function( outInExpo );

        case Enum.inCirc		:	return new Function( inCirc );
        case Enum.outCirc		:	return new Function( outCirc );
        case Enum.inOutCirc		:	return new Function( inOutCirc );
        case Enum.outInCirc		:	return new Function( outInCirc );
                                                   
        case Enum.inBounce		:	return new Function( inBounce );             
        case Enum.outBounce		:	return new Function( outBounce );			 
        case Enum.inOutBounce	:	return new Function( inOutBounce );			 
        case Enum.outInBounce	:	return new Function( outInBounce );
                                                   
        case Enum.inElastic		:	return new Function( inElastic );
        case Enum.outElastic	:	return new Function( outElastic );
        case Enum.inOutElastic	:	return new Function( inOutElastic );
        case Enum.outInElastic	:	return new Function( outInElastic );

        case Enum.inBack 		:	return new Function( inBack );
        case Enum.outBack 		:	return new Function( outBack );
        case Enum.inOutBack 	:	return new Function( inOutBack );
        case Enum.outInBack 	:	return new Function( outInBack );

        }
        // Reached for MaxCount or for any integer cast to Enum that is outside the listed members.
        throw new Exception();
    }

    #region base

    public static float linear( float t, float b, float c, float d )
    {
        // For t = 1, b = 10, c = 20 and d = 4 this gives 5 + 10 = 15. A zero d gives an infinite
        // or NaN float rather than an exception.
        return c * t / d + b;
    }

    public static float sin( float t, float b, float c, float d )
    {
        // Runs one full sine period over d. The value swings between b - c and b + c and returns
        // to b at t = d, so it does not end at b + c.
        return Mathf.Sin (t / d * Mathf.PI*2f) * c + b;
    }

    public static float cos( float t, float b, float c, float d )
    {
        // Starts and ends at b + c and passes through b - c at t = d/2.
        return Mathf.Cos (t / d * Mathf.PI*2f) * c + b;
    }

    public static float sinOnePi( float t, float b, float c, float d )
    {
        // Half a period, so the value is b at both ends and peaks at b + c at t = d/2.
        return Mathf.Sin (t / d * Mathf.PI) * c + b;
    }

    public static float cosOnePi( float t, float b, float c, float d )
    {
        // Starts at b + c, crosses b at d/2 and ends at b - c.
        return Mathf.Cos (t / d * Mathf.PI) * c + b;
    }
    #endregion

    #region Quadratic
    public static float inQuad( float t, float b, float c, float d )
    {
        t /= d;
        return c * t * t + b;
    }

    public static float outQuad(  float t, float b, float c, float d )
    {
        t /= d;
        // Mirror of inQuad. At t/d = 0.5 this gives -c*0.5*(-1.5) = 0.75c, against 0.25c for
        // inQuad.
        return -c * t * (t - 2) + b;
    }

    public static float inOutQuad( float t, float b, float c, float d )
    {
        // Measures t in half-durations, so the range 0..2 splits at 1 into an accelerating half
        // and a decelerating half, each covering c/2.
        t /= d / 2;
        if( t < 1 )
            return c / 2 * t * t + b;
        // Shifts the second half so it starts at 0. For t/d = 0.75, t becomes 1.5 and then 0.5,
        // and the result is -c/2*(0.5*-1.5 - 1) = 0.875c.
        --t;
        return -c / 2 * ( t * ( t - 2 ) - 1 ) + b;
    }

    public static float outInQuad(  float t, float b, float c, float d )
    {
        // The first half runs outQuad on doubled time with half the change, reaching b + c/2 at t
        // = d/2. For t = d/4 this is outQuad(d/2, b, c/2, d) = b + 0.375c.
        if( t < d / 2 )
            return outQuad( t * 2, b, c / 2, d );
        // The second half restarts inQuad from 0 at the midpoint value b + c/2. The other outIn
        // functions use the same split.
        return inQuad( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }
    #endregion

    #region Cubic

    public static float inCubic( float t, float b, float c, float d )
    {
        t /= d;
        return c * t * t * t + b;
    }
    
    public static float outCubic(  float t, float b, float c, float d )
    {
        // Shifts normalized time to -1..0, so the cube rises fast and then flattens, giving
        // exactly b + c at t = d.
        t = t / d - 1;
        return c * ( t * t * t + 1 ) + b; 
    }

    public static float inOutCubic( float t, float b, float c, float d )
    {
        t /= d / 2;
        if( t < 1 )
            return c / 2 * t * t * t + b;
        // Moves the second half's 1..2 range to -1..0, as in outCubic.
        t -= 2;
        return c / 2 * ( t * t * t + 2 ) + b;
    }

    public static float outInCubic(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outCubic( t * 2, b, c / 2, d );
        return inCubic( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }
    #endregion

    #region Quartic

    public static float inQuart( float t, float b, float c, float d )
    {
        t /= d;
        return c * t * t * t * t + b;
    }
    
    public static float outQuart(  float t, float b, float c, float d )
    {
        t = t / d - 1;
        // The sign is flipped because a fourth power is never negative. At t/d = 0.5, t is -0.5
        // and the result is -c*(0.0625 - 1) = 0.9375c.
        return -c * ( t * t * t * t - 1 ) + b;
    }

    public static float inOutQuart( float t, float b, float c, float d )
    {
        t /= d / 2;
        if( t < 1 )
            return c / 2 * t * t * t * t + b;
        t -= 2;
        return -c / 2 * ( t * t * t * t - 2 ) + b;
    }

    public static float outInQuart(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outQuart( t * 2, b, c / 2, d );
        return inQuart( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }
    #endregion

    #region Quintic

    public static float inQuint( float t, float b, float c, float d )
    {
        t /= d;
        return c * t * t * t * t * t + b;
    }
    
    public static float outQuint(  float t, float b, float c, float d )
    {
        t = t / d - 1;
        return c * ( t * t * t * t * t + 1 ) + b;
    }

    public static float inOutQuint( float t, float b, float c, float d )
    {
        t /= d / 2;
        if( t < 1 )
        {
            return c / 2 * t * t * t * t * t + b;
        }
        // Same shift as inOutCubic; an odd power keeps the sign, so no flip is needed.
        t -= 2;
        return c / 2 * ( t * t * t * t * t + 2 ) + b;
    }

    public static float outInQuint(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outQuint( t * 2, b, c / 2, d );
        return inQuint( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }
    #endregion

    #region Sine

    public static float inSine( float t, float b, float c, float d )
    {
        // Quarter cosine: cos falls from 1 to 0 over the duration. At t = d/2 the result is about
        // b + 0.293c.
        return -c * Mathf.Cos( t / d * ( Mathf.PI / 2 ) ) + c + b;
    }
    
    public static float outSine(  float t, float b, float c, float d )
    {
        return c * Mathf.Sin( t / d * ( Mathf.PI / 2 ) ) + b;
    }

    public static float inOutSine( float t, float b, float c, float d )
    {
        // Half cosine over the whole duration. At t = d/2, cos(π/2) = 0, which gives b + c/2.
        return -c / 2 * ( Mathf.Cos( Mathf.PI * t / d ) - 1 ) + b;
    }

    public static float outInSine(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outSine( t * 2, b, c / 2, d );
        return inSine( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion

    #region Exponential

    public static float inExpo( float t, float b, float c, float d )
    {
        // Returns b exactly at t = 0, because the formula there gives b + c*(2^-10 - 0.001), which
        // is slightly below b.
        if( t == 0 )
        {
            return b;
        }else{
            // At t = d this formula gives b + 0.999c, not b + c.
            return c * Mathf.Pow( 2, 10 * (t / d - 1) ) + b - c * 0.001f;
        }
    }
    
    public static float outExpo(  float t, float b, float c, float d )
    {
        // Returns exactly b + c at t = d. The 1.001 factor lifts the values near the end: at t/d =
        // 0.9 the result is 1.001*(1 - 2^-9)c ≈ 0.999c.
        if( t == d )
        {
            return b + c;
        }else{
            return c * 1.001f * (-Mathf.Pow( 2, -10 * t / d ) + 1) + b;
        }
    }

    public static float inOutExpo( float t, float b, float c, float d )
    {
        if( t == 0 ) return b; 
        if( t == d ) return b + c;
        
        // Rescales t to half-durations, 0..2, after the exact endpoint checks above.
        t /= d/2;

        if( t < 1 )
        {
            return c/2 * Mathf.Pow( 2, 10 * (t - 1) ) + b - c * 0.0005f;
        }else{
            // --t runs before Pow uses t, which shifts the second half to 0..1. The 0.0005 and
            // 1.0005 terms match the inExpo and outExpo offsets at half scale.
            return c/2 * 1.0005f * ( -Mathf.Pow( 2, -10 * --t) + 2 ) + b;
        }
    }

    public static float outInExpo(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outExpo( t * 2, b, c / 2, d );
        return inExpo( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion

    #region Circular

    public static float inCirc( float t, float b, float c, float d )
    {
        t /= d;
        // A t outside 0..d makes 1 - t*t negative, and Mathf.Sqrt then returns NaN.
        return -c * ( Mathf.Sqrt( 1 - t * t ) - 1 ) + b;
    }
    
    public static float outCirc(  float t, float b, float c, float d )
    {
        t = t / d - 1;
        return c * Mathf.Sqrt( 1 - t * t ) + b;
    }

    public static float inOutCirc( float t, float b, float c, float d )
    {
        t /= d / 2;
        if( t < 1 )
        {
            return -c / 2 * ( Mathf.Sqrt( 1 - t * t ) - 1 ) + b;
        }
        t -= 2;
        // After the shift by 2, the second half traces the upper quarter circle from b + c/2 to b
        // + c.
        return c / 2 * ( Mathf.Sqrt( 1 - t * t ) + 1 ) + b;
    }

    public static float outInCirc(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outCirc( t * 2, b, c / 2, d );
        return inCirc( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion

    #region Bounce

    public static float inBounce( float t, float b, float c, float d )
    {
        // Plays outBounce backwards in time and flips it vertically, so the bounces come first and
        // the value reaches b + c at t = d. b is passed as 0 and added afterwards, so the flip is
        // taken about c.
        return c - outBounce( d - t, 0, c, d ) + b;
    }

    public static float outBounce( float t, float b, float c, float d )
    {
        t /= d;
        // Four parabolic segments split at t/d = 1/2.75, 2/2.75 and 2.5/2.75. The first rises from
        // b to b + c. Each later segment dips below b + c and returns to it, with smaller dips.
        // For t/d = 0.2 the first branch gives 7.5625*0.04 = 0.3025c.
        if( t < ( 1 / 2.75f ) )
        {
            return c * ( 7.5625f * t * t ) + b;
        }
        else if ( t < ( 2 / 2.75f ) )
        {
            t -= ( 1.5f / 2.75f );
            return c * ( 7.5625f * t * t + 0.75f ) + b;
        }
        else if ( t < ( 2.5f / 2.75f ) )
        {
            t -= ( 2.25f / 2.75f );
            return c * ( 7.5625f * t * t + 0.9375f ) + b;
        
        } else {
            t -= ( 2.625f / 2.75f );
            return c * ( 7.5625f * t * t + 0.984375f ) + b;
        }
    }

    public static float inOutBounce( float t, float b, float c, float d )
    {
        // Each half gets the full c, but the result is halved, so the first half covers b to b +
        // c/2 and the second covers b + c/2 to b + c. b is added outside so the inner curves run
        // from 0.
        if( t < d / 2 )
            return inBounce( t * 2, 0, c, d ) * 0.5f + b;
        return outBounce( t * 2 - d, 0, c, d ) * 0.5f + c * .5f + b; 
    }

    public static float outInBounce( float t, float b, float c, float d )
    {
        // Unlike inOutBounce, this passes b and c/2 into the halves directly.
        if( t < d / 2 )
            return outBounce( t * 2, b, c / 2, d );
        return inBounce( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion

    #region Elastic

    public static float inElastic( float t, float b, float c, float d )
    {
        // Exact endpoints are returned without evaluating the formula.
        if( t == 0 ) return b;
        t /= d;
        if( t == 1 ) return b + c;

        // p is the oscillation period, 0.3 of the duration, and s = p/4 shifts the sine by a
        // quarter period.
        var p = d * 0.3f;
        float s;
        float a = 0;
        if( a <= Mathf.Abs( c ) )
        {
            a = c;
            s = p / 4;
        }
        else
        {
            s = p / ( 2 * Mathf.PI ) * Mathf.Asin (c / a);
        }
        
        // --t inside Pow runs before Sin reads t, so both see t/d - 1, which lies in -1..0. The
        // amplitude grows from c/1024 toward c as t nears d.
        return -(a * Mathf.Pow( 2, 10 * --t ) * Mathf.Sin( (t * d - s) * (2 * Mathf.PI) / p )) + b;
    }
    
    public static float outElastic(  float t, float b, float c, float d )
    {
        if( t == 0 ) return b;
        t /= d;
        if( t == 1 ) return b + c;

        var p = d * 0.3f;
        float s;
        float a = 0;
        if( a <= Mathf.Abs( c ) )
        {
            a = c;
            s = p / 4;
        }
        else 
        {
            s = p / ( 2 * Mathf.PI ) * Mathf.Asin( c / a );
        }
        
        // Decaying counterpart: the amplitude shrinks from c toward c/1024 as the value settles
        // around b + c.
        return  a * Mathf.Pow( 2, -10 * t ) * Mathf.Sin( ( t  * d - s ) * ( 2 * Mathf.PI ) / p ) + c + b;

    }

    public static float inOutElastic( float t, float b, float c, float d )
    {
        if( t == 0 ) return b;
        // The assignment inside the test rescales t to half-durations, 0..2, and returns exactly b
        // + c when t reaches 2.
        if( ( t = t / ( d / 2 ) ) == 2 ) return b + c;

        // Uses a longer period of 0.45d.
        var p = d * (.3f * 1.5f);
        float s;
        float a = 0;
        if( a <= Mathf.Abs( c ) )
        {
            a = c;
            s = p / 4;
        }
        else
        {
            s = p / ( 2 * Mathf.PI ) * Mathf.Asin(  c / a );
        }

        // Both branches decrement t before Pow, so Sin sees the shifted value. The first half
        // grows around b and the second decays around b + c, each at half amplitude.
        if( t < 1 )
            return -0.5f * ( a * Mathf.Pow( 2, 10 * --t ) * Mathf.Sin( ( t * d - s ) * ( 2 * Mathf.PI ) / p ) ) + b;
        return a * Mathf.Pow( 2, -10 * --t ) * Mathf.Sin( (t * d - s) * ( 2 * Mathf.PI ) / p ) * 0.5f + c + b;
    }

    public static float outInElastic(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outElastic( t * 2, b, c / 2, d );
        return inElastic( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion

    #region Back 

    public static float inBack( float t, float b, float c, float d )
    {
        var s = 1.70158f;
        // After the compound assignment, postFix and t both hold t/d. The curve dips below b
        // first: at t/d = 0.5 it gives 0.25*(2.70158*0.5 - 1.70158)c ≈ -0.088c.
        var postFix = t/=d;
        return c * ( postFix ) * t * ( ( s + 1 ) * t - s ) + b;
    }

    public static float outBack(  float t, float b, float c, float d )
    {
        var s = 1.70158f;
        var postFix = t = t / d - 1;
        // Overshoots past b + c and then settles back. At t/d = 0.5, t is -0.5 and the result is
        // about 1.088c.
        return c * ( ( postFix ) * t * ( ( s + 1 ) * t + s ) + 1 ) + b;
    }

    public static float inOutBack( float t, float b, float c, float d )
    {
        var s = 1.70158f;
        // s *= 1.525 runs inside the chosen branch, left to right, before the trailing s is read,
        // so both uses see the enlarged s. Only one branch runs, so s is scaled once per call.
        if( ( t /= d / 2 ) < 1 )
        {
            return c / 2 * ( t * t * ( ( ( s *= ( 1.525f ) ) + 1 ) * t - s ) ) + b;
        }
        // (t -= 2) is evaluated first, so every later t in the expression holds the shifted value.
        return c / 2 * ( ( t -= 2 ) * t * ( ( ( s *= ( 1.525f ) ) + 1 ) * t + s ) + 2 ) + b;
    }

    public static float outInBack(  float t, float b, float c, float d )
    {
        if( t < d / 2 )
            return outBack( t * 2, b, c / 2, d );
        return inBack( ( t * 2 ) - d, b + c / 2, c / 2, d );
    }

    #endregion
}  
