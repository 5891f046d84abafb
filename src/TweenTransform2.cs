/*
 * Plays a sequence of Transform tweens, one Info per step, on localPosition, localScale or
 * localEulerAngles, with the endpoints picked by index from vectors. play builds the Tween, passes
 * it to the UI or App tweener and advances currIndex; a following step marked synchronous starts
 * at once inside the same play call, while other steps are chained through onComplete. Start and
 * the touch, trigger and collision handlers call play when their bit in triggerEvent is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TweenTransform2 : MonoBehaviour
{
    /// <summary>
    /// Each name is turned into the property string by ToString, so it must match the Transform
    /// property it drives.
    /// </summary>
    public enum PropertyName
    {
        localPosition,
        localScale,
        localEulerAngles,

    }

    public enum TWEENER
    {
        UITweener,
        AppTweener,
    }

    /// <summary>
    /// Each member is a separate bit, so values can be combined and tested with &amp;.
    /// </summary>
    public enum TriggerEvent
    {
        playOnAwake = 0x00000001,
        onTouchDown = 0x00000002, 
        onTouchUpAsButton = 0x000000004,
        onTouchUp = 0x00000008,
        onTouchEnter = 0x00000010, 
        onTouchExit = 0x00000020,
        OnTriggerEnter = 0x00000040,
        OnTriggerExit = 0x00000080,
        OnCollisionEnter = 0x00000100,
        OnCollisionExit = 0x00000200,
    }

    [Serializable]
    public class Info : Tween.Info
    {
        public PropertyName propertyName;
        /// <summary>
        /// -1 selects a to or a from step as in TweenMaterial; both set gives fromTo.
        /// </summary>
        public int fromIndex = -1; 
        public int toIndex;
        /// <summary>
        /// Makes this step start together with the step before it instead of after it.
        /// </summary>
        public bool synchronous;
    };
    
    public Transform element;
    public TWEENER tweener;
    public TriggerEvent triggerEvent;
    public bool loop;
    public bool replayEnable = true;
    public bool playOneTween = true;
    public Info[] tweenInfos;
    public List<Vector3> vectors;
    int currIndex;


    void Awake()
    {
        if (element == null)
        {
            element = transform;
        }

        // Empty collections throw at load, so play can index them without checking length.
        if (vectors.Count == 0)
        {
            throw(new Exception("vectors.Count == 0"));
        }

        if (tweenInfos.Length == 0)
        {
            throw(new Exception("tweenInfos.Length == 0"));
        }
    }

    void play()
    {
        // Wraps to the first step only when replayEnable is set; otherwise a finished sequence
        // ignores triggers.
        if (currIndex >= tweenInfos.Length && replayEnable)
        {
            currIndex = 0;
        }
        if (currIndex >= tweenInfos.Length)
        {
            return;
        }


        Info info = tweenInfos[currIndex];
        Tween tween = new Tween(element, info);

        if (info.fromIndex == -1)
        {
            tween.to(info.propertyName.ToString(), vectors[info.toIndex]);
        }
        else if (info.toIndex == -1)
        {
            tween.from(info.propertyName.ToString(), vectors[info.fromIndex]);
        }
        else
        {
            tween.fromTo(info.propertyName.ToString(), vectors[info.fromIndex], vectors[info.toIndex]);
        }

        if (tweener == TWEENER.UITweener)
        {
            UIManager.tweener.addTween(info, tween);
        }
        else
        {
            App.tweener.addTween(info, tween);
        }

        ++currIndex;

        // Order of checks: the end of the list wins over synchronous, so a sync flag is never read
        // past the last step.
        if (currIndex >= tweenInfos.Length)
        {
            if (loop)
            {
                currIndex = 0;

                tween.onComplete = play;
            }
            
        }
        else if (!tweenInfos[currIndex].synchronous && !playOneTween)
        {
            tween.onComplete = play;
        }
        else if (tweenInfos[currIndex].synchronous)
        {
            play();
        }
    }

    void Start()
    {
        // Same bit test as the other handlers; several events can share one component.
        if ( (triggerEvent & TriggerEvent.playOnAwake) > 0) 
        {
            play();    
        }
    }
    

    private void onTouchDown(Touch touch)
    {
        if ( (triggerEvent & TriggerEvent.onTouchDown) > 0) 
        {
            play();    
        }
    }

    private void onTouchUpAsButton(Touch touch)
    {
        if ( (triggerEvent & TriggerEvent.onTouchUpAsButton) > 0) 
        {
            play();    
        }
    }

    private void onTouchUp(Touch touch)
    {
        if ( (triggerEvent & TriggerEvent.onTouchUp) > 0) 
        {
            play();    
        }
    }

    private void onTouchEnter(Touch touch)
    {
        if ( (triggerEvent & TriggerEvent.onTouchEnter) > 0) 
        {
            play();    
        }
    }

    private void onTouchExit(Touch touch)
    {
        if ( (triggerEvent & TriggerEvent.onTouchExit) > 0) 
        {
            play();    
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if ( (triggerEvent & TriggerEvent.OnTriggerEnter) > 0) 
        {
            play();    
        }
    }

    void OnTriggerExit(Collider other)
    {
        if ( (triggerEvent & TriggerEvent.OnTriggerExit) > 0) 
        {
            play();    
        }
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if ( (triggerEvent & TriggerEvent.OnCollisionEnter) > 0) 
        {
            play();   
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if ( (triggerEvent & TriggerEvent.OnCollisionExit) > 0) 
        {
            play();    
        }
    }

}
