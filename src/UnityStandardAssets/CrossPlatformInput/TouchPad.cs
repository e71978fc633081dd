using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;




//this script should be added to the parent object of the two axis elements
namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Drives the shared virtual axes from one held pointer, and each frame also publishes the
    /// PinchValue, CameraClick and CameraReset axes.
    /// </summary>
    public class TouchPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
        public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input
        public float Xsensitivity = 1f;
        public float Ysensitivity = 1f;
        public float sensitivityMultiplier = 1f;
        public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
        public ControlStyle controlStyle = ControlStyle.Absolute; // Controls how the DPad will move, either Absolute or Relative


        public float PinchValue;
        private Vector3 m_StartPos;
        private Vector2 m_PreviousDelta; // the change in position of the pointer since last frame
        private Vector3 m_JoytickOutput; // the final output from the tilt function, this is what we pass to the input
        private bool m_UseX; // Toggle for using the x axis
        private bool m_UseY; // Toggle for using the Y axis
        private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
        private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input
        private bool m_Dragging;
        private bool pinching;
        private int m_Id = -1;
        private Vector2 m_PreviousTouchPos; // swipe style control touch
        private float doubletaptimer = 0; //hacky timer to reset touch countup and countdown
        private int touchcountdown, touchcountup;//hacky way to hack in additional functionality to count number of touches for camera control

        // Use this for initialization
        private void OnEnable()
        {
            // Axes are looked up by name, so several pads using the same names feed the same
            // virtual axis.
            CreateVirtualAxes();
        }
        private Vector3 m_Center;
        private Text m_Text;
        void Start()
        {

            // In Absolute style, steering is measured from this Text object's position.
            m_Text = GetComponent<Text>();
            m_Center = m_Text.transform.position;
        }

        private void CreateVirtualAxes()
        {

            // set axes to use
            m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
            m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

            // create new axes based on axes to use
            if (m_UseX)
            {
                if (CrossPlatformInputManager.AxisExists(horizontalAxisName)){
                    m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
                }
                else
                {
                    m_HorizontalVirtualAxis =  new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                    CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
                }
            }
            if (m_UseY)
            {
                if (CrossPlatformInputManager.AxisExists(verticalAxisName))
                {
                    m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
                }
                else
                {
                    m_VerticalVirtualAxis =  new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                    CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
                }
            }
        }
        private void UpdateVirtualAxes(Vector3 value)
        {
            // Only direction survives. The output length is always sensitivityMultiplier, and a
            // zero vector stays zero, which is how OnPointerUp centres the axes.
            value = value.normalized * sensitivityMultiplier;

            if (m_UseX)
            {
                m_HorizontalVirtualAxis.Update(value.x);
            }

            if (m_UseY)
            {
                m_VerticalVirtualAxis.Update(value.y);
            }
        }



        public void OnPointerDown(PointerEventData data)
        {
            // The 0.75 s window opens only on the first press of a sequence. A press made with
            // another finger down opens none, and its count is cleared on the next frame.
            if (Input.touchCount <= 1 && touchcountdown == 0)
            {
                doubletaptimer = 0.75f;//time in seconds consecutive tap have to be inside of
            }
            // A press and a release each add one, so one tap counts 2, two taps count 4 and three
            // taps count 6.
            touchcountdown = touchcountdown + 1;

            m_Dragging = true;
            m_Id = data.pointerId;

            // In Relative and Swipe styles, steering is measured from where the finger landed.
            if (controlStyle != ControlStyle.Absolute)
                m_Center = data.position;
        }



        void Update()
        {
            // Cleared every frame, so it is true only in frames where two in-range touches are
            // found.
            pinching = false;
            if (Input.touchCount >= 2)
            {
                var touch1 = Input.GetTouch(0);
                var touch2 = Input.GetTouch(1);

                // If there's 3 touches then prefer touch0 and touch1. If one is out of range, then grab the 3rd touch
                if (Input.touchCount == 3)
                {
                    // The middle region is 20% to 80% of each screen dimension; on a 1920-wide
                    // screen, x must lie between 384 and 1536. Only touch 0 is ever swapped for
                    // touch 2.
                    if (touch1.position.x < 0.2f * Screen.width || touch1.position.x > 0.8f * Screen.width ||
                        touch1.position.y < 0.2f * Screen.height || touch1.position.y > 0.8f * Screen.height)
                    {
                        touch1 = Input.GetTouch(2);
                    }
                }

                // Only pinch if both touches start within the middle of the screen so panel writing/erasing is unaffected
                if (touch1.position.x > 0.2f * Screen.width && touch1.position.x < 0.8f * Screen.width &&
                    touch1.position.y > 0.2f * Screen.height && touch1.position.y < 0.8f * Screen.height)
                {
                    if (touch2.position.x > 0.2f * Screen.width && touch2.position.x < 0.8f * Screen.width &&
                        touch2.position.y > 0.2f * Screen.height && touch2.position.y < 0.8f * Screen.height)
                    {
                        // Last frame's positions are rebuilt by subtracting each touch's delta.
                        var tzero = touch1.position - touch1.deltaPosition;
                        var tone = touch2.position - touch2.deltaPosition;

                        float prevTouchDeltaMag = (tzero - tone).magnitude;
                        float touchDeltaMag = (touch1.position - touch2.position).magnitude;

                        // Find the difference in the distances between each frame
                        float deltaMagnitudeDiff = (prevTouchDeltaMag - touchDeltaMag);

                        // Positive when the fingers close. A gap shrinking from 300 to 260 gives
                        // 40, which becomes 10 with a multiplier of 1.
                        PinchValue = deltaMagnitudeDiff * sensitivityMultiplier * 0.25f;
                        pinching = true;
                    }
                    else
                    {
                        PinchValue = 0;
                    }
                }
                else
                {
                    PinchValue = 0;
                }
            }
            else
            {
                PinchValue = 0;
            }

            //extra code to implement camera reset and double finger click hacked in: because I dont want add new virtual inputs 
            CrossPlatformInputManager.SetAxis("PinchValue", PinchValue);
            // Counts clear once 0.75 s have passed since the first press, so taps only combine
            // inside that window.
            doubletaptimer = doubletaptimer - Time.deltaTime;
            if (doubletaptimer <= 0)
            {
                touchcountup = 0;
                touchcountdown = 0;
            }

            // Reset is checked first, so three taps report reset alone and click is held at 0.
            if (touchcountdown >= 6)
            {
                CrossPlatformInputManager.SetAxis("CameraReset", 1);
                CrossPlatformInputManager.SetAxis("CameraClick", 0);
            }
            else
            {
                CrossPlatformInputManager.SetAxis("CameraReset", 0);

                if (touchcountdown >= 4)
                {
                    CrossPlatformInputManager.SetAxis("CameraClick", 1);
                }
                else
                {
                    CrossPlatformInputManager.SetAxis("CameraClick", 0);
                }
            }

            //end of custom code//////


            if (!m_Dragging)
            {
                return;
            }

            // While pinching, the steering axes keep whatever value was last sent.
            if (pinching)
            {
                return;
            }

            // m_Id is the held finger's id, -1 while no pointer is held; its touch is looked up by id.
            int index = System.Array.FindIndex(Input.touches, touch => touch.fingerId == m_Id);
            if (index != -1)
            {
                if (controlStyle == ControlStyle.Swipe)
                {
                    // The previous frame's touch becomes the centre, so the output follows the
                    // direction of motion between frames.
                    m_Center = m_PreviousTouchPos;
                    m_PreviousTouchPos = Input.touches[index].position;
                }
                Vector2 pointerDelta = new Vector2(Input.touches[index].position.x - m_Center.x, Input.touches[index].position.y - m_Center.y).normalized;
                pointerDelta.x *= Xsensitivity * (1920f / Screen.width) * sensitivityMultiplier;
                pointerDelta.y *= Ysensitivity * (1920f / Screen.width) * sensitivityMultiplier;
                UpdateVirtualAxes(new Vector3(pointerDelta.x, pointerDelta.y, 0));
            }


        }

        public void OnPointerUp(PointerEventData data)
        {
            // The release supplies the second count of a tap.
            touchcountdown += 1;
            m_Dragging = false;
            m_Id = -1;
            UpdateVirtualAxes(Vector3.zero);
        }


        public enum AxisOption
        {
            // Options for which axes to use
            Both, // Use both
            OnlyHorizontal, // Only horizontal
            OnlyVertical // Only vertical
        }

        public enum ControlStyle
        {
            Absolute, // operates from a fixed reference
            Relative, // operates from the center of the image
            Swipe, // swipe control
        }


    }
}
