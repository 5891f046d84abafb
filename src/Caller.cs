/*
 * Runs a callback on a tween clock: the base Tween gets no target and a duration, and init sets
 * its update hook to one of two checkers. Each time the tracked time reaches the next call time,
 * the checker calls onCall and pushes that time forward by the repeat rate. The tracked time is
 * either the tween's elapsed time or transformTime.
 */
using System;
using UnityEngine;

public class Caller : Tween
{

    //  设置调用统计信息
    [Serializable]
    public class Info : Tween.Info
    {
        public bool isTimeTransform = false;
        public float repeatRate = 1.0f;
    }

    [Serializable]
    public class Info1
    {
        public float delay;
        public int count;
        public bool isTimeTransform = false;
        public Equations.Enum transition;

        public float repeatRate = 1.0f;
    }

    public Caller(float delay_, Tween.Function call): base(null, 0, delay_, Equations.linear)
    {
        // Zero duration and zero rate; the callback goes to onComplete, not onCall, so the
        // repeating checker has nothing to invoke.
        init(0, 0, false);
        onComplete = call;
    }

    //  设置调用统计信息
    public Caller(float time_, float delay_, float repeatRate_, Tween.Function call): base(null, time_, delay_, Equations.linear)
    {
        init(time_, repeatRate_, false);
        onCall = call;
    }
    /// <summary>
    /// Duration is count times rate, e.g. 3 calls every 0.5 gives 1.5.
    /// </summary>
    public Caller(float delay_, int count_, float repeatRate_, Tween.Function call) : base(null, count_ * repeatRate_, delay_, Equations.linear)
    {
        init(count_ * repeatRate_, repeatRate_, false);
        onCall = call;
    }

    //  设置调用统计信息
    public Caller(float time_, float delay_, float repeatRate_, bool isTimeTransform_, Tween.Function call)
        : base(null, time_, delay_, Equations.linear)
    {
        init(time_, repeatRate_, isTimeTransform_);
        onCall = call;
    }
    public Caller(float delay_, int count_, float repeatRate_, bool isTimeTransform_, Tween.Function call)
        : base(null, count_ * repeatRate_, delay_, Equations.linear)
    {
        init(count_ * repeatRate_, repeatRate_, isTimeTransform_);
        onCall = call;
    }

    /// <summary>
    /// Neither Info constructor sets onCall; attach it with setOnCall.
    /// </summary>
    public Caller(Info info)
        : base(null, info.time, info.delay, Equations.getEquation(info.equations))
    {
        init(info.time, info.repeatRate, info.isTimeTransform);
    }
    public Caller(Info1 info)
        : base(null, info.count * info.repeatRate, info.delay, Equations.getEquation(info.transition))
    {
        init(info.count * info.repeatRate, info.repeatRate, info.isTimeTransform);
    }

    public Tween setOnCall( Tween.Function call )
    {
        onCall =  call;
        return this;
    }

	private float _repeatRate;
	private float _callerTime;
	public Tween.Function onCall;
	private void update()
	{
        // _callerTime starts at zero, so the first call comes on the first update; at most one
        // call per update, even if several rate steps have passed.
        if (_curTime >= _callerTime)
        {
            _callerTime += _repeatRate;

            if (onCall != null)
            {
                onCall();
            }
        }
	}

	private float _transformTime;
	public float transformTime
	{
	    set
	    {
	        _transformTime = value;
	    }

	    get
	    {
	        return _transformTime;
	    }
	}
    private void updateWithTimeTransform()
    {
        if (_transformTime >= _callerTime)
        {
            _callerTime += _repeatRate;
            if (onCall != null)
            {
                onCall();
            }
        }
    }

    private void init( float time_, float repeatRate_, bool isTimeTransform_)
    {
        // The tween animates this object's own transformTime property, so it is its own target.
        _element = this;
        _repeatRate = repeatRate_;

        if (isTimeTransform_)
        {
            onUpdate = updateWithTimeTransform;
            // Drives transformTime to the duration through the tween's equation, so the calls are
            // spaced along the easing curve.
            to("transformTime", time_);
        }
        else
        {
            onUpdate = update;
        }
    }
}
