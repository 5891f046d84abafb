/*
 * Exercises the 3D UI widgets: buttons, toggles, tabs, lists, rings, sliders, a stick, text
 * fields, logs, layout helpers and a message box. Most widgets report by sending a named message
 * to the object in onHandleObjct, or up the hierarchy when it is unset. The tests read a
 * LibProbe's calls for the message names in order and its arg for the latest argument. Input goes
 * through Lib.Tap, Lib.Drag and Engine.Touch at world points turned into pixels by Lib.Px, and
 * time passes with Engine.Step frames at the 30 per second the tween tests imply. Setup that a
 * component must see before it starts goes inside a Lib.Spawn factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LibWidgetTests
{
    static LibProbe Probe() { return new GameObject("handler").AddComponent<LibProbe>(); }

    [Fact]
    public void L6_ButtonsCallTheirHandlerByName()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        Button3d play = Lib.Box("play", new Vector3(-2, 0, 10)).AddComponent<Button3d>();
        play.onHandleObjct = probe;
        LibProbe menu = new GameObject("menu").AddComponent<LibProbe>();
        // help is parented under menu, so its click reaches menu's probe and not the probe that
        // play uses.
        Button3d help = Lib.Box("help", new Vector3(2, 0, 10), menu.transform).AddComponent<Button3d>(); // no handler: up the hierarchy
        Lib.Tap(play.transform.position);
        Assert.Same(play, probe.arg);
        Lib.Tap(help.transform.position);
        Assert.Same(help, menu.arg);
        Nbutton share = new GameObject("share").AddComponent<Nbutton>();
        share.onHandleObjct = probe;
        // Calling the NGUI-facing method directly stands in for an NGUI click.
        share.onClick_Item(); // what NGUI's click list calls
        // One onClick comes from play's tap and one from share, while help's click went only to
        // menu.
        Assert.Equal(new[] { "onClick", "onClick" }, probe.calls);
        Assert.Same(share, probe.arg);
        Assert.Equal(new[] { "onClick" }, menu.calls);
    }

    [Fact]
    public void Toggles_FlipAndReportTheirState()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        NChangeButton music = new GameObject("music").AddComponent<NChangeButton>();
        Texture on = new Texture(), off = new Texture();
        music.m_ChangeEnable = on;
        music.m_ChangeDisable = off;
        // The click swaps m_Texture.mainTexture, so the UITexture must exist before the first
        // click.
        music.m_Texture = music.gameObject.AddComponent<UITexture>();
        music.onHandleObjct = probe;
        // The toggle starts selected, so the first click deselects it and shows the disable
        // texture.
        music.OnClickChange_Item();
        Assert.False(music.isSelect);
        Assert.Same(off, music.m_Texture.mainTexture);

        NSlideButton sound = new GameObject("sound").AddComponent<NSlideButton>();
        sound.slideButton = Lib.Child("knob", sound.transform);
        sound.selectTransform = Lib.Child("on", sound.transform).transform;
        sound.unselectTransform = Lib.Child("off", sound.transform).transform;
        // Only the unselected marker is moved, to (1,0,0), so the knob's end position shows which
        // state the click chose.
        sound.unselectTransform.localPosition = new Vector3(1, 0, 0);
        sound.onHandleObjct = probe;
        sound.OnClickSlide_Item();

        GameObject sw = Lib.Spawn(() =>
        {
            GameObject go = Lib.Box("switch", new Vector3(0, 0, 10));
            Lib.Child("slideButton", go.transform);
            go.AddComponent<Button3d>();
            // SlideButton3d looks for a child named slideButton, made above, and the Button3d on
            // the same object takes the tap.
            go.AddComponent<SlideButton3d>().onHandleObjct = probe;
            return go;
        });
        Lib.Tap(sw.transform.position);
        // 20 frames let both sliding knobs finish their moves.
        Engine.Step(20);
        Assert.Equal(new Vector3(1, 0, 0), sound.slideButton.transform.localPosition);
        // No markers are given to this switch, so (0.5,0,0) is the unselected position it uses on
        // its own.
        Assert.Equal(new Vector3(0.5f, 0, 0), sw.transform.Find("slideButton").localPosition);
        // One OnSelect comes from each of the three toggles: music, sound and the switch.
        Assert.Equal(new[] { "OnSelect", "OnSelect", "OnSelect" }, probe.calls);
        Assert.False(((SlideButton3d)probe.arg).isSelect);
    }

    [Fact]
    public void NSelectButton_SelectingATabDeselectsItsPair()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        Texture on = new Texture(), off = new Texture();
        Func<string, bool, NSelectButton> tab = (name, selected) =>
        {
            var t = new GameObject(name).AddComponent<NSelectButton>();
            t.m_Texture = t.gameObject.AddComponent<UITexture>();
            t.m_ChangeEnable = on;
            t.m_ChangeDisable = off;
            // The backing field sets the starting state without running the selection logic, which
            // first reports on the first frame.
            t._isSelect = selected;
            t.onHandleObjct = probe;
            return t;
        };
        NSelectButton world = tab("world", true), friends = tab("friends", false);
        // Each tab is linked to the other, so selecting one can deselect its pair.
        world.m_OSelectBtn = friends;
        friends.m_OSelectBtn = world;
        Engine.Step(); // the selected tab reports itself once
        Assert.Same(world, probe.arg);
        // Selecting friends deselects world and reports friends. A second click on the selected
        // tab sends nothing, so calls holds only the startup report and this one.
        friends.OnClickSelect_Item();
        friends.OnClickSelect_Item(); // already selected: nothing
        Assert.Equal(new[] { "OnSelect", "OnSelect" }, probe.calls);
        Assert.Same(friends, probe.arg);
        Assert.False(world.isSelect);
        Assert.Same(off, world.m_Texture.mainTexture);
        Assert.Same(on, friends.m_Texture.mainTexture);
        Assert.Equal(new Vector3(0, -20, 0), world.transform.localPosition); // a fifth of the texture height lower
    }

    [Fact]
    public void Button3dEnable_DisabledButtonShowsItsDisabledLookAndTakesNoTaps()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        GameObject buy = Lib.Box("buy", new Vector3(0, 0, 10));
        GameObject grey = Lib.Child("Disable", buy.transform);
        grey.AddComponent<MeshRenderer>();
        buy.AddComponent<Button3d>().onHandleObjct = probe;
        Button3dEnable state = buy.AddComponent<Button3dEnable>();
        // The backing field is set before the first frame, and that frame applies it: the main
        // renderer off and the Disable child's renderer on.
        state._buttonStateEnable = false;
        Engine.Step();
        Assert.False(buy.GetComponent<Renderer>().enabled);
        Assert.True(grey.GetComponent<Renderer>().enabled);
        // A disabled button swallows the tap, so no message reaches the probe.
        Lib.Tap(buy.transform.position);
        Assert.Empty(probe.calls);
        // Setting the property applies at once, with no frame in between: the following tap is
        // answered and the grey look is hidden.
        state.buttonStateEnable = true;
        Lib.Tap(buy.transform.position);
        Assert.Equal(new[] { "onClick" }, probe.calls);
        Assert.False(grey.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void TouchButtons_FireOnFingerDownAndReportTheFingerLeaving()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        TouchButton3d fire = Lib.Box("fire", new Vector3(-2, 0, 10)).AddComponent<TouchButton3d>();
        fire.onHandleObjct = probe;
        // With touchExitEnable set, a finger sliding off the button sends onExit carrying the
        // Touch.
        fire.touchExitEnable = true;
        MultiTouchButton3d jump = Lib.Box("jump", new Vector3(2, 0, 10)).AddComponent<MultiTouchButton3d>();
        jump.onHandleObjct = probe;
        Engine.Touch(TouchPhase.Began, Lib.Px(fire.transform.position));
        Engine.Step();
        Assert.Equal(new[] { "onClick" }, probe.calls); // before the finger lifts
        // The finger moves to (0,3,10), off the fire button.
        Engine.Touch(TouchPhase.Moved, Lib.Px(new Vector3(0, 3, 10)));
        Engine.Step();
        Assert.Equal("onExit", probe.calls[1]);
        Assert.IsType<Touch>(probe.arg);
        Engine.Touch(TouchPhase.Ended, Lib.Px(new Vector3(0, 3, 10)));
        Engine.Step();
        // MultiTouchButton3d answers on finger down too, but its message is spelled OnClick, with
        // a capital O, and carries the button itself.
        Engine.Touch(TouchPhase.Began, Lib.Px(jump.transform.position));
        Engine.Step();
        Assert.Equal("OnClick", probe.calls.Last());
        Assert.Same(jump, probe.arg);
    }

    [Fact]
    public void L7_ChildRelaysTouchesToItsParentAndTriggersToATarget()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        GameObject panel = new GameObject("panel");
        panel.AddComponent<Button3d>().onHandleObjct = probe;
        GameObject knob = Lib.Box("knob", new Vector3(0, 0, 10), panel.transform);
        // The panel has no collider of its own, so the tap lands on the knob, and Message2Parent
        // hands it to the panel's Button3d.
        knob.AddComponent<Message2Parent>();
        Lib.Tap(knob.transform.position);
        Assert.Equal(new[] { "onClick" }, probe.calls);

        GameObject sensor = Lib.Box("sensor", new Vector3(5, 0, 10));
        sensor.GetComponent<Collider>().isTrigger = true;
        sensor.AddComponent<Message2Target>().target = probe;
        GameObject ball = Lib.Box("ball", new Vector3(5, 0, 10));
        // The ball overlaps the trigger sensor and carries a kinematic Rigidbody, so one physics
        // frame raises OnTriggerEnter.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        Engine.Step();
        Assert.Equal("OnTriggerEnter", probe.calls.Last());
        // Message2Target forwards the collider that entered, here the ball's, as the argument.
        Assert.Same(ball.GetComponent<Collider>(), probe.arg);
    }

    [Fact]
    public void GOUtil_DispatchToParentsStartsAtTheParentAndReportsSuccess()
    {
        World.Fresh();
        LibProbe root = Probe();
        LibProbe child = Lib.Child("child", root.transform).AddComponent<LibProbe>();
        // The child's own LibProbe gets nothing, because dispatch begins at the parent; true is
        // returned once a parent took the message.
        Assert.True(GOUtil.dispatchMessageToParents(child, "onClick", "hi"));
        Assert.Equal(new[] { "onClick" }, root.calls);
        Assert.Empty(child.calls);
        Assert.True(GOUtil.dispatchMessageToParents(root, "onClick", "hi"));
    }

    static GameObject RowPrefab()
    {
        return Lib.Asset(() =>
        {
            GameObject row = Lib.Box("row", Vector3.zero);
            row.AddComponent<TextMesh>();
            row.AddComponent<ItemFadeAnimation1>();
            return row;
        });
    }

    static List<string> Shown(GameObject list)
    {
        // Lists the text of visible rows from top to bottom, ordering by descending local y.
        return list.GetComponentsInChildren<Item3d>().Where(i => i.GetComponent<Renderer>().enabled)
            .OrderBy(i => -i.transform.localPosition.y).Select(i => i.text).ToList();
    }

    // A list of four rows at depth 20.
    static List3d List()
    {
        GameObject go = new GameObject("list");
        go.transform.position = new Vector3(0, 0, 20);
        List3d list = go.AddComponent<List3d>();
        list.itemPrefab = RowPrefab();
        // Four rows show at once, each 1 unit tall, so visible rows sit at local y 0, −1, −2 and
        // −3.
        list.showLine = 4;
        list.itemSize = 1;
        return list;
    }

    [Fact]
    public void L8_ListShowsAWindowOfItemsAndSearchFiltersIt()
    {
        Lib.Scene();
        List3d list = List();
        GameObject go = list.gameObject;
        Engine.Step(10); // Start fills it with sample rows
        Assert.Equal(new[] { "list0", "list1", "list2", "list3" }, Shown(go));
        // The search keeps only rows whose text matches, and the window refills from the first
        // match.
        list.find("好友");
        Engine.Step(10);
        Assert.Equal(new[] { "好友0", "好友1", "好友2", "好友3" }, Shown(go));
        // Visible rows sorted by text map to slots: the row ending in 0 is at y 0, the one ending
        // in 1 at y −1, and so on.
        var rows = go.GetComponentsInChildren<Item3d>().Where(i => i.itemVisible).OrderBy(i => i.text).ToList();
        for (int i = 0; i < 4; i++) Lib.Near(new Vector3(0, -i, 0), rows[i].transform.localPosition);
        // An empty search restores the full list from its first row.
        list.find("");
        Engine.Step(10);
        Assert.Equal(new[] { "list0", "list1", "list2", "list3" }, Shown(go));
    }

    [Fact]
    public void List3d_DragScrollsTheWindowAndOnlyAPlainTapClicks()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        List3d list = List();
        GameObject go = list.gameObject;
        // With sliderSpeed 0.01, each pixel of drag adds 0.01 to the scroll value.
        list.sliderSpeed = 0.01f;
        list.onHandleObjct = probe;
        Engine.Step(10);
        Item3d first = go.GetComponentsInChildren<Item3d>().First(i => i.text == "list0");
        Vector2 up = Lib.Px(first.transform.position) + new Vector2(0, 26); // 26 px: value 0.26
        // The drag ends without the finger moving at release.
        Lib.Drag(first.transform.position, up, up);
        Engine.Step(10);
        // A value of 0.26 moves the window six rows down, from list0 to list6.
        Assert.Equal(new[] { "list6", "list7", "list8", "list9" }, Shown(go));
        Assert.Empty(probe.calls); // a drag is no click
        Item3d row = go.GetComponentsInChildren<Item3d>().First(i => i.text == "list7");
        Lib.Tap(row.transform.position);
        Assert.Equal(new[] { "onListItemClick" }, probe.calls);
        Assert.Same(row, probe.arg);
        // Removing an item that is not in the list throws instead of being ignored.
        Assert.Throws<Exception>(() => list.removeItem("nobody"));
    }

    static RingList3d Ring(LibProbe probe)
    {
        GameObject ring = new GameObject("ring");
        ring.transform.position = new Vector3(0, 0, 20);
        RingList3d list = ring.AddComponent<RingList3d>();
        // Items sit 3 units from the ring's centre at (0,0,20). With no rotation offset, the first
        // item lies on +x.
        list.radiusOffset = 3;
        list.rightRotOffset = 0;
        list.onHandleObjct = probe;
        for (int i = 0; i < 4; i++) Lib.Box("item" + i, Vector3.zero, ring.transform);
        Engine.Step(); // Start adds RingItem3d and lays the items out
        return list;
    }

    [Fact]
    public void L9_RingPlacesItemsOnACircleAndReportsATappedOne()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        RingList3d ring = Ring(probe);
        // Four items are spaced 90 degrees apart, turning counterclockwise: item0 on +x, item1 on
        // +y, item2 on −x.
        Lib.Near(new Vector3(3, 0, 20), ring.transform.Find("item0").position);
        Lib.Near(new Vector3(0, 3, 20), ring.transform.Find("item1").position);
        Lib.Near(new Vector3(-3, 0, 20), ring.transform.Find("item2").position);
        // (0,3,20) is where item1 stands, so the tap reports that item's RingItem3d.
        Lib.Tap(new Vector3(0, 3, 20));
        Assert.Equal(new[] { "OnRingListItemClick" }, probe.calls);
        Assert.Same(ring.transform.Find("item1").GetComponent<RingItem3d>(), probe.arg);
    }

    [Fact]
    public void RingList3d_DragTurnsTheRingAndItKeepsTurningAfterRelease()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        RingList3d ring = Ring(probe);
        Vector2 p = Lib.Px(new Vector3(3, 0, 20));
        // The drag starts on item0 and moves 20 and then 40 pixels up. It turns the ring, leaving
        // item0 below the x axis at release.
        Lib.Drag(new Vector3(3, 0, 20), p + new Vector2(0, 20), p + new Vector2(0, 40));
        Vector3 released = ring.transform.Find("item0").position;
        Assert.True(released.y < -0.05f); // turned by the drag
        Assert.Empty(probe.calls);        // a drag is no click
        // After release the ring keeps its speed, so item0 moves on in the same direction.
        Engine.Step(5);
        Assert.True(ring.transform.Find("item0").position.y < released.y - 0.01f); // flung on
        // After 70 more frames the spin has died out. Five further frames move item0 by less than
        // 0.0001.
        Engine.Step(70);
        Vector3 rest = ring.transform.Find("item0").position;
        Engine.Step(5);
        Lib.Near(rest, ring.transform.Find("item0").position, 0.0001f);
    }

    // RingListAnimation.hide throws with the running tween's _key when a hide is still under way.
    [Fact]
    public void RingListAnimation_HideSpinsOutShowBringsBack()
    {
        Lib.Scene();
        RingList3d ring = Ring(Probe());
        RingListAnimation.hide(ring);
        // Calling hide while a hide is still running throws instead of starting a second one.
        Exception twice = Assert.Throws<Exception>(() => RingListAnimation.hide(ring));
        Assert.StartsWith("r != null =", twice.Message);
        // 40 frames are about 1.33 s. By then the hide has finished: the ring is flagged invisible
        // and its items' renderers are off.
        Engine.Step(40);
        Assert.False(ring.visible);
        Assert.False(ring.transform.Find("item0").GetComponent<Renderer>().enabled);
        RingListAnimation.show(ring);
        Engine.Step(40);
        Assert.True(ring.transform.Find("item0").GetComponent<Renderer>().enabled);
        // show restores the layout, with item1 back at the top of the ring.
        Lib.Near(new Vector3(0, 3, 20), ring.transform.Find("item1").position, 0.05f);
    }

    [Fact]
    public void L10_SliderStepsByItsEndButtonsAndDrivesItsScroll()
    {
        Lib.Scene();
        Scroll scroll = new GameObject("panel").AddComponent<Scroll>();
        GameObject slider = new GameObject("slider");
        slider.transform.parent = scroll.transform;
        Lib.Box("top", new Vector3(0, 4, 10), slider.transform);
        Lib.Box("bottom", new Vector3(0, -4, 10), slider.transform);
        GameObject middle = Lib.Box("middle", Vector3.zero, slider.transform);
        // Slider3d finds its top, bottom and middle children and drives the Scroll on its parent.
        slider.AddComponent<Slider3d>();
        Engine.Step();
        // At value 0 the middle sits at y 3, one unit inside the top button.
        Lib.Near(new Vector3(0, 3, 10), middle.transform.position); // value 0
        // Each tap on an end button moves the value by 0.1, so two taps on bottom give 0.2.
        Lib.Tap(new Vector3(0, -4, 10));
        Lib.Tap(new Vector3(0, -4, 10));
        Assert.Equal(0.2f, scroll.scrollValue, 4);
        // The middle follows y = 3 − 6 × value: 3 − 1.2 = 1.8.
        Lib.Near(new Vector3(0, 1.8f, 10), middle.transform.position);
        // A tap on top steps back by 0.1, from 0.2 to 0.1.
        Lib.Tap(new Vector3(0, 4, 10));
        Assert.Equal(0.1f, scroll.scrollValue, 4);
    }

    [Fact]
    public void MovementButton3d_StickFollowsTheFingerWithinItsRange()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        GameObject pad = Lib.Box("pad", new Vector3(0, 0, 10));
        pad.transform.localScale = new Vector3(4, 4, 1);
        GameObject knob = Lib.Child("centerButton", pad.transform);
        knob.AddComponent<MeshRenderer>();
        MovementButton3d stick = pad.AddComponent<MovementButton3d>();
        stick.onHandleObjct = probe;
        // The centre knob stays hidden until a finger comes down.
        Assert.False(knob.GetComponent<Renderer>().enabled);
        Engine.Touch(TouchPhase.Began, Lib.Px(new Vector3(0.5f, 0, 10)));
        Engine.Step();
        // The whole pad moves so that its centre is under the finger, at (0.5,0,10).
        Lib.Near(new Vector3(0.5f, 0, 10), pad.transform.position); // the stick centres under the finger
        Assert.True(knob.GetComponent<Renderer>().enabled);
        Engine.Touch(TouchPhase.Moved, Lib.Px(new Vector3(3, 0, 10)));
        Engine.Step();
        // The finger is at x = 3, 2.5 to the right of the centre, so the direction is +x.
        Lib.Near(new Vector3(1, 0, 0), stick.direction);
        // The knob is held 1 unit from the centre at 0.5, which puts it at x 1.5 however far the
        // finger goes.
        Lib.Near(new Vector3(1.5f, 0, 10), knob.transform.position); // pinned to the rim
        Engine.Touch(TouchPhase.Ended, Lib.Px(new Vector3(3, 0, 10)));
        Engine.Step();
        // Lifting the finger clears the direction, returns the pad to its start and hides the knob
        // again.
        Assert.Equal(Vector3.zero, stick.direction);
        Lib.Near(new Vector3(0, 0, 10), pad.transform.position);
        Assert.False(knob.GetComponent<Renderer>().enabled);
        Assert.Equal("onMoveBegin", probe.calls.First());
        Assert.Contains("onMove", probe.calls);
        Assert.Equal("onMoveEnd", probe.calls.Last());
    }

    static GameObject Field(Vector3 pos)
    {
        GameObject go = Lib.Box("field", pos);
        // The text field writes its text to the TextMesh on the child named text.
        Lib.Child("text", go.transform).AddComponent<TextMesh>();
        return go;
    }

    [Fact]
    public void L11_TappingATextFieldOpensTheKeyboardAndDoneSendsTheText()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        TextField field = Field(new Vector3(0, 0, 10)).AddComponent<TextField>();
        field.onHandleObjct = probe;
        Lib.Tap(field.transform.position);
        Assert.True(field.isFocus);
        // Engine.Type delivers the text on the next frame and the done key on the one after, so
        // two steps are needed.
        Engine.Type("Bob");
        Engine.Step(); // the text arrives
        Engine.Step(); // then done
        Assert.Equal("Bob", field.editText);
        Assert.Equal("Bob", field.textMesh.text);
        // Done sends OnEnterKey once and drops the focus.
        Assert.Equal(new[] { "OnEnterKey" }, probe.calls);
        Assert.False(field.isFocus);
    }

    [Fact]
    public void AccountPasswordField_FirstEnterMovesToPasswordSecondSubmits()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        // The account and password fields draw with this GUISkin, so it is set before the
        // component is added.
        UIManager.singleton.guiSkin = new GUISkin();
        AccountPasswordField login = Field(new Vector3(0, 0, 10)).AddComponent<AccountPasswordField>();
        login.onHandleObjct = probe;
        login.editText = "bob";
        Engine.Step();
        // The first Enter moves the focus to the password and sends nothing.
        Engine.Type("\n");
        Engine.Step();
        Assert.Empty(probe.calls);
        // The second Enter submits, sending one OnEnterKey.
        Engine.Type("\n");
        Engine.Step();
        Assert.Equal(new[] { "OnEnterKey" }, probe.calls);
    }

    [Fact]
    public void TextLogs_KeepTheNewestLinesAndScroll()
    {
        Lib.Scene();
        UIManager.singleton.guiSkin = new GUISkin();
        TextArea area = new GameObject("log").AddComponent<TextArea>();
        // TextArea keeps only the newest two lines.
        area.numLine = 2;
        GameObject go = Lib.Spawn(() =>
        {
            GameObject g = new GameObject("log3d");
            g.AddComponent<TextMesh>();
            TextArea3d a = g.AddComponent<TextArea3d>();
            // TextArea3d keeps the newest four lines but shows two at a time, chosen by
            // scrollValue.
            a.maxNumLine = 4;
            a.showLine = 2;
            return g;
        });
        TextArea3d area3d = go.GetComponent<TextArea3d>();
        Engine.Step();
        foreach (string s in new[] { "a", "b", "c", "d", "e" })
        {
            area.WriteLine(s);
            area3d.writeLine(s);
        }
        Engine.Step();
        // Of the five lines written, d and e are the newest two.
        Assert.Equal("d\ne\n", area.text);
        // The kept lines are b, c, d and e. Value 0 shows the oldest two of them.
        Assert.Equal("b\nc\n", go.GetComponent<TextMesh>().text); // value 0: oldest of the last four
        // Setting scrollValue refreshes the text at once, without a frame.
        area3d.scrollValue = 1;
        Assert.Equal("d\ne\n", go.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void L12_AnimatedNumberCountsUpWithItsShadow()
    {
        Lib.Scene();
        GameObject go = new GameObject("hits");
        go.AddComponent<TextMesh>();
        TextMesh shadow = Lib.Child("shadow", go.transform).AddComponent<TextMesh>();
        AnimationText3d text = go.AddComponent<AnimationText3d>();
        // Counts from 10 to 50 and mirrors each value onto the child named shadow.
        text.numberAnim(10, 50);
        // 15 frames make 0.5 s. The band 25 to 35 brackets 30, half way between 10 and 50.
        Engine.Step(15);
        Assert.InRange(int.Parse(text.text), 25, 35);
        Assert.Equal(text.text, shadow.text);
        Engine.Step(20);
        Assert.Equal("50", text.text);
        Assert.Equal("50", shadow.text);
        text.numberAnim(50, 51);
        Assert.Equal("51", shadow.text); // a step of one is set at once
        text.numberAnim(51, 200);
        Engine.Step(5);
        // Clearing stops the count where it stands: the text neither jumps to 200 nor keeps
        // moving.
        text.clearNumberAnim();
        string stopped = text.text;
        Engine.Step(10);
        Assert.Equal(stopped, text.text);

        GameObject title = new GameObject("title");
        title.AddComponent<TextMesh>();
        TextMesh titleShadow = Lib.Child("shadow", title.transform).AddComponent<TextMesh>();
        // Setting TextShadow's text writes the shadow child at once.
        title.AddComponent<TextShadow>().text = "Game Over";
        Assert.Equal("Game Over", titleShadow.text);
    }

    [Fact]
    public void FontStore_ParsesEachFontAssetOnce()
    {
        World.Fresh();
        TextAsset font = new TextAsset("<font/>");
        // Fonts are cached by TextAsset instance, so the same asset returns the same SpriteFont.
        SpriteFont parsed = FontStore.GetFont(font);
        Assert.Same(font, parsed.fontDef);
        Assert.Same(parsed, FontStore.GetFont(font));
        // A second asset with identical content is parsed again, because the cache compares
        // instances, not text.
        Assert.NotSame(parsed, FontStore.GetFont(new TextAsset("<font/>")));
        Assert.Null(FontStore.GetFont(null));
    }

    // A draggable row at depth 10, items 1.5 apart, kept between x -5 and maxX. The items are
    // boxes made right to left, since the row orders them by where they stand, not by creation.
    static GameObject Bar(float maxX, params string[] items)
    {
        return Lib.Spawn(() =>
        {
            GameObject go = new GameObject("bar");
            go.transform.position = new Vector3(0, 0, 10);
            // Boxes go in from the last name to the first, at x = 9i − 9, so each name's position
            // follows its index even though creation runs backwards.
            for (int i = items.Length - 1; i >= 0; i--) Lib.Box(items[i], new Vector3(9 * i - 9, 0, 10), go.transform);
            ItemsBar3d b = go.AddComponent<ItemsBar3d>();
            b.offset = new Vector3(1.5f, 0, 0);
            b.dragEnable = true;
            b.minPos = new Vector3(-5, 0, 10);
            // The bar's position is kept between minPos and maxPos, and bounds only apply along x.
            b.maxPos = new Vector3(maxX, 0, 10);
            return go;
        });
    }

    [Fact]
    public void L13_RowLaysOutItsItemsAndFollowsADrag()
    {
        Lib.Scene();
        GameObject bar = Bar(5, "a", "b", "c");
        // Items are laid out from 0 in steps of the 1.5 offset, in the order they stand, not the
        // order they were made.
        Assert.Equal(new Vector3(0, 0, 0), bar.transform.Find("a").localPosition);
        Assert.Equal(new Vector3(1.5f, 0, 0), bar.transform.Find("b").localPosition);
        Assert.Equal(new Vector3(3, 0, 0), bar.transform.Find("c").localPosition);
        Vector3 b0 = bar.transform.Find("b").position;
        // The last point repeats the one before, so the finger is still when it lifts. The bar
        // then ends where the drag left it, unlike the fling below.
        Lib.Drag(b0, Lib.Px(b0) + new Vector2(24, 0), Lib.Px(b0) + new Vector2(48, 0), Lib.Px(b0) + new Vector2(48, 0));
        Engine.Step(30);
        // At depth 10 with a 60 degree view, the screen is 2 × 10 × tan 30° ≈ 11.55 units tall.
        // Over 480 pixels that is about 0.024 per pixel, so 48 pixels ≈ 1.155.
        float dx = 48 * 2 * 10 * Mathf.Tan(30 * Mathf.Deg2Rad) / 480; // 48 px at depth 10
        Lib.Near(new Vector3(dx, 0, 10), bar.transform.position);
    }

    [Fact]
    public void ItemsBar3d_FlingCarriesOnThenSettlesBackInsideItsBounds()
    {
        Lib.Scene();
        // maxPos.x is 0, so any rightward movement puts the bar past its bound.
        GameObject bar = Bar(0, "a");
        Vector2 p = Lib.Px(new Vector3(0, 0, 10));
        // The finger is still moving at release, so the bar carries on after the drag.
        Lib.Drag(new Vector3(0, 0, 10), p + new Vector2(12, 0), p + new Vector2(24, 0));
        float released = bar.transform.position.x;
        Engine.Step(10);
        Assert.True(bar.transform.position.x > released + 1f); // flung on
        Engine.Step(40);
        // 50 frames in all pull the bar back to maxPos exactly.
        Assert.Equal(new Vector3(0, 0, 10), bar.transform.position); // back at maxPos
    }

    [Fact]
    public void ItemsWin3d_PutsEachChildInItsOwnCell()
    {
        Lib.Scene();
        ItemsWin3d grid = new GameObject("grid").AddComponent<ItemsWin3d>();
        grid.offset = new Vector3(1, 1, 0);
        // A 3 by 2 grid has six cells for six children, so no two may share a position.
        grid.xCount = 3;
        grid.yCount = 2;
        for (int i = 0; i < 6; i++) Lib.Child("cell" + i, grid.transform);
        Engine.Step();
        var cells = Enumerable.Range(0, 6).Select(i => grid.transform.Find("cell" + i).localPosition).ToList();
        Assert.Equal(6, cells.Distinct().Count());
    }

    [Fact]
    public void ItemsWin3d_PlacesByItemIndexAndRefusesATakenCell()
    {
        Lib.Scene();
        ItemsWin3d grid = new GameObject("grid").AddComponent<ItemsWin3d>();
        grid.offset = new Vector3(2, 1, 0);
        grid.useItemIndex = true;
        ItemIndex a = Lib.Child("a", grid.transform).AddComponent<ItemIndex>();
        a.xIndex = 2;
        a.yIndex = 1;
        Engine.Step();
        // A cell's position is its index times offset: 2 × 2 = 4 on x and 1 × 1 = 1 on y.
        Assert.Equal(new Vector3(4, 1, 0), a.transform.localPosition);
        ItemIndex b = new GameObject("b").AddComponent<ItemIndex>();
        b.xIndex = 2;
        b.yIndex = 1;
        // b asks for the cell a already holds, so addItem throws.
        Assert.Throws<Exception>(() => grid.addItem(b.transform));
    }

    [Fact]
    public void ValueBar3d_WidthFollowsTheValue()
    {
        World.Fresh();
        GameObject go = new GameObject("hp");
        go.transform.localScale = new Vector3(2, 1, 1);
        ValueBar3d bar = go.AddComponent<ValueBar3d>();
        // The bar's full x scale is its starting 2, and a value of 25 out of 100 gives 2 × 0.25 =
        // 0.5.
        bar.value = 25;
        Assert.Equal(new Vector3(0.5f, 1, 1), go.transform.localScale);
        // Setting percent 0.5 gives value 50, which confirms 100 as the full value.
        bar.percent = 0.5f;
        Assert.Equal(50f, bar.value);
        // A percent above 1 throws.
        Assert.Throws<Exception>(() => bar.percent = 1.5f);
    }

    [Fact]
    public void L14_QuadMeshesAreBuiltOnceAndShared()
    {
        World.Fresh();
        Func<Func<GameObject, Component>, Mesh> quad = add =>
        {
            GameObject go = new GameObject("quad");
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            add(go);
            return go.GetComponent<MeshFilter>().sharedMesh;
        };
        // Each helper adds a mesh component to a new quad and returns its shared mesh. Getting the
        // same instance twice shows the mesh is built once and reused.
        Mesh floor = quad(g => g.AddComponent<SprintXZ>());
        Assert.Same(floor, quad(g => g.AddComponent<SprintXZ>()));
        Assert.Equal(4, floor.vertices.Length);
        // The XZ quad is a flat square with corners at ±0.5, lying at y = 0.
        Assert.All(floor.vertices, v => Assert.True(v.y == 0 && Mathf.Abs(v.x) == 0.5f && Mathf.Abs(v.z) == 0.5f));
        Mesh wall = quad(g => g.AddComponent<SprintXY>());
        Assert.All(wall.vertices, v => Assert.True(v.z == 0 && Mathf.Abs(v.x) == 0.5f && Mathf.Abs(v.y) == 0.5f));
        // Six indices make the two triangles of one square.
        Assert.Equal(6, wall.triangles.Length);
        Mesh sprite = quad(g => g.AddComponent<SprintUV>());
        Assert.Same(sprite, quad(g => g.AddComponent<SprintUV>()));
        Vector2[] half = { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 1), new Vector2(0.5f, 1) };
        GameObject other = Lib.Spawn(() =>
        {
            GameObject go = new GameObject("half");
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // The uv is set inside the Spawn factory, so the mesh is built with it; a non-default
            // uv gets a mesh of its own.
            go.AddComponent<SprintUV>().uv = half;
            return go;
        });
        Mesh halfMesh = other.GetComponent<MeshFilter>().sharedMesh;
        Assert.NotSame(sprite, halfMesh);
        Assert.Equal(half, halfMesh.uv);
    }

    [Fact]
    public void L15_MessageBoxSlidesInAndAnswersOneClick()
    {
        Lib.Scene();
        LibProbe probe = Probe();
        GameObject prefab = Lib.Asset(() =>
        {
            GameObject go = new GameObject("box");
            MsgBox box = go.AddComponent<MsgBox>();
            box.msgTextMesh = Lib.Child("text", go.transform).AddComponent<TextMesh>();
            foreach (string b in new[] { "YES", "NO" })
            {
                GameObject button = Lib.Box(b, Vector3.zero, go.transform);
                button.transform.localPosition = new Vector3(b == "YES" ? -1 : 1, -1, 0);
                button.AddComponent<TextMesh>();
                Button3d b3 = button.AddComponent<Button3d>();
                // Each button names the method it calls on the box, so YES and NO reach different
                // handlers.
                b3.onClickFunction = b == "YES" ? "onClickYes" : "onClickNO";
                b3.onHandleObjct = box;
            }
            return go;
        });
        UIManager.singleton.msgBoxPrefab = prefab.GetComponent<MsgBox>();
        MsgBox msg = UIManager.singleton.createMsgBox();
        msg.onHandleObjct = probe;
        // The two labels are what the box hands to its handler: the first for YES and the second
        // for NO.
        msg.showMsgBox("Quit?", "Yes", "No");
        Assert.Equal("Quit?", msg.msgTextMesh.text);
        Engine.Step(20);
        // After 20 frames the box has slid in to the centre at depth 10.
        Lib.Near(new Vector3(0, 0, 10), msg.transform.position);
        // The box's YES button stands 1 unit left of and 1 unit below its centre.
        Lib.Tap(new Vector3(-1, -1, 10));
        msg.transform.Find("NO").SendMessage("onTouchUpAsButton", new Touch()); // the box answers once
        // Only one answer arrives, carrying the YES label "Yes", even though NO was pressed
        // straight after.
        Assert.Equal(new[] { "onMsgBoxClickFunction" }, probe.calls);
        Assert.Equal("Yes", probe.arg);
        Engine.Step(20);
        // Unity's == on a destroyed object reports null, which shows the box was destroyed after
        // sliding out.
        Assert.True(msg == null); // slid away and destroyed
    }

    [Fact]
    public void UIManager_ASceneLoadedAgainRegistersItsOwnManager()
    {
        Camera cam = Lib.Scene();
        GameObject.Destroy(cam.gameObject);
        // Destroy takes effect at the end of the frame, so the old manager is gone before the new
        // one is added.
        Engine.Step();
        GameObject go = new GameObject("camera");
        Camera again = go.AddComponent<Camera>();
        UIManager ui = go.AddComponent<UIManager>();
        Assert.Same(ui, UIManager.singleton);
        // The new manager takes the Camera on its own object as UICamera.
        Assert.Same(again, ui.UICamera);
    }

    [Fact]
    public void L16_PressedButtonSwapsToItsPressedLookAndPops()
    {
        Lib.Scene();
        GameObject btn = Lib.Box("btn", new Vector3(0, 0, 10));
        Renderer normal = Lib.Child("normal", btn.transform).AddComponent<MeshRenderer>();
        Renderer down = Lib.Child("touchDown", btn.transform).AddComponent<MeshRenderer>();
        // TouchStateAnimation swaps between the normal and touchDown renderers, and TouchAnimation
        // scales the button.
        btn.AddComponent<TouchStateAnimation>();
        btn.AddComponent<TouchAnimation>();
        Assert.False(down.enabled);
        Engine.Touch(TouchPhase.Began, Lib.Px(btn.transform.position));
        Engine.Step();
        Assert.False(normal.enabled);
        Assert.True(down.enabled);
        // On press, the pressed look is shown and the button grows by more than 10 percent.
        Assert.True(btn.transform.localScale.x > 1.1f);
        Engine.Touch(TouchPhase.Ended, Lib.Px(btn.transform.position));
        Engine.Step(15);
        Assert.True(normal.enabled);
        Assert.False(down.enabled);
        // 15 frames after release the normal look is back and the scale is exactly 1.
        Assert.Equal(Vector3.one, btn.transform.localScale);
    }

    [Fact]
    public void UIMoveAndAutoHideDestroy_MovePanelsAndActAfterTheirTime()
    {
        Lib.Scene();
        UIMove panel = new GameObject("panel").AddComponent<UIMove>();
        panel.posList = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 5, 0), new Vector3(3, 0, 0) };
        // move(false) lands on the second listed position and move(0, 2) on the third, each within
        // one frame.
        panel.move(false);
        Engine.Step();
        Assert.Equal(new Vector3(0, 5, 0), panel.transform.localPosition);
        panel.move(0, 2);
        Engine.Step();
        Assert.Equal(new Vector3(3, 0, 0), panel.transform.localPosition);

        GameObject tip = Lib.Box("tip", Vector3.zero);
        tip.AddComponent<AutoHideDestroy>().time = 0.5f;
        GameObject holder = new GameObject("holder");
        Lib.Child("spark", holder.transform);
        AutoHideDestroy cleaner = holder.AddComponent<AutoHideDestroy>();
        // In destroy mode the children go, not the holder: the holder stays with no children.
        cleaner.hideOrDestry = AutoHideDestroy.Enum.destroy;
        cleaner.time = 0.5f;
        // 10 frames are about 0.33 s, short of the 0.5 s time, so neither component has acted.
        Engine.Step(10);
        Assert.True(tip.GetComponent<Renderer>().enabled);
        Assert.Equal(1, holder.transform.childCount);
        Engine.Step(10);
        // 20 frames are about 0.67 s. Hide mode turns off both the renderer and the collider, so
        // the tip can no longer be seen or tapped.
        Assert.False(tip.GetComponent<Renderer>().enabled);
        Assert.False(tip.GetComponent<Collider>().enabled);
        Assert.Equal(0, holder.transform.childCount);
    }

    [Fact]
    public void UpdateAnimation_PlaysItsFlipbookOnceAndFloatsALabelCopy()
    {
        Lib.Scene();
        GameObject go = new GameObject("upgrade");
        UISprite sprite = go.AddComponent<UISprite>();
        GameObject label = Lib.Child("label", go.transform);
        label.AddComponent<UILabel>();
        UpdateAnimation anim = go.AddComponent<UpdateAnimation>();
        anim.m_LabelObj = label;
        // The first frame hides the sprite and the label template until playAnimation runs.
        Engine.Step();
        Assert.False(sprite.enabled);
        Assert.False(label.activeSelf); // the template stays hidden
        anim.playAnimation();
        Engine.Step();
        Assert.True(sprite.enabled);
        Assert.Equal("a0000", sprite.spriteName);
        // Playing adds a floating copy of the label beside the hidden template, which makes two
        // children.
        Assert.Equal(2, go.transform.childCount);
        Engine.Step(40);
        // The flipbook runs once, from a0000 to a0011, then hides the sprite on the last frame and
        // removes the copy.
        Assert.Equal("a0011", sprite.spriteName);
        Assert.False(sprite.enabled);
        Assert.Equal(1, go.transform.childCount); // the floating copy is gone
    }

    [Fact]
    public void L17_LayoutFollowsTheScreenShape()
    {
        Lib.Scene();
        GameObject root = new GameObject("root");
        WinWHChange logo = Lib.Child("logo", root.transform).AddComponent<WinWHChange>();
        logo.pos32 = new Vector3(1, 0, 0);
        logo.pos43 = new Vector3(2, 0, 0);
        logo.scale43 = new Vector3(2, 2, 2);
        // 960 by 640 is a 3:2 screen, so the 3:2 position applies. No 3:2 scale is set, and it is
        // not checked.
        Screen.SetResolution(960, 640, true);
        // WinWHChingeMsg on the root sends the layout change to WinWHChange children such as the
        // logo.
        root.AddComponent<WinWHChingeMsg>();
        Engine.Step(20);
        Assert.Equal(new Vector3(1, 0, 0), logo.transform.localPosition);
        // 1024 by 768 is 4:3. Changing the resolution at runtime is picked up within 20 frames,
        // switching both the position and the scale.
        Screen.SetResolution(1024, 768, true);
        Engine.Step(20);
        Assert.Equal(new Vector3(2, 0, 0), logo.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), logo.transform.localScale);
    }
}
