/*
 * Tests UI input components by checking the calls they make into Lua. Each test gets a TimeClock
 * and a Lua state whose stub modules record every call. Pointer, touch, scroll and gyro input is
 * faked, the engine is run for set times, and the tests then read back the Lua call counts and
 * last arguments or the transforms the components moved. The guide-mask test changes Lua globals
 * mid-test to alter which target a tap may reach.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// GameMain's TimeClock and LuaManager over a Main.lua whose functions count their calls (n.key)
/// and keep their last argument (a.key), as the components' Lua callees.
/// </summary>
public abstract class LuaGameTest : GameTest
{
    /// <summary>
    /// rec(k) makes a stub that counts its calls in n[k] and keeps its last argument in a[k].
    /// Set(t, k, v) lets C# rewrite a field of a global table, as the guide-mask test does with
    /// GuideManager.StepTargetParent.
    /// </summary>
    const string Main = @"n, a = {}, {}
local function rec(k) return function(x) n[k] = (n[k] or 0) + 1; a[k] = x end end
function Set(t, k, v) _G[t][k] = v end
SoundManager = {PlayComSound = rec('sound')}
UIPeopleModule = {TriggerBtnClick = rec('hold')}
UIElementInfuseModule = {GetElementValue = rec('eget'), ElementInfuseClick = rec('erep'), SettlementReduce = rec('eset')}
UIParchmentModule = {GetElementValue = rec('pget'), ElementInfuseClick = rec('prep'), SettlementReduce = rec('pset')}
GuideManager = {StepTargetName = 'Btn', StepTargetParent = 'Panel', CheckStepComplete = rec('step')}
UIMenuBottomModule = {SetDessertTrue = rec('dessert')}";

    protected LuaGameTest()
    {
        new GameObject("GameMain").AddComponent<TimeClock>();
        StartLua("Main", Main);
    }

    /// <summary>
    /// A stub that was never called leaves its key nil, and the tests expect that to read as 0, as
    /// in the hold test's first assertion.
    /// </summary>
    protected static int Calls(string key) { return Lua<int>("n." + key); }

    protected static T Arg<T>(string key) { return Lua<T>("a." + key); }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new child's local transform at identity
    /// under its parent.
    /// </summary>
    protected static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}

public class TouchTests : LuaGameTest
{
    [Fact]
    public void ClicksPlayTheirSoundExceptOnClonedIndexItems()
    {
        var button = new GameObject("Ok");
        button.AddComponent<BtnClickSound>();
        var tab = new GameObject("Tab");
        tab.AddComponent<Toggle>();
        tab.AddComponent<ToggleClickSound>();
        var item = new GameObject("IndexBtnItem(Clone)");
        item.AddComponent<Toggle>();
        item.AddComponent<ToggleClickSound>();

        // A plain button plays "tap" and a toggle plays "btnchangepage". The toggle named
        // IndexBtnItem(Clone) plays nothing, so after three clicks there are only two sound calls.
        PointerInput.Click(button);
        Assert.Equal("tap", Arg<string>("sound"));
        PointerInput.Click(tab);
        PointerInput.Click(item);
        Assert.Equal("btnchangepage", Arg<string>("sound"));
        Assert.Equal(2, Calls("sound"));
    }

    [Fact]
    public void AHoldIsReportedAfterHalfASecondUntilReleasedOrLeft()
    {
        var go = new GameObject("Hero3");
        go.AddComponent<ButtonDown>();
        PointerInput.Press(go);
        // The hold must not be reported at 0.45 s but must be by 0.55 s, with the object's name as
        // its argument. A further 0.5 s still gives one call, so each press reports at most once.
        EngineHost.Run(0.45f);
        Assert.Equal(0, Calls("hold"));
        EngineHost.Run(0.1f);
        Assert.Equal("Hero3", Arg<string>("hold"));
        EngineHost.Run(0.5f);
        Assert.Equal(1, Calls("hold"));
        PointerInput.Release(go);
        PointerInput.Press(go);
        EngineHost.Run(0.3f);
        // A pointer exit 0.3 s into the second press cancels it, so the count stays at 1 after
        // another second.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        EngineHost.Run(1f);
        Assert.Equal(1, Calls("hold"));

        var slider = new GameObject("Slider").AddComponent<UGuiButton>();
        var got = new List<string>();
        slider._onPointerDown = () => got.Add("down");
        slider._onPointerUp = () => got.Add("up");
        slider._onDrag = y => got.Add("drag " + y);
        PointerInput.Press(slider.gameObject);
        // The drag callback gets only the y part of the drag, 30 here.
        PointerInput.Drag(slider.gameObject, new Vector2(5, 30));
        PointerInput.Release(slider.gameObject);
        Assert.Equal(new[] { "down", "drag 30", "up" }, got);
    }

    [Fact]
    public void ElementPressGrowsRepeatsAfterASecondAndSettlesOnceAtTheCapOrOnRelease()
    {
        var slots = new GameObject("Slots");
        // Fire comes before Water under Slots, so Water's sibling index is 1. That matches the
        // value passed to GetElementValue, and the Page added later matches the 2 passed for the
        // parchment.
        Child("Fire", slots);
        var handle = Child("Handle", Child("Water", slots));
        handle.AddComponent<ElementHandle>();
        PointerInput.Press(handle);
        // Within 0.95 s the handle has grown to 1.5 times its size and has not yet repeated.
        EngineHost.Run(0.95f);
        Assert.Equal(1, Arg<int>("eget"));
        Assert.Equal(1.5f, handle.transform.localScale.x, 3);
        Assert.Equal(0, Calls("erep"));
        // Past the first second, ElementInfuseClick repeats many times, 101 by this point, each
        // time with slot 1.
        EngineHost.Run(3f);
        Assert.Equal(101, Calls("erep"));
        Assert.Equal(1, Arg<int>("erep"));
        // Release settles exactly once with the slot index and puts the scale back to one.
        PointerInput.Release(handle);
        Assert.Equal(1, Calls("eset"));
        Assert.Equal(1, Arg<int>("eset"));
        Assert.Equal(Vector3.one, handle.transform.localScale);

        var parchment = Child("Parchment", Child("Page", slots));
        parchment.AddComponent<ElementParchment>();
        PointerInput.Press(parchment);
        EngineHost.Run(1.1f);
        Assert.Equal(2, Arg<int>("pget"));
        Assert.Equal(1, Arg<int>("prep"));
        PointerInput.Release(parchment);
        // The parchment's settlement is checked only 0.3 s after release, together with its
        // restored scale.
        EngineHost.Run(0.3f);
        Assert.Equal(1, Calls("pset"));
        Assert.Equal(Vector3.one, parchment.transform.localScale);
    }

    [Fact]
    public void GuideMaskPassesATapToTheStepTargetBelowAndReportsTheStep()
    {
        var canvas = new GameObject("Canvas");
        var panel = Child("Panel", canvas);
        var target = Child("Btn", panel);
        target.AddComponent<Image>();
        int clicks = 0, drags = 0;
        target.AddComponent<Button>().onClick.AddListener(() => clicks++);
        target.AddComponent<UGuiButton>()._onDrag = y => drags++;
        var mask = Child("Mask", canvas);
        mask.AddComponent<Image>();
        mask.AddComponent<GuideMask>();

        // The mask, added last, is what the tap hits, yet the click reaches the Button on Btn
        // under Panel at once. The step is reported later, between 0.15 and 0.25 s, with the
        // target object.
        Assert.Same(mask, PointerInput.Tap(Vector2.zero));
        Assert.Equal(1, clicks);
        EngineHost.Run(0.15f);
        Assert.Equal(0, Calls("step"));
        EngineHost.Run(0.1f);
        Assert.Same(target, Arg<GameObject>("step"));

        // A drag on the mask never reaches the target's drag callback, so drags stays 0.
        PointerInput.Drag(mask, new Vector2(0, 50));
        // With StepTargetParent set to "Other", the tap is no longer passed to Btn; with it set to
        // "", the tap is passed again.
        LuaManager.Instance.CallFunction("Set", "GuideManager", "StepTargetParent", "Other");
        PointerInput.Tap(Vector2.zero);
        Assert.Equal(1, clicks);
        LuaManager.Instance.CallFunction("Set", "GuideManager", "StepTargetParent", "");
        PointerInput.Tap(Vector2.zero);
        Assert.Equal(2, clicks);
        Assert.Equal(0, drags);
    }

    static Touch Finger(float x, TouchPhase phase = TouchPhase.Moved)
    {
        // The delta is (x, -x), so a one-finger move by x pans by x right and x down.
        return new Touch { position = new Vector2(x, 0), deltaPosition = new Vector2(x, -x), phase = phase };
    }

    [Fact]
    public void PanIsClampedToTheContentPinchScalesWithinHalfAndDouble()
    {
        var map = new GameObject("Map").AddComponent<RectTransform>();
        map.sizeDelta = new Vector2(1440, 2560);
        var zoom = map.gameObject.AddComponent<ChangeBigandSmall>();
        // The first pan of (300, -300) is taken as is. The second, of (600, -600), would reach
        // (900, -900) but is clamped to (360, -840).
        Input.SetTouches(Finger(300));
        EngineHost.Step();
        Assert.Equal(new Vector3(300, -300, 0), map.localPosition);
        Input.SetTouches(Finger(600));
        EngineHost.Step();
        Assert.Equal(new Vector3(360, -840, 0), map.localPosition);

        // The second finger begins 100 apart from the first. At 150 the scale is 1.5, the ratio of
        // the distances. At 500 it stops at 2, and at 10 it stops at 0.5.
        Input.SetTouches(Finger(0), Finger(100, TouchPhase.Began));
        EngineHost.Step();
        Input.SetTouches(Finger(0), Finger(150));
        EngineHost.Step();
        Assert.Equal(1.5f, map.localScale.x, 3);
        Input.SetTouches(Finger(0), Finger(500));
        EngineHost.Step();
        Assert.Equal(Vector3.one * 2, map.localScale);
        Input.SetTouches(Finger(0), Finger(10));
        EngineHost.Step();
        Assert.Equal(Vector3.one * 0.5f, map.localScale);
        // At scale 0.5, a pan of (100, -100) from (360, -840) is clamped to (0, -200).
        Input.SetTouches(Finger(100));
        EngineHost.Step();
        Assert.Equal(new Vector3(0, -200, 0), map.localPosition);

        // setUnity with the scroll wheel at -1 sets the scale to 0.33, below the 0.5 that pinching
        // stops at.
        Input.SetAxis("Mouse ScrollWheel", -1);
        zoom.setUnity();
        Assert.Equal(Vector3.one * 0.33f, map.localScale);
    }

    [Fact]
    public void GyroTiltMovesTheBackgroundWithinItsBounds()
    {
        // With half-second frames, the first step is expected to turn the gyro on.
        EngineHost.FrameTime = 0.5f;
        var background = new GameObject("Background").transform;
        background.gameObject.AddComponent<Gravity>();
        EngineHost.Step();
        Assert.True(Input.gyro.enabled);
        float[] tilts = { 0.5f, 0, 0.47f, 0, 0.47f, -0.5f };
        float[] xs = { 120, 40, -120 };
        for (int i = 0; i < 3; i++)
        {
            // Each pass sets the attitude's x and y from a pair in tilts and checks the x offset
            // from xs that follows.
            Input.gyro.attitude = new Quaternion(tilts[2 * i], tilts[2 * i + 1], 0, 1);
            EngineHost.Step();
            Assert.Equal(xs[i], background.localPosition.x, 3);
        }
        // Tilts that move one axis keep the other axis's offset.
        Input.gyro.attitude = new Quaternion(0.47f, 0, 0, 1);
        EngineHost.Step();
        Assert.Equal(new Vector3(-120, 0.1f, 0), background.localPosition);
        Input.gyro.attitude = new Quaternion(0, 0, 0, 1);
        EngineHost.Step();
        Assert.Equal(new Vector3(-120, 0.1f, 0), background.localPosition);
    }
}
