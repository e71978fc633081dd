// Stand-in for the gamepad library (InControl): one active device whose buttons, sticks and
// triggers the host's part sets; WasPressed holds only in the frame after the press was set.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        internal int pressed_frame = -1;
        public float Value { get; private set; }
        public bool IsPressed => Value > 0.5f;
        public bool WasPressed => IsPressed && pressed_frame == Time.frameCount;

        // Set by the host's part: 1 presses a button, 0 lets it go.
        public void Set(float value)
        {
            if (value > 0.5f && !IsPressed) pressed_frame = Time.frameCount + 1;
            Value = value;
        }
    }

    public class TwoAxisInputControl
    {
        public float X, Y;
    }

    public class InputDevice
    {
        public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(), Action3 = new InputControl(), Action4 = new InputControl();
        public readonly InputControl LeftBumper = new InputControl(), RightBumper = new InputControl();
        public readonly InputControl DPadUp = new InputControl(), DPadDown = new InputControl(), DPadLeft = new InputControl(), DPadRight = new InputControl();
        public readonly InputControl Menu = new InputControl(), RightStickButton = new InputControl();
        public readonly InputControl LeftTrigger = new InputControl(), RightTrigger = new InputControl();
        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl(), RightStick = new TwoAxisInputControl();
        public float LeftStickX => LeftStick.X;
        public bool MenuWasPressed => Menu.WasPressed;

        public InputControl AnyButton
        {
            get
            {
                InputControl any = new InputControl();
                foreach (InputControl c in new[] { Action1, Action2, Action3, Action4, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight, Menu, RightStickButton })
                {
                    if (c.WasPressed)
                    {
                        any.Set(1f);
                        any.pressed_frame = Time.frameCount;
                    }
                }
                return any;
            }
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice();
    }
}
