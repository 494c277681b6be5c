// Stand-in for UnityStandardAssets.CrossPlatformInput: CrossPlatformInputManager's virtual axes and buttons
// (set by the example's commands or tests; cleared by EngineLoop.Reset) and ButtonHandler.
// A button reads "down" only in the frame after the one it was pressed in: pressed between frames, that is
// the next frame run. Names never set read 0 / not pressed.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class VirtualButton
        {
            public bool pressed;
            public int pressedFrame = -5;
        }

        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, VirtualButton> s_buttons = new Dictionary<string, VirtualButton>();

        static CrossPlatformInputManager() { EngineLoop.OnReset += () => { s_axes.Clear(); s_buttons.Clear(); }; }

        static VirtualButton Button(string name)
        {
            if (!s_buttons.TryGetValue(name, out var b)) s_buttons[name] = b = new VirtualButton();
            return b;
        }

        public static bool ButtonExists(string name) => s_buttons.ContainsKey(name);
        public static float GetAxis(string name) => s_axes.TryGetValue(name, out float v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => s_buttons.TryGetValue(name, out var b) && b.pressed;
        public static bool GetButtonDown(string name) => s_buttons.TryGetValue(name, out var b) && b.pressedFrame + 1 == Time.frameCount;

        public static void SetButtonDown(string name)
        {
            var b = Button(name);
            if (!b.pressed) { b.pressed = true; b.pressedFrame = Time.frameCount; }
        }

        public static void SetButtonUp(string name) => Button(name).pressed = false;
        public static void SetAxis(string name, float value) => s_axes[name] = value;
        public static void SetAxisZero(string name) => SetAxis(name, 0f);
    }

    /// <summary>On-screen button: Name is the virtual button it drives.</summary>
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;
        public void SetUpState() => CrossPlatformInputManager.SetButtonUp(Name);
    }
}
