/*
 * Fades the logo's material tint alpha to zero after showTime seconds, or at once on touch, and
 * then hides the logo.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
    public float showTime = 2;
    public float hideTime = 0.5f;
    bool tweening = false;

    void Start() {
        tween(showTime);
    }

    void onTouchDown(Touch touch) {
        // Once the fade has started, touches are ignored; before that, a touch re-creates the fade
        // with no delay.
        if(tweening) return;
        tween(0);
        UIManager.singleton.playClickSound();
    }

    void tween(float delay) {
        Tween tween = new Tween(new MatWrapper(this, "_TintColor"), hideTime, delay, Equations.outCubic);
        tween.to("a", 0);
        UIManager.tweener.addTweenRemoveLast(this, tween);
        tween.onStart = delegate() {
            tweening = true;
        };
        tween.onComplete = delegate() {
            GOUtil.visible(this, false);
        };
    }
}
