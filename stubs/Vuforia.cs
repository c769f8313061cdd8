// Stand-in for Vuforia's AR camera (Vuforia): the controller has started, so it calls back at once; the camera keeps
// the focus mode that is set and answers true for the modes it has (all, unless the host's part takes one away).
using System;
using System.Collections.Generic;

namespace Vuforia
{
    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();

        public void RegisterVuforiaStartedCallback(Action callback) => callback();
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public readonly HashSet<FocusMode> supportedModes = new HashSet<FocusMode>(Enum.GetValues<FocusMode>());

        public FocusMode focusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            if (!supportedModes.Contains(mode))
                return false;
            focusMode = mode;
            return true;
        }
    }
}
