// Stand-in for UnityEngine's Input and KeyCode: keys are pressed and released by the stand-in call
// Input.SetKey(key, down); GetKeyDown is true only during the frame after the press.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

        /// <summary>Stand-in only: presses (true) or releases (false) a key.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) s_held.Remove(key);
            else if (s_held.Add(key)) s_down.Add(key);
        }

        internal static void EndFrame() => s_down.Clear();
        internal static void Reset() { s_held.Clear(); s_down.Clear(); }
    }
}
