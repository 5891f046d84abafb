/*
 * Overridable enter, exit and stay hooks for TActor; by default onStay returns false.
 */
using UnityEngine;

public class Trigger<TActor> : MonoBehaviour{    
    public virtual void onEnter(TActor a)
    {
    }

    public virtual void onExit(TActor a)
    {
    }

    public virtual bool onStay(TActor a)
    {
        return false;
    }
}
