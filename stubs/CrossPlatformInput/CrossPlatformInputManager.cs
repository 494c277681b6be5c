// Stand-in for UnityStandardAssets.CrossPlatformInput: CrossPlatformInputManager with virtual axes and
// buttons (set by on-screen controls, the example's commands or tests) and ButtonHandler, the on-screen
// button component. A button is "down" only in the frame after it was pressed (Time.frameCount + 1),
// "up" likewise after release; names never registered read as 0 / not pressed.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public class VirtualAxis
        {
            public string name { get; private set; }
            private float m_value;

            public VirtualAxis(string name) { this.name = name; }

            public void Update(float value) { m_value = value; }
            public float GetValue { get { return m_value; } }
            public float GetValueRaw { get { return m_value; } }
        }

        public class VirtualButton
        {
            public string name { get; private set; }
            private int m_lastPressedFrame = -5;
            private int m_releasedFrame = -5;
            private bool m_pressed;

            public VirtualButton(string name) { this.name = name; }

            public void Pressed()
            {
                if (m_pressed)
                    return;
                m_pressed = true;
                m_lastPressedFrame = Time.frameCount;
            }

            public void Released()
            {
                if (!m_pressed)
                    return;
                m_pressed = false;
                m_releasedFrame = Time.frameCount;
            }

            public bool GetButton { get { return m_pressed; } }
            public bool GetButtonDown { get { return m_lastPressedFrame + 1 == Time.frameCount; } }
            public bool GetButtonUp { get { return m_releasedFrame + 1 == Time.frameCount; } }
        }

        private static readonly Dictionary<string, VirtualAxis> s_axes = new Dictionary<string, VirtualAxis>();
        private static readonly Dictionary<string, VirtualButton> s_buttons = new Dictionary<string, VirtualButton>();

        public static bool AxisExists(string name) { return s_axes.ContainsKey(name); }
        public static bool ButtonExists(string name) { return s_buttons.ContainsKey(name); }

        public static void RegisterVirtualAxis(VirtualAxis axis) { s_axes[axis.name] = axis; }
        public static void RegisterVirtualButton(VirtualButton button) { s_buttons[button.name] = button; }
        public static void UnRegisterVirtualAxis(string name) { s_axes.Remove(name); }
        public static void UnRegisterVirtualButton(string name) { s_buttons.Remove(name); }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return s_axes.TryGetValue(name, out axis) ? axis : null;
        }

        private static VirtualAxis Axis(string name)
        {
            VirtualAxis axis;
            if (!s_axes.TryGetValue(name, out axis))
                s_axes[name] = axis = new VirtualAxis(name);
            return axis;
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!s_buttons.TryGetValue(name, out button))
                s_buttons[name] = button = new VirtualButton(name);
            return button;
        }

        public static float GetAxis(string name) { return AxisExists(name) ? s_axes[name].GetValue : 0f; }
        public static float GetAxisRaw(string name) { return AxisExists(name) ? s_axes[name].GetValueRaw : 0f; }
        public static bool GetButton(string name) { return ButtonExists(name) && s_buttons[name].GetButton; }
        public static bool GetButtonDown(string name) { return ButtonExists(name) && s_buttons[name].GetButtonDown; }
        public static bool GetButtonUp(string name) { return ButtonExists(name) && s_buttons[name].GetButtonUp; }

        public static void SetButtonDown(string name) { Button(name).Pressed(); }
        public static void SetButtonUp(string name) { Button(name).Released(); }
        public static void SetAxis(string name, float value) { Axis(name).Update(value); }
        public static void SetAxisPositive(string name) { Axis(name).Update(1f); }
        public static void SetAxisNegative(string name) { Axis(name).Update(-1f); }
        public static void SetAxisZero(string name) { Axis(name).Update(0f); }

        /// <summary>Stand-in only: forget every axis and button (test isolation).</summary>
        public static void ResetForTest()
        {
            s_axes.Clear();
            s_buttons.Clear();
        }
    }

    /// <summary>On-screen button: its Name is the virtual button (or axis) it drives.</summary>
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState() { CrossPlatformInputManager.SetButtonDown(Name); }
        public void SetUpState() { CrossPlatformInputManager.SetButtonUp(Name); }
        public void SetAxisPositiveState() { CrossPlatformInputManager.SetAxisPositive(Name); }
        public void SetAxisNeutralState() { CrossPlatformInputManager.SetAxisZero(Name); }
        public void SetAxisNegativeState() { CrossPlatformInputManager.SetAxisNegative(Name); }
    }
}
