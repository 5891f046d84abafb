/*
 * Plays a sequence of color tweens on a material, one Info per step, with the endpoints picked by
 * index from colors. play builds a Tween on the "color" property, hands it to the UI or App
 * tweener, advances currIndex and may chain the next step through onComplete. Start and the touch,
 * trigger and collision handlers each call play when their bit in triggerEvent is set, using the
 * flags declared by TweenTransform2.
 */
using UnityEngine;
using System;

public class TweenMaterial : MonoBehaviour
{
    public enum TWEENER
    {
        UITweener,
        AppTweener,
    }

    [Serializable]
    public class Info : Tween.Info
    {
        /// <summary>
        /// fromIndex -1 makes the step a to from the current color; toIndex -1 with a real
        /// fromIndex makes it a from; if both are -1 the to branch runs and colors[-1] throws.
        /// </summary>
        public int fromIndex = -1; 
        public int toIndex;
    };

    public Material element;
    public TWEENER tweener;
    public TweenTransform2.TriggerEvent triggerEvent;
    public bool loop;
    public bool replayEnable = true;
    public bool playOneTween = true;
    public Info[] tweenInfos;
    public Color[] colors;
    /// <summary>
    /// Index of the next step to play; it persists between triggers.
    /// </summary>
    int currIndex;


    void Awake()
    {
        if (element == null)
        {
            // Falls back to this object's renderer material, which Unity returns as a per-renderer
            // instance.
            element = GetComponent<Renderer>().material;
        }

        // Empty arrays throw at load, so play can index them without checking length.
        if (colors.Length == 0)
        {
            throw(new Exception("colors.Length == 0"));
        }

        if (tweenInfos.Length == 0)
        {
            throw(new Exception("tweenInfos.Length == 0"));
        }
    }

    void play()
    {
        // When every step has played, replayEnable wraps back to the first; otherwise further
        // triggers do nothing.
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
            tween.to("color", colors[info.toIndex]);
        }
        else if (info.toIndex == -1)
        {
            tween.from("color", colors[info.fromIndex]);
        }
        else
        {
            tween.fromTo("color", colors[info.fromIndex], colors[info.toIndex]);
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

        // After the last step, loop resets the index and replays from the start when it completes;
        // before that, playOneTween false chains the next step. For example, three steps with
        // playOneTween false and loop false play 0, 1, 2 in turn and stop, and the next trigger
        // restarts at 0 only if replayEnable is set.
        if (currIndex >= tweenInfos.Length)
        {
            if (loop)
            {
                currIndex = 0;

                tween.onComplete = play;
            }
            
        }
        else if (!playOneTween)
        {
            tween.onComplete = play;
        }
    }

    void Start()
    {
        // A bitwise test, so one component can respond to several events at once.
        if ( (triggerEvent & TweenTransform2.TriggerEvent.playOnAwake) > 0) 
        {
            play();    
        }
    }
    

    /// <summary>
    /// The touch handlers take a Touch, are not called anywhere in this class, and use the same bit
    /// test.
    /// </summary>
    private void onTouchDown(Touch touch)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.onTouchDown) > 0) 
        {
            play();    
        }
    }

    private void onTouchUpAsButton(Touch touch)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.onTouchUpAsButton) > 0) 
        {
            play();    
        }
    }

    private void onTouchUp(Touch touch)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.onTouchUp) > 0) 
        {
            play();    
        }
    }

    private void onTouchEnter(Touch touch)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.onTouchEnter) > 0) 
        {
            play();    
        }
    }

    private void onTouchExit(Touch touch)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.onTouchExit) > 0) 
        {
            play();    
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.OnTriggerEnter) > 0) 
        {
            play();    
        }
    }

    void OnTriggerExit(Collider other)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.OnTriggerExit) > 0) 
        {
            play();    
        }
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.OnCollisionEnter) > 0) 
        {
            play();   
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if ( (triggerEvent & TweenTransform2.TriggerEvent.OnCollisionExit) > 0) 
        {
            play();    
        }
    }

}
