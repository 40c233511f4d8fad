// Stand-in for the XboxCtrlrInput pad plugin. The pads themselves are a device stand-in: the host
// sets which buttons each pad holds between frames, and a press or release is the change of a
// pad's held buttons from one frame to the next.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace XboxCtrlrInput
{
    public enum XboxController
    {
        Any,
        First,
        Second,
        Third,
        Fourth
    }

    public enum XboxButton
    {
        A,
        B,
        X,
        Y,
        Start,
        LeftBumper,
        RightBumper,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight
    }

    public enum XboxDPad
    {
        Up,
        Down,
        Left,
        Right
    }

    public static class XCI
    {
        /// <summary>Per pad and button: whether it is held, and the frame from which that holds.</summary>
        static readonly Dictionary<(XboxController, XboxButton), (bool held, int frame)> pads = new Dictionary<(XboxController, XboxButton), (bool, int)>();

        /// <summary>The pad's side: the button is held, or not, from the next frame on.</summary>
        public static void SetButton(XboxController pad, XboxButton button, bool held)
        {
            if (pads.TryGetValue((pad, button), out var state) ? state.held != held : held)
                pads[(pad, button)] = (held, Time.frameCount + 1);
        }

        static bool Changed(XboxButton button, XboxController controller, bool held) =>
            pads.Any(p => (controller == XboxController.Any || p.Key.Item1 == controller) && p.Key.Item2 == button
                && p.Value.held == held && p.Value.frame == Time.frameCount);

        public static bool GetButtonDown(XboxButton button, XboxController controller = XboxController.Any) => Changed(button, controller, true);
        public static bool GetButtonUp(XboxButton button, XboxController controller = XboxController.Any) => Changed(button, controller, false);
        public static bool GetDPadDown(XboxDPad padDirection, XboxController controller) => GetButtonDown(XboxButton.DPadUp + (int)padDirection, controller);
    }
}
