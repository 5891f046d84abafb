/*
 * Runs a second tween in lockstep with this one, advancing both by the same delta and returning
 * only the base tween's result.
 */
using UnityEngine;

public class DoubleTweens : Tween{
    public Tween tween2;

    public DoubleTweens(object element, Tween.Info info)
        : base(element, info)
    {
    }
    public DoubleTweens(Tween.Info1 info)
        : base(info)
    {
    }

    //  默认属性为局部变量
    public DoubleTweens(object element, float time_, float delay_, Equations.Function transition_)
        : base(element, time_, delay_, transition_)
    {
    }
    //  默认属性为局部变量
    public DoubleTweens(object element, Equations.Function transition_)
        : base(element, transition_)
    {
    }
    //  默认属性为局部变量
    public DoubleTweens(object element)
        : base(element)
    {
    }

    public override bool animate( float deltaTime )
    {
        bool bRet = base.animate(deltaTime);
        // tween2 must be assigned before the first animate call; its result is ignored.
        tween2.animate(deltaTime);

        return bRet;
    }
}
