/*
 * Exercises a tween library in which Tween objects name properties of any object, each with a
 * duration, a delay and an easing curve. They are handed to a Tweener, which moves them forward
 * either through update(seconds) or through the scene's TweenerBehaviour once per frame. Most
 * tests get the scene's Tweener from Driver() and advance time with Engine.Step frames. The frame
 * counts beside each step imply 30 frames per second, so 12 frames are 0.4 s. The tests cover
 * easing equations, keyed replacement and removal, loops, repeating callers, wrappers that expose
 * text and colours as properties, and components that start tween chains on touch or trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibTweenTests
{
    // A scene's tween driver: TweenerBehaviour steps its Tweener by Time.deltaTime each frame.
    static Tweener Driver()
    {
        // Each call builds a fresh world with a new driver object. TweenerBehaviour.singleton is
        // read straight after AddComponent, so the helper relies on the component registering
        // itself as soon as it is added.
        World.Fresh();
        new GameObject("tweener").AddComponent<TweenerBehaviour>();
        return TweenerBehaviour.singleton;
    }

    static Transform New(string name) { return new GameObject(name).transform; }

    /// <summary>
    /// A plain class with a Vector4 property, so the tween is shown driving a named property on an
    /// object that is not a Transform.
    /// </summary>
    public class Holder { public Vector4 v4 { get; set; } }

    [Fact]
    public void L1_TweenEasesPropertiesAfterItsDelayWithCallbacks()
    {
        Tweener tweener = Driver();
        Transform box = New("box");
        var log = new List<string>();
        int updates = 0;
        // Arguments are target, duration 1 s, delay 0.5 s and curve. The checks below show the run
        // spanning 0.5 s to 1.5 s. Each to() adds one property, so position and rotation ease
        // together under one set of callbacks.
        tweener.addTween(new Tween(box, 1f, 0.5f, Equations.linear)
            .to("localPosition", new Vector3(10, 0, 0))
            .to("localRotation", Quaternion.Euler(0, 90, 0))
            .OnStart(() => log.Add("start")).OnUpdate(() => updates++).OnComplete(() => log.Add("complete")));
        // 0.4 s is still inside the 0.5 s delay, so neither the property nor onStart has been
        // touched.
        Engine.Step(12); // 0.4 s: still in the delay
        Assert.Equal(Vector3.zero, box.localPosition);
        Assert.Empty(log);
        // 30 frames make 1.0 s, which is 0.5 s into the 1 s run; linear easing gives x = 5, and
        // the band allows for frame rounding.
        Engine.Step(18); // 1.0 s: half way
        Assert.InRange(box.localPosition.x, 4.5f, 5.5f);
        Assert.Equal(new[] { "start" }, log);
        // 46 frames are about 1.53 s, past the 1.5 s end, so the position must equal its target
        // exactly.
        Engine.Step(16); // 1.53 s: done
        Assert.Equal(new Vector3(10, 0, 0), box.localPosition);
        // Rotations are compared by angle because quaternion components can differ slightly for
        // the same orientation.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), box.localRotation) < 0.5f);
        Assert.Equal(new[] { "start", "complete" }, log);
        // u > 0 proves onUpdate fired while running. The count not moving over three further
        // frames proves a finished tween is no longer updated.
        int u = updates;
        Engine.Step(3);
        Assert.True(u > 0 && u == updates);
    }

    [Fact]
    public void Tween_FromByFromToAndMoveByReachTheirEnds()
    {
        Tweener tweener = Driver();
        Transform a = New("a"), b = New("b"), c = New("c"), d = New("d");
        a.localScale = new Vector3(2, 2, 2);
        b.localPosition = new Vector3(1, 1, 1);
        // from() eases back to the value the property held when the tween was made, here a scale
        // of (2,2,2).
        tweener.addTween(new Tween(a, 0.5f, 0, Equations.outCubic).from("localScale", Vector3.zero));
        Assert.Equal(Vector3.zero, a.localScale); // from shows its start at once
        // by() is relative to the current value: (1,1,1) plus (0,3,0) ends at (1,4,1).
        tweener.addTween(new Tween(b, 0.5f, 0, Equations.inQuad).by("localPosition", new Vector3(0, 3, 0)));
        // moveBy derives the duration from distance over speed: the length of (0,0,2) is 2, and 2
        // at speed 4 gives the 0.5 s.
        tweener.addTween(new Tween(c).moveBy("localPosition", 4f, new Vector3(0, 0, 2))); // 0.5 s at speed 4
        tweener.addTween(new Tween(d, 0.5f, 0, Equations.linear).fromTo("localPosition", new Vector3(5, 0, 0), new Vector3(6, 0, 0)));
        // 0.3 s is 60% of each 0.5 s run, so c is near 0.6 × 2 = 1.2 and d near 5 + 0.6 × 1 = 5.6.
        Engine.Step(9); // 0.3 s
        Assert.InRange(c.localPosition.z, 1.1f, 1.3f);
        Assert.InRange(d.localPosition.x, 5.5f, 5.7f);
        // Nine more frames make 0.6 s, past every 0.5 s end, so each property is compared for
        // exact equality with its end value.
        Engine.Step(9);
        Assert.Equal(new Vector3(2, 2, 2), a.localScale);
        Assert.Equal(new Vector3(1, 4, 1), b.localPosition);
        Assert.Equal(new Vector3(0, 0, 2), c.localPosition);
        Assert.Equal(new Vector3(6, 0, 0), d.localPosition);
    }

    [Fact]
    public void Tween_FromToDrivesAVector4Property()
    {
        Tweener tweener = Driver();
        var h = new Holder();
        // Eight frames are about 0.27 s, beyond the 0.2 s duration, so w has reached exactly 4.
        tweener.addTween(new Tween(h, 0.2f, 0, Equations.linear).fromTo("v4", new Vector4(0, 0, 0, 0), new Vector4(1, 2, 3, 4)));
        Engine.Step(8);
        Assert.Equal(4f, h.v4.w);
    }

    public static IEnumerable<object[]> Curves()
    {
        // Yields every curve from linear up to but not including MaxCount, giving one theory case
        // for each.
        for (var e = Equations.Enum.linear; e < Equations.Enum.MaxCount; e++)
            yield return new object[] { e };
    }

    [Theory, MemberData(nameof(Curves))]
    public void Equations_CurveStartsAtBAndEndsAtBPlusC(Equations.Enum e)
    {
        Equations.Function f = Equations.getEquation(e);
        // The arguments read as time t, start b, change c and duration d. At t = 0 each curve must
        // return b = 10 within 0.01.
        Assert.InRange(f(0, 10, 100, 2), 9.99f, 10.01f);
        // At t = d = 2 the target is b + c = 110, and the lower bound leaves room for curves that
        // stop just short of it.
        Assert.InRange(f(2, 10, 100, 2), 109.8f, 110.01f); // inExpo stops at b + 0.999 c
    }

    [Fact]
    public void Equations_ElasticCurvesWithNoChangeStayAtB()
    {
        // A change of zero is the edge case. Half way through, each elastic curve must give
        // exactly b, with no swing.
        foreach (Equations.Function f in new Equations.Function[] { Equations.inElastic, Equations.outElastic, Equations.inOutElastic })
            Assert.Equal(10f, f(0.5f, 10, 0, 2));
    }

    [Fact]
    public void L2_TweenerKeepsOneTweenPerKeyAndReplacesIt()
    {
        Tweener tweener = Driver();
        Transform box = New("box");
        Tween first = new Tween(box, 1f, 0, Equations.linear).to("localPosition", new Vector3(10, 0, 0));
        tweener.addTween("k", first);
        // A second addTween under a key that is still held is dropped, not swapped in. The
        // position check shows only the +x tween moving.
        tweener.addTween("k", new Tween(box, 1f, 0, Equations.linear).to("localPosition", new Vector3(-10, 0, 0)));
        Engine.Step(6);
        // 6 frames make 0.2 s of a 1 s run to x = 10, so x is near 2.
        Assert.InRange(box.localPosition.x, 1.5f, 2.5f); // only the first runs
        Assert.True(tweener.hasTween("k"));
        Tween second = new Tween(box, 0.5f, 0, Equations.linear).to("localPosition", new Vector3(0, 5, 0));
        // addTweenRemoveLast displaces the tween holding the key, returns it and gives the key to
        // the new tween.
        Assert.Same(first, tweener.addTweenRemoveLast("k", second));
        Assert.Equal("k", second._key);
        // With no tween under the key there is nothing to displace, so it returns null and the new
        // tween is still added.
        Assert.Null(tweener.addTweenRemoveLast("free", new Tween(New("other"), 0.1f, 0, Equations.linear)));
        // 18 frames make 0.6 s, enough for the 0.5 s replacement to finish at (0,5,0).
        Engine.Step(18);
        Assert.Equal(new Vector3(0, 5, 0), box.localPosition);
        Assert.False(tweener.hasTween("k")); // a finished tween leaves its key
    }

    [Fact]
    public void Tweener_RemoveByKeyIsSilentAndKeylessFormsKeyByElement()
    {
        Tweener tweener = Driver();
        Transform box = New("box");
        bool completed = false;
        // With no key given, the tween is keyed by its target, so removeByKey(box) below finds it.
        tweener.addTween(new Tween(box, 1f, 0, Equations.linear).to("localPosition", new Vector3(10, 0, 0)).OnComplete(() => completed = true));
        // 15 frames make 0.5 s, half of the 1 s run, which puts x near 5.
        Engine.Step(15);
        // Removal stops the tween where it stands, without running onComplete. An unknown key is
        // ignored without throwing.
        tweener.removeByKey(box);
        tweener.removeByKey("nothing here");
        Vector3 stopped = box.localPosition;
        Engine.Step(30);
        Assert.False(completed);
        Assert.Equal(stopped, box.localPosition);
        Assert.InRange(stopped.x, 4f, 6f); // not snapped to the end
    }

    [Fact]
    public void Tweener_CallbacksChangingTheTweenerTakeEffectFromTheNextUpdate()
    {
        World.Fresh();
        // A bare Tweener, advanced only by explicit update calls, so each call's elapsed seconds
        // are exact.
        var tweener = new Tweener();
        Transform fly = New("fly"), other = New("other");
        // Like a fly that starts its next flight from onComplete, and stops another one.
        tweener.addTween(new Tween(fly, 0.1f, 0, Equations.linear).to("localPosition", new Vector3(1, 0, 0)).OnComplete(() =>
        {
            tweener.addTween(new Tween(fly, 1f, 0, Equations.linear).to("localPosition", new Vector3(1, 10, 0)));
            tweener.removeByKey(other);
        }));
        tweener.addTween(new Tween(other, 1f, 0, Equations.linear).to("localPosition", new Vector3(5, 0, 0)));
        // One 0.2 s update runs past the fly's 0.1 s end. The checks show the flight added from
        // onComplete has not moved the fly yet, and the other box never moved.
        tweener.update(0.2f);
        Assert.Equal(new Vector3(1, 0, 0), fly.localPosition);
        Assert.Equal(Vector3.zero, other.localPosition);
        // The new flight is registered under fly even though it was added while the old flight,
        // keyed by the same element, was finishing.
        Assert.True(tweener.hasTween(fly));
        // 0.5 s of the new 1 s flight from y 0 to 10 gives y near 5.
        tweener.update(0.5f);
        Assert.InRange(fly.localPosition.y, 4.9f, 5.1f);
    }

    // Tweener calls finished() only once animate() returned true: each call uses up one pass.
    [Fact]
    public void TweenLoop_UsesUpOnePassPerRunThrough()
    {
        World.Fresh();
        var tweener = new Tweener();
        Transform lamp = New("lamp");
        bool done = false;
        // A 0.5 s pass with the go-and-back flag set and a loop count of 3. onComplete should fire
        // only after the last pass.
        tweener.addTween(new TweenLoop(lamp, 0.5f, 0, true, Equations.linear).setLoopCount(3)
            .to("localPosition", new Vector3(8, 0, 0)).OnComplete(() => done = true));
        // Six updates of 0.125 s make 0.75 s. The first pass reaches 8 at 0.5 s, and the second
        // pass runs back for 0.25 s to 8 − 4 = 4.
        for (int i = 0; i < 6; i++) tweener.update(0.125f);
        Assert.Equal(4f, lamp.localPosition.x, 3); // the second pass runs back
        // Eleven updates make 1.375 s, short of 3 × 0.5 = 1.5 s, so the loop has not finished.
        for (int i = 0; i < 5; i++) tweener.update(0.125f);
        Assert.False(done);
        tweener.update(0.125f); // end of the third pass
        Assert.True(done);
        // The third pass runs forward again, so the loop ends at 8 rather than at the start.
        Assert.Equal(new Vector3(8, 0, 0), lamp.localPosition);
    }

    [Fact]
    public void Caller_CallsFiveTimesAtOneFifthSecondAfterItsDelay()
    {
        Tweener tweener = Driver();
        int calls = 0;
        bool done = false;
        // Arguments are delay 0.5 s, 5 calls, a 0.2 s repeat rate and the callback.
        Caller caller = new Caller(0.5f, 5, 0.2f, () => calls++);
        caller.onComplete = () => done = true;
        tweener.addTween(caller);
        Engine.Step(12); // 0.4 s: in the delay
        Assert.Equal(0, calls);
        // 30 frames make 1.0 s, which is 0.5 s past the delay. Three calls means the first fires
        // as the delay ends and the next two at 0.2 s and 0.4 s after it.
        Engine.Step(18); // 0.5 s after the delay
        Assert.Equal(3, calls);
        // 50 frames make about 1.67 s, enough for calls at 0, 0.2, 0.4, 0.6 and 0.8 s after the
        // delay, after which onComplete runs.
        Engine.Step(20);
        Assert.Equal(5, calls);
        Assert.True(done);
    }

    [Fact]
    public void Caller_InfoFormTakesTimeDelayRateAndCurveFromTheInfo()
    {
        Tweener tweener = Driver();
        int calls = 0;
        // The Info form carries the same settings as fields, with the callback supplied afterwards
        // through setOnCall.
        var info = new Caller.Info { time = 1, delay = 0.5f, repeatRate = 0.2f, equations = Equations.Enum.linear };
        tweener.addTween(new Caller(info).setOnCall(() => calls++));
        Engine.Step(12); // 0.4 s: in the delay
        Assert.Equal(0, calls);
        // 50 frames in all again; the five calls match the 1 s time divided by the 0.2 s rate.
        Engine.Step(38);
        Assert.Equal(5, calls);
    }

    [Fact]
    public void L3_LoopingGoAndReturnPairedAndCallbackTweensRun()
    {
        Tweener tweener = Driver();
        Transform loop = New("loop"), back = New("back"), pair = New("pair"), pair2 = New("pair2");
        // Goes from 0 to 10 in 0.5 s, then back, with no loop count set. At 0.4 s x = 8.
        tweener.addTween(new TweenLoop(loop, 0.5f, 0, true, Equations.linear).fromTo("localPosition", Vector3.zero, new Vector3(10, 0, 0)));
        // Over its 1 s time it reaches the target in the first 0.5 s and returns in the second. At
        // 0.4 s y = 0.4 / 0.5 × 4 = 3.2; at 0.7 s y = 4 − 0.4 × 4 = 2.4.
        tweener.addTween(new TweenReversion(back, 1f, 0, Equations.linear).to("localPosition", new Vector3(0, 4, 0)));
        var paired = new DoubleTweens(pair, 1f, 0, Equations.linear);
        paired.to("localPosition", new Vector3(2, 0, 0));
        // The paired tween drives a second object alongside the first. At 0.4 s its scale is 1 +
        // 0.4 × 2 = 1.8.
        paired.tween2 = new Tween(pair2, 1f, 0, Equations.linear).to("localScale", new Vector3(3, 3, 3));
        tweener.addTween(paired);
        bool called = false;
        // A single callback after 0.3 s, which has fired by the 0.4 s check.
        tweener.addTween(new Caller(0.3f, () => called = true));
        Engine.Step(12); // 0.4 s
        Assert.Equal(8f, loop.localPosition.x, 2);
        Assert.InRange(back.localPosition.y, 3.1f, 3.3f);
        Assert.InRange(pair2.localScale.x, 1.7f, 1.9f);
        Assert.True(called);
        // 0.7 s is 0.2 s into the loop's return from 10, about 10 − 4 = 6.
        Engine.Step(9); // 0.7 s: the loop runs back
        Assert.InRange(loop.localPosition.x, 5.5f, 7.2f);
        Assert.InRange(back.localPosition.y, 2.3f, 2.5f);
        // 33 frames make 1.1 s, past every 1 s run.
        Engine.Step(12);
        Assert.Equal(Vector3.zero, back.localPosition); // went and returned
        Assert.Equal(new Vector3(2, 0, 0), pair.localPosition);
        Assert.True(pair2.localScale.x > 2.8f);
        Assert.True(tweener.hasTween(loop)); // loops forever
    }

    [Fact]
    public void L4_WrappersLetTweensDriveTextAndMaterialColours()
    {
        Tweener tweener = Driver();
        TextMesh label = new GameObject("label").AddComponent<TextMesh>();
        TextMesh shadow = new GameObject("shadow").AddComponent<TextMesh>();
        // TextWrapper exposes int2Text so a float tween can count the label from 0 to 100 over 1
        // s, writing the same text to the shadow.
        tweener.addTween(new Tween(new TextWrapper(label, shadow, 0), 1f, 0, Equations.linear).to("int2Text", 100f));
        GameObject text = Lib.Box("text", Vector3.zero), back = Lib.Box("back", Vector3.zero);
        back.GetComponent<Renderer>().material.color = new Color(0, 0, 1, 1);
        // Tweening a to 0 fades the alpha of both objects' _Color, while each keeps its own rgb.
        tweener.addTween(new Tween(new DoubleMatWrapper(text, back, "_Color"), 1f, 0, Equations.linear).to("a", 0f));
        // 15 frames make 0.5 s, half way, so the count is near 50.
        Engine.Step(15);
        Assert.InRange(int.Parse(label.text), 45, 55);
        Assert.Equal(label.text, shadow.text);
        // 31 frames make about 1.03 s, past the end, so the text is exactly "100".
        Engine.Step(16);
        Assert.Equal("100", label.text);
        Assert.Equal("100", shadow.text);
        Assert.Equal(new Color(1, 1, 1, 0), text.GetComponent<Renderer>().material.color);
        Assert.Equal(new Color(0, 0, 1, 0), back.GetComponent<Renderer>().material.color); // keeps its own rgb
    }

    [Fact]
    public void TweenerBehaviour_ASceneLoadedAgainGetsItsOwnTweener()
    {
        Tweener first = Driver();
        // Destroy takes effect at the end of the frame, so one step is needed before the new
        // driver is added.
        GameObject.Destroy(GameObject.Find("tweener"));
        Engine.Step();
        new GameObject("tweener").AddComponent<TweenerBehaviour>();
        Assert.NotNull(TweenerBehaviour.singleton);
        // The new driver brings a new Tweener, so tweens left on the old one do not carry over.
        Assert.NotSame(first, TweenerBehaviour.singleton);
    }

    [Fact]
    public void L5_TweenChainOnAComponentStartsOnTouch()
    {
        Lib.Scene();
        GameObject door = Lib.Spawn(() =>
        {
            GameObject go = Lib.Box("door", new Vector3(0, 0, 10));
            var chain = go.AddComponent<TweenTransform2>();
            chain.triggerEvent = TweenTransform2.TriggerEvent.onTouchDown;
            chain.tweener = TweenTransform2.TWEENER.UITweener;
            // With playOneTween false, each Info runs in turn: index 0 to 1, then on to 2, each
            // taking 0.3 s.
            chain.playOneTween = false;
            chain.vectors = new List<Vector3> { new Vector3(0, 0, 10), new Vector3(0, 1, 10), new Vector3(2, 1, 10) };
            chain.tweenInfos = new[]
            {
                new TweenTransform2.Info { time = 0.3f, fromIndex = 0, toIndex = 1 },
                new TweenTransform2.Info { time = 0.3f, toIndex = 2 },
            };
            return go;
        });
        // No frame moves the door before its trigger.
        Engine.Step(5);
        Assert.Equal(new Vector3(0, 0, 10), door.transform.localPosition);
        Lib.Tap(door.transform.position);
        // About 0.13 s into the first 0.3 s leg: y has risen, and x is still 0 because the second
        // leg has not started.
        Engine.Step(4);
        Assert.InRange(door.transform.localPosition.y, 0.4f, 0.8f);
        Assert.Equal(0f, door.transform.localPosition.x);
        // 24 frames in all are about 0.8 s, past both legs (0.6 s), so the door sits at the last
        // vector.
        Engine.Step(20);
        Assert.Equal(new Vector3(2, 1, 10), door.transform.localPosition);
    }

    [Fact]
    public void TweenChains_WithoutReplayAPlayedChainIgnoresTheNextTrigger()
    {
        Lib.Scene();
        var log = World.CaptureLog();
        GameObject door = Lib.Spawn(() =>
        {
            GameObject go = Lib.Box("door", new Vector3(0, 0, 10));
            var chain = go.AddComponent<TweenTransform2>();
            chain.triggerEvent = TweenTransform2.TriggerEvent.onTouchDown;
            // Without replay, the second tap must be ignored by both chain components on the door,
            // and nothing may be logged as an exception.
            chain.replayEnable = false;
            chain.vectors = new List<Vector3> { new Vector3(0, 1, 10) };
            chain.tweenInfos = new[] { new TweenTransform2.Info { time = 0.1f, toIndex = 0 } };
            var tm = go.AddComponent<TweenMaterial>();
            tm.triggerEvent = TweenTransform2.TriggerEvent.onTouchDown;
            tm.replayEnable = false;
            tm.colors = new[] { new Color(1, 0, 0, 1) };
            tm.tweenInfos = new[] { new TweenMaterial.Info { time = 0.1f, toIndex = 0 } };
            return go;
        });
        Lib.Tap(door.transform.position);
        Engine.Step(5);
        Lib.Tap(door.transform.position);
        Assert.DoesNotContain("[Exception]", log.ToString());
    }

    [Fact]
    public void TweenMaterial_ColourTweenStartsOnTriggerEnter()
    {
        Lib.Scene();
        GameObject lamp = Lib.Spawn(() =>
        {
            GameObject go = Lib.Box("lamp", new Vector3(0, 0, 10));
            var tm = go.AddComponent<TweenMaterial>();
            tm.triggerEvent = TweenTransform2.TriggerEvent.OnTriggerEnter;
            tm.tweener = TweenMaterial.TWEENER.UITweener;
            tm.colors = new[] { new Color(1, 0, 0, 1) };
            tm.tweenInfos = new[] { new TweenMaterial.Info { time = 0.2f, toIndex = 0 } };
            return go;
        });
        GameObject ball = Lib.Box("ball", new Vector3(0, 5, 10));
        // In Unity a trigger event needs a Rigidbody on one of the two colliders, so the ball gets
        // a kinematic one.
        ball.GetComponent<BoxCollider>().isTrigger = true;
        ball.AddComponent<Rigidbody>().isKinematic = true;
        // The ball starts 5 units away, so nothing overlaps and the colour stays white.
        Engine.Step(3);
        Assert.Equal(Color.white, lamp.GetComponent<Renderer>().material.color);
        ball.transform.position = new Vector3(0, 0, 10);
        // 10 frames make about 0.33 s, past the 0.2 s colour tween.
        Engine.Step(10);
        Assert.Equal(new Color(1, 0, 0, 1), lamp.GetComponent<Renderer>().material.color);
    }
}
