/*
 * Animation for list items, driving its own Tweener from Update. Start parks the item at
 * fadeoutPos on x. fadein only turns the renderers on; fadeout slides to fadeoutPos in 0.1 seconds
 * and hides the renderers when done, and move slides to a position in 0.2 seconds.
 */
using UnityEngine;

public class ItemFadeAnimation : TouchAnimation {
    public float fadeinPos;
    public float fadeoutPos;

    Tweener tweener = null;
    void Awake() {
        tweener = new Tweener();
    }

    public void Start() {
        var p = transform.localPosition;
        p.x = fadeoutPos;
        transform.localPosition = p;

    }

    void Update() {
        tweener.update(Time.deltaTime);
    }

    public override void fadein(FaceState state) {
        visible = true;
    }

    public override void fadeout(FaceState state) {
        var ptarget = transform.localPosition;
        var list3d = transform.parent.GetComponent<List3d>();
        // The y axis is used only when the parent List3d has _XorY false; with no List3d, or _XorY
        // true, the item slides on x.
        if (list3d && list3d._XorY == false)
            ptarget.y = fadeoutPos;
        else
            ptarget.x = fadeoutPos;

        var tween = new Tween(transform, 0.1f, 0.0f, Equations.linear);
        tween.to("localPosition", ptarget);
        tweener.addTweenRemoveLast(tween);
        tween.onComplete = delegate() {
            visible = false;
        };
    }

    public override void move(Vector3 pos) {
        var tween = new Tween(transform, 0.2f, 0.0f, Equations.linear);
        tween.to("localPosition", pos);
        tweener.addTweenRemoveLast(tween);
    }

    public bool visible {
        get { return GetComponent<Renderer>().enabled; }
        set {
            GetComponent<Renderer>().enabled = value;

            var renders = GetComponentsInChildren<Renderer>();
            foreach (var r in renders) {
                r.GetComponent<Renderer>().enabled = value;
            }
        }
    }
}
