// The GUI's small scripts (tweens, delayed buttons, button actions, viewport, anchors, gizmos) and the sample car controller,
// put on objects in the game scene as a scene would, then driven by frames and messages.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the small GUI and controller scripts on fresh objects after Boot. Frames come from
/// Play.Do waits or Engine.Step, and inputs from SendMessage.
/// </summary>
public class WidgetTests
{
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        // The position is set before parenting. Unity's parent setter keeps the world position, so
        // the given position holds.
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        // Uses an absolute tolerance of 0.01 unless a value is given.
        Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
    }

    static void Between(float a, float b, float actual)
    {
        // Requires strictly inside with a 0.01 margin, in either order of a and b. For example,
        // Between(0.7f, 0.1f, x) needs 0.11 < x < 0.69. A tween that has not started or has
        // already finished fails it.
        Assert.True(actual > Math.Min(a, b) + 0.01f && actual < Math.Max(a, b) - 0.01f, actual + " not between " + a + " and " + b);
    }

    [Fact]
    public void AlphaTweensWaitTheirDelayThenFadeAndRemoveThemselves()
    {
        Play.Boot();
        GameObject sprite = Make("Sprite", Vector3.zero);
        UISprite s = Add<UISprite>(sprite);
        MyPlayAlpahaT sa = Add<MyPlayAlpahaT>(sprite);
        // The delay is 0.2 s and the play time 0.4 s, so the tween runs from 0.2 to 0.6 s. The
        // samples at 0.1, 0.4 and 0.7 fall before, in the middle and after.
        sa.startAlpha = 0.2f; sa.endAlpha = 0.9f; sa.delayTime = 0.2f; sa.playTime = 0.4f;
        GameObject font = Make("Font", Vector3.zero);
        UILabel l = Add<UILabel>(font);
        MyPlayAlpahaT fa = Add<MyPlayAlpahaT>(font);
        // The font tween has isOne set to false, unlike the sprite tween.
        fa.isFont = true; fa.isOne = false; fa.startAlpha = 0.7f; fa.endAlpha = 0.1f; fa.delayTime = 0.2f; fa.playTime = 0.4f;

        Play.Do("wait 0.1");
        Near(0.2f, s.color.a);
        Near(0.7f, l.color.a);
        Play.Do("wait 0.3");
        Between(0.2f, 0.9f, s.color.a);
        Between(0.7f, 0.1f, l.color.a);
        Assert.NotNull(sprite.GetComponent<MyPlayAlpahaT>());
        Play.Do("wait 0.3");
        Near(0.9f, s.color.a);
        Near(0.1f, l.color.a);
        // The sprite's finished tween has removed its own component. The font's, with isOne false,
        // stays, and neither object is deactivated.
        Assert.Null(sprite.GetComponent<MyPlayAlpahaT>());
        Assert.NotNull(font.GetComponent<MyPlayAlpahaT>());
        Assert.True(sprite.activeSelf);
    }

    [Fact]
    public void MoveTweensStartAwayFadedOutAndComeBackToTheirPlace()
    {
        Play.Boot();
        // MyPlayMove and MyPlayGameObjectMove start offset from home by startAddPos. The font and
        // texture tweens start at the absolute startPos.
        Vector3 home = new Vector3(1f, 2f, 3f), up = new Vector3(0f, 100f, 0f), far = new Vector3(50f, 0f, 0f);
        GameObject move = Make("Move", home);
        UISprite ms = Add<UISprite>(move);
        MyPlayMove m = Add<MyPlayMove>(move);
        m.startAddPos = up; m.startAlpha = 0.5f; m.endAlpha = 0.8f; m.delayTime = 0.2f; m.playTime = 0.4f;
        GameObject box = Make("Container", home);
        UISprite bs = Add<UISprite>(box);
        MyPlayMove b = Add<MyPlayMove>(box);
        b.isContainer = true; b.startAddPos = up; b.delayTime = 0.2f; b.playTime = 0.4f;
        GameObject obj = Make("Object", home);
        MyPlayGameObjectMove o = Add<MyPlayGameObjectMove>(obj);
        o.startAddPos = -up; o.delayTime = 0.2f; o.playTime = 0.4f;
        GameObject font = Make("Font", home);
        UILabel fl = Add<UILabel>(font);
        MyPlayMoveFont f = Add<MyPlayMoveFont>(font);
        f.startPos = far; f.startAlpha = 0.5f; f.endAlpha = 0.7f; f.delayTime = 0.2f; f.playTime = 0.4f;
        GameObject tex = Make("Texture", home);
        Material mat = new Material();
        Add<UITexture>(tex).material = mat;
        MyPlayMoveUITexture t = Add<MyPlayMoveUITexture>(tex);
        t.startPos = far; t.startAlpha = 0.5f; t.endAlpha = 0.6f; t.delayTime = 0.2f; t.playTime = 0.4f;

        Play.Do("wait 0.1");
        Assert.Equal(home + up, move.transform.position);
        Assert.Equal(home + up, box.transform.position);
        Assert.Equal(home - up, obj.transform.position);
        Assert.Equal(far, font.transform.position);
        Assert.Equal(far, tex.transform.position);
        // Before its delay ends the sprite sits at alpha 0, not at its startAlpha of 0.5. The
        // container keeps alpha 1 throughout.
        Near(0f, ms.color.a);
        Near(1f, bs.color.a);
        Near(0f, fl.color.a);
        // The texture's alpha is read from its material's colour.
        Near(0f, mat.color.a);
        Play.Do("wait 0.3");
        Between(home.y, home.y + 100f, move.transform.position.y);
        Between(home.y, home.y - 100f, obj.transform.position.y);
        Between(home.x, far.x, font.transform.position.x);
        Between(0.5f, 0.8f, ms.color.a);
        Between(0.5f, 0.7f, fl.color.a);
        Between(0.5f, 0.6f, mat.color.a);
        Play.Do("wait 0.3");
        // Every mover ends back on the position it had when the tween was added.
        foreach (GameObject go in new[] { move, box, obj, font, tex }) Assert.Equal(home, go.transform.position);
        Near(0.8f, ms.color.a);
        Near(1f, bs.color.a);
        Near(0.7f, fl.color.a);
        Near(0.6f, mat.color.a);
    }

    [Fact]
    public void RotateAndScaleTweensTurnAndGrowBackToTheSceneValues()
    {
        Play.Boot();
        GameObject value = Make("RotateValue", Vector3.zero);
        value.transform.localEulerAngles = new Vector3(10f, 0f, 20f);
        MyPlayRoateValue v = Add<MyPlayRoateValue>(value);
        v.startAngle = 30f; v.endAngle = 120f; v.delayTime = 0.2f; v.playTime = 0.4f;
        GameObject rot = Make("Rotate", Vector3.zero);
        rot.transform.eulerAngles = new Vector3(0f, 40f, 0f);
        MyPlayRotate r = Add<MyPlayRotate>(rot);
        r.startRotate = new Vector3(0f, 100f, 0f); r.delayTime = 0.2f; r.playTime = 0.8f; r.types = iTween.EaseType.linear;
        GameObject scale = Make("Scale", Vector3.zero);
        scale.transform.localScale = new Vector3(2f, 2f, 2f);
        MyPlayScale sc = Add<MyPlayScale>(scale);
        sc.startScale = new Vector3(0.5f, 0.5f, 0.5f); sc.delayTime = 0.2f; sc.playTime = 0.4f;

        // A single frame already applies the start pose: the value tween sets y to 0, the rotation
        // goes to 100, and the scale to 0.5.
        Engine.Step();
        Near(0f, value.transform.localEulerAngles.y);
        Near(100f, rot.transform.eulerAngles.y);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), scale.transform.localScale);
        Play.Do("wait 0.1");
        // During the delay the rotation holds at its start.
        Near(100f, rot.transform.eulerAngles.y);
        Play.Do("wait 0.3");
        Between(30f, 120f, value.transform.localEulerAngles.y);
        // Only y changes; x stays at 10 and z at 20.
        Near(10f, value.transform.localEulerAngles.x);
        Near(20f, value.transform.localEulerAngles.z);
        Between(100f, 40f, rot.transform.eulerAngles.y);
        Between(0.5f, 2f, scale.transform.localScale.x);
        // At 1.1 s all tweens are done, including the linear 0.8 s rotation. The value tween ends
        // at endAngle 120, while the rotation and scale tweens return to 40 and 2.
        Play.Do("wait 0.7");
        Near(120f, value.transform.localEulerAngles.y);
        Near(40f, rot.transform.eulerAngles.y);
        Assert.Equal(new Vector3(2f, 2f, 2f), scale.transform.localScale);
    }

    [Fact]
    public void ResultScreenButtonsIgnoreTapsForHalfASecond()
    {
        Play.Boot();
        // The result screen is opened by starting its coroutine directly.
        GameManager.Instance.StartCoroutine(GameManager.Instance.ShowGameResult(100, 2, 0f, 0f));
        Play.Do("wait 0.1");
        // A tap 0.1 s after the screen opens hits nothing, and the screen stays on Complete_Group.
        Assert.Contains("tap Button_Garage: nothing hit", Play.Do("tap Button_Garage"));
        Assert.Contains("screen: Complete_Group", Play.Do("screen"));
        Play.Do("wait 0.4");
        // By 0.5 s the button works and opens Shop_Group.
        Assert.DoesNotContain("nothing hit", Play.Do("tap Button_Garage"));
        Assert.Contains("screen: Shop_Group", Play.Do("screen"));
    }

    [Fact]
    public void ButtonActionThrottlesClicksAndTakesMouseDownAndPressMessages()
    {
        Play.Boot();
        List<string> calls = new List<string>();
        GameObject go = Make("Button", Vector3.zero);
        NGUIButtonAction b = Add<NGUIButtonAction>(go);
        b.OnActived = () => calls.Add("actived");
        b.OnTriggerActivedAfter = () => calls.Add("after");
        b.OnQuickClick = () => calls.Add("quick");
        b.OnPressBefore = () => calls.Add("before");
        b.OnPressAfter = () => calls.Add("released");
        b.CanQuickClick = false;
        // A 60 s interval makes the second click fall inside the throttle, so none of its
        // callbacks fire.
        b.IntervalSecond = 60;

        go.SendMessage("OnClick");
        go.SendMessage("OnClick");
        Assert.Equal(new[] { "actived", "after", "quick" }, calls);
        b.IntervalSecond = 0;
        go.SendMessage("OnClick");
        // With no interval the next click fires again, this time without "quick".
        Assert.Equal(new[] { "actived", "after", "quick", "actived", "after" }, calls);

        calls.Clear();
        go.SendMessage("OnMouseDown");
        // OnMouseDown is ignored while NGUI_Button is true.
        Assert.Empty(calls);
        b.NGUI_Button = false;
        go.SendMessage("OnClick");
        go.SendMessage("OnMouseDown");
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        // With NGUI_Button false, OnClick is ignored. OnMouseDown activates the button, and
        // OnPress true and false give "before" and "released".
        Assert.Equal(new[] { "actived", "before", "released" }, calls);
    }

    [Fact]
    public void CarControllerShiftsUpWithRpmAndDownWhenBrakedAndSteersWithTilt()
    {
        Play.Boot();
        GameObject car = Make("TestCar", new Vector3(500f, 0f, 0f));
        Rigidbody body = Add<Rigidbody>(car);
        body.mass = 10f;
        WheelCollider left = Add<WheelCollider>(Make("WheelL", car.transform.position, car.transform));
        WheelCollider right = Add<WheelCollider>(Make("WheelR", car.transform.position, car.transform));
        CarController c = Add<CarController>(car);
        c.FrontLeftWheel = left; c.FrontRightWheel = right;
        c.GearRatio = new float[] { 4f, 3f, 2f, 1f };

        // Gears are indexed into GearRatio, which holds 4, 3, 2 and 1. The upshift happens when
        // wheel rpm times the current ratio reaches 3000, so after leaving gear 0 the rpm
        // satisfies rpm*4 ≥ 3000 but rpm*3 < 3000.
        for (int i = 0; i < 200 && c.CurrentGear == 0; i++) Engine.Step();
        Assert.Equal(1, c.CurrentGear);
        Assert.True(left.rpm * 4f >= 3000f && left.rpm * 3f < 3000f);
        // The controller lowers the body's centre of mass to −0.9 in y.
        Near(-0.9f, body.centerOfMass.y);
        for (int i = 0; i < 300 && c.CurrentGear < 3; i++) Engine.Step();
        Assert.Equal(3, c.CurrentGear);
        Engine.Step();
        // In gear 3, ratio 1, the left wheel gets 600 motor torque.
        Near(600f, left.motorTorque);

        c.EngineTorque = 0f;
        left.brakeTorque = right.brakeTorque = 500f;
        for (int i = 0; i < 300 && c.CurrentGear == 3; i++) Engine.Step();
        Assert.Equal(2, c.CurrentGear);
        // With braking and no engine torque, the downshift to gear 2 comes once rpm falls to 1000
        // or below. The ratio of 1 makes rpm times ratio equal to rpm itself.
        Assert.True(left.rpm <= 1000f && left.rpm * 2f > 1000f);

        Play.Do("tilt -0.5");
        // A tilt of −0.5 steers both front wheels to 5.
        Near(5f, left.steerAngle);
        Near(5f, right.steerAngle);
    }

    [Fact]
    public void ViewportFitsTheRectBetweenItsPointsAndAnchorsGetTheCameraThreeUp()
    {
        Play.Boot();
        GameObject source = Make("SourceCamera", new Vector3(0f, 500f, 0f));
        Camera sourceCam = Add<Camera>(source);
        // 10 units ahead the view is 9.62 x 5.77 half-size: these points sit at a quarter in from each side.
        Transform topLeft = Make("TopLeft", new Vector3(-4.8113f, 502.8868f, 10f)).transform;
        Transform bottomRight = Make("BottomRight", new Vector3(4.8113f, 497.1132f, 10f)).transform;
        GameObject view = Make("ViewCamera", Vector3.zero);
        Camera cam = Add<Camera>(view);
        UIViewport vp = Add<UIViewport>(view);
        // With the rect half the screen high, the fullSize of 2 gives an orthographic size of 1.
        vp.sourceCamera = sourceCam; vp.topLeft = topLeft; vp.bottomRight = bottomRight; vp.fullSize = 2f;
        UIViewport fallback = Add<UIViewport>(Make("Fallback", Vector3.zero));

        GameObject uiCam = Make("UICamera", Vector3.zero);
        Camera ui = Add<Camera>(uiCam);
        Transform a = Make("A", Vector3.zero, uiCam.transform).transform, b = Make("B", Vector3.zero, a).transform;
        SetAnchorUICamera set = Add<SetAnchorUICamera>(Make("C", Vector3.zero, b));
        set.Anchors = new[] { Add<UIAnchor>(Make("Anchor1", Vector3.zero)), Add<UIAnchor>(Make("Anchor2", Vector3.zero)) };

        Engine.Step();
        // The points a quarter in from each side give a rect of 0.25, 0.25, 0.5, 0.5.
        Near(0.25f, cam.rect.x, 0.001f);
        Near(0.25f, cam.rect.y, 0.001f);
        Near(0.5f, cam.rect.width, 0.001f);
        Near(0.5f, cam.rect.height, 0.001f);
        Near(1f, cam.orthographicSize, 0.002f);
        // A viewport with no sourceCamera set falls back to Camera.main.
        Assert.Same(Camera.main, fallback.sourceCamera);
        // The script on C finds the camera three parents up (C, then B, then A, then UICamera) and
        // gives it to every anchor in its list.
        Assert.Same(ui, set.Anchors[0].uiCamera);
        Assert.Same(ui, set.Anchors[1].uiCamera);
    }

    [Fact]
    public void DrawGizmosDrawsASphereAtEachChildButNotItself()
    {
        Play.Boot();
        GameObject points = Make("Points", new Vector3(1f, 2f, 3f));
        Add<DrawGizmos>(points).radius = 0.5f;
        Make("P1", new Vector3(1f, 2f, 13f), points.transform);
        Make("P2", new Vector3(-4f, 0f, 3f), points.transform);

        // Console output is captured the same way Play.Do does it, because the gizmo lines are
        // printed rather than returned.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { points.SendMessage("OnDrawGizmos"); }
        finally { Console.SetOut(console); }
        // Spheres are drawn only at the two children's world positions, not at the parent's (1, 2,
        // 3). \r is removed so the line ends compare the same on every platform.
        Assert.Equal("gizmo: sphere at (1.0, 2.0, 13.0) radius 0.5\ngizmo: sphere at (-4.0, 0.0, 3.0) radius 0.5\n",
            output.ToString().Replace("\r", ""));
    }
}
