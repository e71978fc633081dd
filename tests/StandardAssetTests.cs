using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class StandardAssetTests
{
    static Transform Read(MemoryStream stream, Transform into)
    {
        stream.Position = 0;
        new ES2_Transform().Read(new ES2Reader(stream), into);
        return into;
    }

    [Fact]
    public void TransformRoundTripsThroughTheSaveLibrary()
    {
        Level.Build();
        Transform saved = new GameObject("Saved").transform;
        saved.localPosition = new Vector3(1f, 2f, 3f);
        saved.localRotation = Quaternion.Euler(10f, 20f, 30f);
        saved.localScale = new Vector3(2f, 3f, 4f);
        saved.tag = "Player";
        MemoryStream stream = new MemoryStream();
        new ES2_Transform().Write(saved, new ES2Writer(stream));
        stream.Position = 0;
        Transform read = (Transform)new ES2_Transform().Read(new ES2Reader(stream));
        Assert.Equal((saved.localPosition, saved.localRotation, saved.localScale, "Player"), (read.localPosition, read.localRotation, read.localScale, read.tag));

        saved.localPosition = new Vector3(1f, float.PositiveInfinity, 3f);
        stream = new MemoryStream();
        new ES2_Transform().Write(saved, new ES2Writer(stream));
        Assert.Equal(Vector3.zero, Read(stream, new GameObject("Infinite").transform).localPosition);

        stream = new MemoryStream();
        ES2Writer writer = new ES2Writer(stream);
        writer.writer.Write((byte)2);
        writer.Write(new Vector3(5f, 6f, 7f));
        writer.Write(saved.localRotation);
        Transform partial = Read(stream, new GameObject("Partial").transform);
        Assert.Equal((new Vector3(5f, 6f, 7f), saved.localRotation, Vector3.one, "Untagged"), (partial.localPosition, partial.localRotation, partial.localScale, partial.tag));
    }

    [Fact]
    public void ThrottleEasesBackWhenLetGoBelowTheTop()
    {
        InterfaceController IC = Play.Start().IC;
        Slider slider = IC.ThrottleSlider;
        slider.value = 0.2f;
        Level.Run(0.4f);
        Assert.Equal(0.4f, slider.value, 3);
        Level.Run(1f);
        Assert.Equal(0.5f, slider.value);
        IC.ThrottleSliderScript.steering = true;
        IC.ThrottleSliderScript.steering_vel = 0.5f;
        slider.value = 0.2f;
        Level.Run(0.4f);
        Assert.Equal(0.3f, slider.value, 3);

        slider.value = 0.9f;
        Level.Run(0.4f);
        Assert.Equal(0.9f, slider.value);
        IC.ThrottleSliderScript.OnBeginDrag(new PointerEventData());
        slider.value = 0.2f;
        Level.Run(0.4f);
        Assert.Equal(0.2f, slider.value);
        IC.ThrottleSliderScript.OnEndDrag(new PointerEventData());
        Level.Run(0.4f);
        Assert.Equal(0.3f, slider.value, 3);
    }

    // Holds an axis for a time, lets it go and lets the camera settle.
    static Vector3 Settle(LevelController LC, string axis, float value, float held)
    {
        CrossPlatformInputManager.SetAxis(axis, value);
        Level.Run(held);
        CrossPlatformInputManager.SetAxis(axis, 0f);
        Level.Run(4f);
        return LC.ExternalCamera.transform.position - LC.ExternalCamera.target.position;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);

    [Fact]
    public void FollowCameraOrbitsZoomsFlipsAndResets()
    {
        LevelController LC = Play.Start();
        Near(new Vector3(0f, 5f, -10f), Settle(LC, "Look_X", 0f, 0f));
        Near(new Vector3(0f, 5f, 10f), Settle(LC, "CameraClick", 1f, 0.5f));
        Near(new Vector3(0f, 5f, 10f), Settle(LC, "CameraClick", 1f, 1.5f));
        Near(new Vector3(0f, 1f, 3f), Settle(LC, "PinchValue", 100f, 0.5f));
        Settle(LC, "Look_Y", 1f, 1f);
        Near(new Vector3(0f, 1f, -3f), Settle(LC, "CameraReset", 1f, 0.1f));
        Near(new Vector3(0f, 5f, -10f), Settle(LC, "PinchValue", -100f, 0.5f));

        Transform tractor = LC.Vehicles[0].transform;
        LC.ExternalCamera.SetTarget(tractor, new Vector2(2f, 6f), new Vector2(4f, 8f));
        Near(new Vector3(0f, 6f, -8f), Settle(LC, "Look_X", 0f, 0f));

        LC.ExternalCamera.enabled = false;
        tractor.position += new Vector3(0f, 0f, 5f);
        Near(new Vector3(0f, 6f, -8f), Settle(LC, "PinchValue", 100f, 0.5f));
    }

    [Fact]
    public void TouchPadSteersPinchesAndCountsTaps()
    {
        Level.Build();
        GameObject pad = Level.Make("Touch Pad", new Vector3(960f, 540f, 0f));
        pad.AddComponent<Text>();
        TouchPad touch_pad = pad.AddComponent<TouchPad>();
        touch_pad.sensitivityMultiplier = 2f;
        Play.Frame();
        touch_pad.OnPointerDown(new PointerEventData { pointerId = 0 });
        Input.touches = new[] { new Touch { position = new Vector2(1060f, 640f) } };
        Play.Frame();
        Assert.Equal(1.414f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        Assert.Equal(1.414f, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        touch_pad.OnPointerUp(new PointerEventData { pointerId = 0 });
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        // A second finger steers after the first, elsewhere on the screen, is lifted.
        touch_pad.OnPointerDown(new PointerEventData { pointerId = 1 });
        Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(860f, 440f) } };
        Play.Frame();
        Assert.Equal(-1.414f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
        touch_pad.OnPointerUp(new PointerEventData { pointerId = 1 });

        Input.touches = new[] { new Touch { position = new Vector2(830f, 540f), deltaPosition = new Vector2(20f, 0f) }, new Touch { position = new Vector2(1090f, 540f), deltaPosition = new Vector2(-20f, 0f) } };
        touch_pad.sensitivityMultiplier = 1f;
        Play.Frame();
        Assert.Equal(10f, CrossPlatformInputManager.GetAxis("PinchValue"));
        Input.touches[0].position = new Vector2(100f, 540f);
        Play.Frame();
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("PinchValue"));
        Input.touches = new Touch[0];
        Level.Run(1f);

        for (int tap = 2; tap <= 3; tap++)
        {
            touch_pad.OnPointerDown(new PointerEventData());
            touch_pad.OnPointerUp(new PointerEventData());
            Play.Frame();
        }
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("CameraClick"));
        touch_pad.OnPointerDown(new PointerEventData());
        touch_pad.OnPointerUp(new PointerEventData());
        Play.Frame();
        Assert.Equal((1f, 0f), (CrossPlatformInputManager.GetAxis("CameraReset"), CrossPlatformInputManager.GetAxis("CameraClick")));
        Level.Run(0.75f);
        Assert.Equal((0f, 0f), (CrossPlatformInputManager.GetAxis("CameraReset"), CrossPlatformInputManager.GetAxis("CameraClick")));
    }
}
