/*
 * Drives a set of property animators from one shared clock: a tween holds a target object, a
 * duration, a current time and an easing function, and each IPropertyData in _propertyList
 * interpolates one named property of that target. Setup is chained: constructors, Time, Delay and
 * Equation set timing and easing, then the to, from, fromTo, by and move overloads append
 * animators built from _element and the current _equations. A delay is kept as a negative _curTime
 * that counts up to zero. Each frame, start reports the single frame on which the delay runs out,
 * animate advances the clock and feeds every animator, and once animate returns true, finished
 * writes each destination value and marks the tween Finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tween
{
    /// <summary>
    /// Delaying is 0, so a new tween starts in Delaying; animate checks only Pausing and Finished,
    /// so it advances the clock in Delaying and Playing alike.
    /// </summary>
    public enum STATE
    {
        Delaying = 0,
        Playing,
        Pausing,
        Finished,
    };

    /// <summary>
    /// Serializable settings read by the Info constructors; delay becomes a negative starting
    /// _curTime.
    /// </summary>
    [Serializable]
    public class Info
    {
        public float time = 5.0f;
        public float delay;
        public Equations.Enum equations;
    };

    [Serializable]
    public class Info1 : Info
    {
        /// <summary>
        /// Target for the Info1 constructor, which throws if it is null.
        /// </summary>
        public UnityEngine.Object element;
    };

    public delegate void Function();

    public STATE _state;
    public object _key;
    protected object _element;
    protected float _time;
    /// <summary>
    /// Elapsed time: negative while delaying and compared against _time in animate, e.g. a delay of
    /// 0.5 starts it at -0.5.
    /// </summary>
    protected float _curTime;

    protected Equations.Function _equations;

    /// <summary>
    /// The three callbacks are stored and set here, but no method of this class invokes them.
    /// </summary>
    public Function onStart;
    public Function onUpdate;
    public Function onComplete;


    /// <summary>
    /// One entry per animated property; all share _time and the transformed clock passed by
    /// animate.
    /// </summary>
    protected List<IPropertyData> _propertyList = new List<IPropertyData>(); 


    /// <summary>
    /// Storing -delay means animate reaches zero only after delay seconds have been added.
    /// </summary>
    public Tween(object element, float time_, float delay, Equations.Function equation)
    {
        _element = element;
        _time = time_;
        _curTime = -delay;
        _equations = equation;
    }

    /// <summary>
    /// With _time at 0, the first animate call that lifts _curTime above 0 returns true without any
    /// transition, so Time or a move overload must set a duration.
    /// </summary>
    public Tween(object element, Equations.Function equation)
    {
        _element = element;
        _time = 0.0f;
        _curTime = 0.0f;
        _equations = equation;
    }

    public Tween(object element)
    {
        _element = element;
        _time = 0.0f;
        _curTime = 0.0f;
        _equations = Equations.linear;
    }

    /// <summary>
    /// Throws on a null element; the easing is resolved from the serialized enum.
    /// </summary>
    public Tween(object element, Info info)
    {
        if (element == null)
            throw new Exception();

        _element = element;
        _time = info.time;
        _curTime = -info.delay;
        _equations = Equations.getEquation(info.equations);
    }

    public Tween(Info1 info)
    {
        if (info.element == null)
            throw new Exception();

        _element = info.element;
        _time = info.time;
        _curTime = -info.delay;
        _equations = Equations.getEquation(info.equations);
    }

    public object element
    {
        get { return _element; }
    }

    /// <summary>
    /// Changes only the duration; the current time and any delay stay as they are.
    /// </summary>
    public Tween Time(float t)
    {
        _time = t;
        return this;
    }

    /// <summary>
    /// Overwrites the current time, so calling it mid-play discards progress and restarts the wait.
    /// </summary>
    public Tween Delay(float d)
    {
        _curTime = -d;
        return this;
    }

    /// <summary>
    /// Animators added earlier are updated in place; animators added later copy _equations when
    /// they are built, so either call order gives every animator the same easing.
    /// </summary>
    public Tween Equation(Equations.Function e)
    {
        _equations = e; 
        foreach (var pd in _propertyList)
        {
            pd._equations = e;
        }

        return this;
    }

    public Tween Equation(Equations.Enum e)
    {
        return Equation(Equations.getEquation(e));
    }

    /// <summary>
    /// A negative value acts as a remaining delay, a positive one skips ahead.
    /// </summary>
    public Tween CurrentTime(float c)
    {
        _curTime = c;
        return this;
    }

    public Tween OnStart(Function start)
    {
        onStart = start;
        return this;
    }

    public Tween OnUpdate(Function update)
    {
        onUpdate = update;
        return this;
    }

    public Tween OnComplete(Function complete)
    {
        onComplete = complete;
        return this;
    }

    // Pause the Tween tracking.
    public Tween pause()
    {
        _state = STATE.Pausing;
        return this;
    }

    // Resume the Tween tracking.
    public Tween resume()
    {
        _state = STATE.Playing;
        return this;
    }

    // Restart the Tween tracking.
    public Tween restart()
    {
        // Sets Playing even from Finished, so animate runs again instead of throwing, and any
        // delay is skipped because the time goes to 0 rather than negative.
        _state = STATE.Playing;
        _curTime = 0.0f;
        return this;
    }

    public Tween add(IPropertyData pd)
    {
        _propertyList.Add(pd);
        return this;
    }



    /// <summary>
    /// Duration comes from speed: from (0,0,0) to (3,4,0) at velocity 5 gives a distance of 5 and a
    /// time of 1. A velocity of 0 makes the float division infinite, or NaN when from equals to.
    /// </summary>
    public Tween move(string property_, float velocity, Vector3 from_, Vector3 to_)
    {
        // Every move overload first drops all animators, so only the movement remains.
        clearPropertys(); 

        Vector3 offset = to_ - from_;
        _time = offset.magnitude / velocity;
        // Resetting to 0 cancels any delay set earlier through Delay or a constructor.
        _curTime = 0.0f;

        return fromTo(property_, from_, to_);
    }


    /// <summary>
    /// Fixed duration; the offset is dir times time times velocity, and dir is not normalized, so
    /// its length scales the distance: dir (1,0,0), velocity 2, time 3 moves 6 units from the
    /// animator's start.
    /// </summary>
    public Tween move(string property_, float velocity, float time_, Vector3 dir)
    {
        clearPropertys();

        _time = time_;
        _curTime = 0.0f;
        Vector3PropertyData pd1 = new Vector3PropertyData(_element, property_, _equations).Start();
        _propertyList.Add(pd1.To(pd1.from + dir * _time * velocity));

        return this;
    }

    public Tween moveTo(string property_, float velocity, Vector3 to_)
    {
        clearPropertys();

        // From() with no argument supplies the start, and the duration is derived from that start
        // and to_.
        Vector3PropertyData pd1 = new Vector3PropertyData(_element, property_, _equations).From().To(to_);

        Vector3 offset = pd1.to - pd1.from;
        _time = offset.magnitude / velocity;
        _curTime = 0.0f;

        _propertyList.Add(pd1);

        return this;
    }

    /// <summary>
    /// The direction toward to_ is normalized and the distance is velocity times time_, so the end
    /// may stop short of to_ or pass it: to_ 10 units away, velocity 2, time 3 stops 6 units along.
    /// </summary>
    public Tween moveTo(string property_, float velocity, float time_, Vector3 to_)
    {
        clearPropertys();

        _time = time_;
        _curTime = 0.0f;
       

        Vector3PropertyData pd1 = new Vector3PropertyData(_element, property_, _equations).From();

        Vector3 dir = (to_ - pd1.from).normalized;

        _propertyList.Add(pd1.To(pd1.from + dir * velocity * time_));

        return this;
    }

    /// <summary>
    /// The duration uses the animator's to value as it stands after From(from_), measured from
    /// from_.
    /// </summary>
    public Tween moveFrom(string property_, float velocity, Vector3 from_)
    {
        clearPropertys();

        Vector3PropertyData pd1 = new Vector3PropertyData(_element, property_, _equations).From(from_);
        Vector3 offset = pd1.to - from_;
        _time = offset.magnitude / velocity;
        _curTime = 0.0f;
        _propertyList.Add(pd1);

        return this;
    }

    /// <summary>
    /// e.g. offset (0,6,0) at velocity 3 gives 2 seconds, and by adds the offset to the start
    /// value.
    /// </summary>
    public Tween moveBy(string property_, float velocity, Vector3 offset)
    {
        clearPropertys();

        _time = offset.magnitude / velocity;
        _curTime = 0.0f;
        
        return by(property_, offset);
    }

    /// <summary>
    /// The to overloads take the start from From() with no argument and end at v; each call appends
    /// a new animator, so a second call on the same name adds a second animator rather than
    /// replacing the first.
    /// </summary>
    public Tween to(string property_, float v)
    {
        _propertyList.Add(new FloatPropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, double v)
    {
        _propertyList.Add(new DoublePropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Vector2 v)
    {
        _propertyList.Add(new Vector2PropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Vector3 v)
    {
        _propertyList.Add(new Vector3PropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Vector4 v)
    {
        _propertyList.Add(new Vector4PropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Quaternion v)
    {
        _propertyList.Add(new QuaternionPropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Rect v)
    {
        _propertyList.Add(new RectPropertyData(_element, property_, _equations).From().To(v));

        return this;
    }

    public Tween to(string property_, Color v)
    {
        _propertyList.Add(new ColorPropertyData(_element, property_, _equations).From().To(v));

        return this;
    }


    /// <summary>
    /// The from overloads set only the start to v and leave the end to the animator.
    /// </summary>
    public Tween from(string property_, float v)
    {
        _propertyList.Add(new FloatPropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, double v)
    {
        _propertyList.Add(new DoublePropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Vector2 v)
    {
        _propertyList.Add(new Vector2PropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Vector3 v)
    {
        _propertyList.Add(new Vector3PropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Vector4 v)
    {
        _propertyList.Add(new Vector4PropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Quaternion v)
    {
        _propertyList.Add(new QuaternionPropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Rect v)
    {
        _propertyList.Add(new RectPropertyData(_element, property_, _equations).From(v));

        return this;
    }

    public Tween from(string property_, Color v)
    {
        _propertyList.Add(new ColorPropertyData(_element, property_, _equations).From(v));

        return this;
    }



    /// <summary>
    /// The fromTo overloads pass both ends straight to the animator constructor.
    /// </summary>
    public Tween fromTo(string property_, float f, float t)
    {
        _propertyList.Add(new FloatPropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, double f, double t)
    {
        _propertyList.Add(new DoublePropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Vector2 f, Vector2 t)
    {
        _propertyList.Add(new Vector2PropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Vector3 f, Vector3 t)
    {
        _propertyList.Add(new Vector3PropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Vector4 f, Vector4 t)
    {
        _propertyList.Add(new Vector4PropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Quaternion f, Quaternion t)
    {
        _propertyList.Add(new QuaternionPropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Rect f, Rect t)
    {
        _propertyList.Add(new RectPropertyData(_element, property_, _equations, f, t));

        return this;
    }

    public Tween fromTo(string property_, Color f, Color t)
    {
        _propertyList.Add(new ColorPropertyData(_element, property_, _equations, f, t));

        return this;
    }

    /// <summary>
    /// The by overloads start from From() and end at start plus v; there is no Quaternion overload.
    /// </summary>
    public Tween by(string property_, float v)
    {
        _propertyList.Add(new FloatPropertyData(_element, property_, _equations).From().By(v));

        return this;
    }


    public Tween by(string property_, double v)
    {
        _propertyList.Add(new DoublePropertyData(_element, property_, _equations).From().By(v));

        return this;
    }

    public Tween by(string property_, Vector2 v)
    {
        _propertyList.Add(new Vector2PropertyData(_element, property_, _equations).From().By(v));

        return this;
    }

    public Tween by(string property_, Vector3 v)
    {
        _propertyList.Add(new Vector3PropertyData(_element, property_, _equations).From().By(v));

        return this;
    }

    public Tween by(string property_, Vector4 v)
    {
        _propertyList.Add(new Vector4PropertyData(_element, property_, _equations).From().By(v));

        return this;
    }

    public Tween by(string property_, Rect v)
    {
        _propertyList.Add(new RectPropertyData(_element, property_, _equations).From().By(v));

        return this;
    }

    public Tween by(string property_, Color v)
    {
        _propertyList.Add(new ColorPropertyData(_element, property_, _equations).From().By(v));
        return this;
    }

    /// <summary>
    /// Only the animators are removed; timing, state and callbacks stay.
    /// </summary>
    public Tween clearPropertys()
    {
        _propertyList.Clear();
        return this;
    }

    /// <summary>
    /// Hook for subclasses to remap elapsed time before it reaches the animators; here it passes
    /// time through unchanged.
    /// </summary>
    protected virtual float timeTransform(float curr_time)
    {
        return curr_time;
    }

    /// <summary>
    /// Returns true only on the frame where the clock crosses from at or below zero to above zero,
    /// e.g. _curTime -0.1 with delta 0.2, and sets Playing; it reads the clock without advancing
    /// it, so animate must still add the same delta.
    /// </summary>
    public bool start(float deltaTime)
    {
        if (_curTime <= 0.0f && _curTime + deltaTime > 0.0f)
        {
            _state = STATE.Playing;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true once _curTime reaches _time; it does not write the final values itself, which
    /// finished does.
    /// </summary>
    public virtual bool animate(float deltaTime)
    {
        // A paused tween keeps its time, so resuming continues from the same point.
        if (_state == STATE.Pausing)
            return false;

        if (_state == STATE.Finished)
            throw(new Exception("_state == STATE.Finished"));

        _curTime += deltaTime;

        // Still inside the delay: nothing is written to the target.
        if (_curTime <= 0.0f)
            return false;

        if (_curTime < _time)
        {
            float currTime = timeTransform(_curTime);

            foreach (var pd in _propertyList)
            {
                // Each animator gets the transformed time with a range of 0 to _time, so
                // subclasses change direction or speed only through timeTransform.
                pd.onTransition(currTime, 0, _time);
            }

            return false;
        }

        return true;
    }

    // Tween is finished.
    public virtual bool finished()
    {
        _state = STATE.Finished;

        foreach (var pd in _propertyList)
        {
            pd.setDestValueToElement();
        }
        
        return true;
    }

}
