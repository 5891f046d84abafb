/*
 * Repeats a tween by overriding finished: reaching the end rewinds the clock to 0 instead of
 * stopping, and when reversion is set each completed pass flips the direction that timeTransform
 * presents to the animators. A loopCount of -1 repeats without end; otherwise each finished call
 * counts down, and at zero the properties are set to an end value and true is returned.
 */
using UnityEngine;

public class TweenLoop : Tween
{
    [System.Serializable]
    public class Info : Tween.Info
    {
        public bool reversion;
    };

    [System.Serializable]
    public class Info1 : Tween.Info1
    {
        public bool reversion;
    };

    public bool reversion;
    public int loopCount = -1;
    /// <summary>
    /// Toggled after each completed pass when reversion is on; timeTransform reads it.
    /// </summary>
    bool isReversion = false;

    public TweenLoop(object element, float time_, float delay, bool reversion_, Equations.Function transition) : base(element, time_, delay, transition)
    {
        reversion = reversion_;
    }

    public TweenLoop(object element, Info info) : base(element, info)
    {
        reversion = info.reversion;
    }

    public TweenLoop(Info1 info) : base(info)
    {
        reversion = info.reversion;
    }

    protected override float timeTransform(float curr_time_)
    {
        float result = 0.0f;

        if (reversion && isReversion)
        {
            // A reversed pass feeds the animators mirrored time: _time 2 and elapsed 0.5 become
            // 1.5.
            result = _time - curr_time_;
        }
        else
        {
            result = curr_time_;   
        }

        return result;
    }

    public override bool finished()
    {
        // Rewinds only when the full duration has elapsed.
        if (_curTime >= _time)
        {
            _curTime = 0.0f;

            if (reversion)
            {
                isReversion = !isReversion;    
            }
            
        }

        // -1 returns before the decrement, so endless loops never count down; any other negative
        // value falls to zero or below on the first call and ends the loop.
        if (loopCount == -1)
        {
            return false;
        }

        loopCount -= 1;

        if (loopCount <= 0)
        {
            // isReversion has already been flipped for the pass just ended. With reversion and
            // loopCount 2, the first call leaves it true and returns false, the second sets it
            // false, and start values are written; without reversion it stays false, so start
            // values are written.
            if (isReversion)
            {
                foreach (var pd in _propertyList)
                {
                    pd.setDestValueToElement();
                }    
            }
            else
            {
                foreach (var pd in _propertyList)
                {
                    pd.setStartValueToElement();
                }    
            }
            return true;
        }

        return false;
    }

    // -1 = loop forever
    public TweenLoop setLoopCount(int c)
    {
        loopCount = c;
        return this;
    }
    
}
