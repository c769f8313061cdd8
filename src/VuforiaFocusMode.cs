/*
 * Applies a camera focus mode chosen in the Inspector once Vuforia is running. Start hands
 * OnVuforiaStarted to the scene's VuforiaARController as a started callback, so the camera is only
 * set up after Vuforia is running. If no controller is found, nothing is registered and only a log
 * line is written. The callback maps the local FocusMode value to the matching Vuforia mode, and
 * if the device rejects it, it asks for normal focus instead.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// Each value is translated to a CameraDevice.FocusMode member in OnVuforiaStarted; a value outside
/// these four matches no branch and leaves the camera unchanged.
/// </summary>
public enum FocusMode { ContinuousAuto, TriggerAuto, Macro, Infinity }

public class VuforiaFocusMode : MonoBehaviour
{
    // Inspector-exposed properties

    public FocusMode focusMode;

    // Use a Vuforia Handler

    void Start()
    {
        if(VuforiaARController.Instance != null)
            VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        else
            Debug.Log("Failed to find VuforiaARController in current scene");
    }

    void OnVuforiaStarted()
    {
        Debug.Log("Vuforia has started.");

        if (focusMode == FocusMode.ContinuousAuto)
        {
            // use Continuous Auto Focus 
            var result = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            // SetFocusMode returns whether the device accepted the mode; on false, normal focus is
            // requested and the result of that fallback is not checked.
            if (result)
                Debug.Log("Successfully enabled Continuous Auto Focus Mode.");
            else
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        }
        else if (focusMode == FocusMode.TriggerAuto)
        {
            // use Trigger Auto Focus 
            var result = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
            if (result)
                Debug.Log("Successfully enabled Trigger Auto Focus Mode.");
            else
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        }
        else if (focusMode == FocusMode.Macro)
        {
            // use Macro Focus 
            var result = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_MACRO);
            if (result)
                Debug.Log("Successfully enabled Macro Focus Mode.");
            else
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        }
        else if (focusMode == FocusMode.Infinity)
        {
            // use Infinity Focus 
            var result = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_INFINITY);
            if (result)
                Debug.Log("Successfully enabled Infinity Focus Mode.");
            else
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        }
    }
}
