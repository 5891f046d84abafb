/*
 * Plays forward and back within one duration: timeTransform runs the animators through their whole
 * range in the first half and back through it in the second, and finished restores the start
 * values.
 */
using UnityEngine;

public class TweenReversion : Tween
{
    /// <summary>
    /// Fixed at construction, so a later Time call changes _time but not this midpoint.
    /// </summary>
    private float halfTime;

    public TweenReversion(object element, float time_, float delay, Equations.Function transition) : base(element, time_, delay, transition)
    {
        halfTime = time_ * 0.5f;
    }

    public TweenReversion(object element, Info info) : base(element, info)
    {
        halfTime = info.time * 0.5f;
    }

    public TweenReversion(Info1 info) : base(info)
    {
        halfTime = info.time * 0.5f;
    }

    /// <summary>
    /// With _time 2 and halfTime 1: elapsed 0.5 maps to 1, elapsed 1.5 maps to 1, so the animators
    /// see 0 to 2 and back to 0.
    /// </summary>
    protected override float timeTransform(float curr_time_)
    {
        if (curr_time_ <= halfTime)
        {     
            return curr_time_ * 2.0f;   
        }

        return (_time - curr_time_) * 2.0f;   
    }

    /// <summary>
    /// The start values are restored and _state is left unchanged, unlike the base class.
    /// </summary>
    public override bool finished()
    {
        foreach (var pd in _propertyList)
        {
            pd.setStartValueToElement();
        }

        return true;
    }
}
