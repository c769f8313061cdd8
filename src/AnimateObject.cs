using UnityEngine;

/// <summary>
/// In, Out and InOut shape the progress used by setTransform; at time 0.5 they give roughly 0.25,
/// 0.75 and 0.5 of the way.
/// </summary>
public enum Ease { Linear, In, Out, InOut}

/// <summary>
/// Animates the transform of a GameObject with local offsets.
/// </summary>
public class AnimateObject : MonoBehaviour
{
    /// <summary>
    /// Captured once in Awake. Forward animateOnEnable animations and all backwards animations aim
    /// at these values.
    /// </summary>
    public Vector3 originPosition { get; private set; }

    public Quaternion originRotation { get; private set; }

    public Vector3 originScale { get; private set; }

    public float animationProgress { get; private set; }

    public bool isAnimating { get; private set; }

    [Tooltip("The object will animate its position to this offset.")]
    public Vector3 localPositionOffset = Vector3.zero;

    [Tooltip("The object will animate its rotation to this offset.")]
    public Vector3 localRotationOffset = Vector3.zero;

    [Tooltip("The object will animate its scale to this offset.")]
    public Vector3 localScaleOffset = Vector3.zero;

    [Tooltip("Duration of the animation in seconds.")]
    public float duration = 1f;

    private float secondsPerStep;

    private float _duration;

    [Tooltip("Frames Per Second of the animation.")]
    public float fps = 60f;

    private bool bypassOnDisable;

    [Tooltip("Target Object that will be animated. If None, it will use the GameObject this component is attached to.")]
    public GameObject targetObject;

    [Tooltip("Set the Local Offset Animation easing.")]
    public Ease easing;

    [Tooltip("Keybind to start animating the Local Offset Animation or Animation Clip.")]
    public KeyCode keybind;

    [Tooltip("Use an AnimationClip.\nLocal Offsets will be ignored.\nDuration will be taken from AnimationClip.\nFps will be taken from AnimationClip.\nEasing will be ignored.\nAnimate On Enable will be forced on.")]
    public AnimationClip animationClip;

    [Tooltip("Start animating this object when it is enabled and back when it is disabled.\nCaution: uses StopAllCoroutines() on this object!\nLinear easing will be forced.\nThis component will disable on start.")]
    public bool animateOnEnable;

    [Tooltip("Enable debug log messages that will be displayed in the console.")]
    public bool ShowDebugMessages;


    /// <summary>
    /// secondsPerStep is the wait between steps, e.g. fps 60 gives about 0.0167 s. _duration keeps
    /// the configured length, because duration is shortened when an animation resumes midway and
    /// restored when it finishes.
    /// </summary>
    public void Awake()
    {
        if (animationClip)
        {
           _duration = animationClip.length;
            secondsPerStep = (1f / animationClip.frameRate);
        }
        else
        {
            _duration = duration;
            secondsPerStep = 1f / fps;
        }
        
        
        /*
        * Enable AnimationClip animation.
        */
        if (!animateOnEnable && animationClip)
        {
            // A clip can only be driven by enabling and disabling the component.
            animateOnEnable = true;
        }

        /*
        * Disable component.
        */
        if (animateOnEnable)
        {
            // The bypass makes the next OnDisable skip the backwards animation, so disabling here
            // does not animate.
            bypassOnDisable = true;
            enabled = false;
            easing = Ease.Linear;
        }

        /*
        * If there is no target object, this will be the target object.
        */
        if (!targetObject)
        {
            // The origin capture below must come after this fallback so that it reads the right
            // transform.
            targetObject = gameObject;
        }

        originPosition = targetObject.transform.localPosition;
        originRotation = targetObject.transform.localRotation;
        originScale = targetObject.transform.localScale;
    }


    public void OnEnable()
    {
        if (animateOnEnable)
        {
            if(ShowDebugMessages)
                Debug.Log("Enabled AnimateObject component.");

            easing = Ease.Linear;
            startLocalAnimation();
        }
    }

    public void OnApplicationQuit()
    {
        // Quitting disables components. Without this, OnDisable would start backwards coroutines
        // during shutdown.
        bypassOnDisable = true;
    }

    public void OnDisable()
    {
        /*
        * If animateOnEnable is enabled, animate backwards.
        */
        if (animateOnEnable)
        {
            if (ShowDebugMessages)
                Debug.Log("Disabled AnimateObject component.");

            if (bypassOnDisable)
            {
                // The bypass is single-use: only one disable is skipped.
                enabled = false;
                bypassOnDisable = false;
            }
            else
            {
                easing = Ease.Linear;
                startLocalAnimationBackwards();
            }
        }
    }
    

    public void Update()
    {
        /*
        * Check keybind.
        */
        if (keybind != KeyCode.None)
        {
            // The keybind works for clips, or for offset animations that are not driven by
            // enable/disable.
            if (animationClip || (!animationClip && !animateOnEnable))
            {
                if (Input.GetKeyDown(keybind))
                {
                    startLocalAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Bypass the animation from playing backwards when disabled.
    /// </summary>
    public void enableBypassOnDisable()
    {
        bypassOnDisable = true;
    }

    /// <summary>
    /// Start animating this GameObject.
    /// </summary>
    public void startLocalAnimation()
    {
        // Taken before any coroutine is stopped so that the elapsed time is measured from this
        // call.
        var startTime = Time.time;


        /*
        * If animation clip is present, animate the object from "clip" file.
        */
        if (animationClip)
        {
            /*
            * Stop all previous coroutines.
            */
            StopAllCoroutines();

            /*
            * If the animation is already playing, modify the animation position.
            */
            if (isAnimating)
            {
                // A restart mid-clip shortens duration by the progress already reached. The
                // coroutine sets it back to _duration when it ends.
                duration = 1f - animationProgress;
            }

            isAnimating = true;

            if (ShowDebugMessages)
                Debug.Log("Started AnimationClip animation forwards.");

            StartCoroutine(sampleAnimation(startTime, true));
        }
        /*
        * Use local offset animation.
        */
        else
        {
            var beginPosition = targetObject.transform.localPosition;
            var beginRotation = targetObject.transform.localRotation;
            var beginScale = targetObject.transform.localScale;

            Vector3 endPosition;
            Quaternion endRotation;
            Vector3 endScale;


            /*
            * If animateOnEnable is enabled, animate the object from its origin.
            */
            if (animateOnEnable)
            {
                /*
                * Stop all previous coroutines.
                */
                StopAllCoroutines();

                /*
                * If the animation is already playing, modify the animation position.
                */
                if (isAnimating)
                {
                    // Resumes for the remaining share of the full length, e.g. _duration 2 s at
                    // progress 0.25 leaves 1.5 s. The begin values are the current transform, so
                    // the movement continues from where it stopped.
                    duration = (1f - animationProgress) * _duration;
                }

                // Targets are measured from the origin, so repeated enabling never stacks offsets.
                endPosition = originPosition + localPositionOffset;
                endRotation = Quaternion.Euler(originRotation.eulerAngles + localRotationOffset);
                endScale = originScale + localScaleOffset;
                isAnimating = true;

                if (ShowDebugMessages)
                    Debug.Log("Started local offset animation forwards.");

                StartCoroutine(waitAndAnimate(beginPosition, beginRotation, beginScale, endPosition, endRotation, endScale, startTime));
            }
            else
            {
                // Without animateOnEnable, each accepted key press adds another offset to the
                // current transform. Presses made while animating are ignored.
                if (!isAnimating)
                {
                    endPosition = targetObject.transform.localPosition + localPositionOffset;
                    endRotation = Quaternion.Euler(targetObject.transform.localRotation.eulerAngles + localRotationOffset);
                    endScale = targetObject.transform.localScale + localScaleOffset;
                    isAnimating = true;

                    if (ShowDebugMessages)
                        Debug.Log("Started local offset animation.");

                    StartCoroutine(waitAndAnimate(beginPosition, beginRotation, beginScale, endPosition, endRotation, endScale, startTime));
                }
            }
        }
    }

    /// <summary>
    /// Animate the object backwards (back to its original position).
    /// </summary>
    void startLocalAnimationBackwards()
    {
        var startTime = Time.time;

        /*
        * Stop all previous coroutines
        */
        StopAllCoroutines();


        /*
        * If the duration is 0 (which means the object wasn't "disabled" during the animation), assign a duration from the animation progress.
        */
        duration = animationProgress * _duration;
        // Backwards time is proportional to the progress reached, e.g. _duration 1 s at progress
        // 0.4 gives 0.4 s. Zero progress falls back to the full length.
        if (duration == 0)
        {
            duration = _duration;
        }


        /*
        * If animationClip is used, animate the object back with sampled animation from the AnimationClip.
        */
        if (animationClip)
        {
            if (isAnimating)
            {
                // For clips, progress is the sampled clip time, so the backwards run counts down
                // from that point.
                duration = animationProgress;
            }

            isAnimating = true;

            if (ShowDebugMessages)
                Debug.Log("Started AnimationClip animation backwards.");

            StartCoroutine(sampleAnimation(startTime, false));
        }
        /*
        * If an animationClip is not used, use the AnimationOffset to animate the object back to its origin.
        */
        else
        {
            var beginPosition = targetObject.transform.localPosition;
            var beginRotation = targetObject.transform.localRotation;
            var beginScale = targetObject.transform.localScale;

            var endPosition = originPosition;
            var endRotation = originRotation;
            var endScale = originScale;

            isAnimating = true;

            if (ShowDebugMessages)
                Debug.Log("Started local offset animation backwards.");

            StartCoroutine(waitAndAnimate(beginPosition, beginRotation, beginScale, endPosition, endRotation, endScale, startTime));
        }        
    }


    /// <summary>
    /// Local animation using local offsets.
    /// </summary>
    /// <param name="beginPosition"></param>
    /// <param name="beginRotation"></param>
    /// <param name="beginScale"></param>
    /// <param name="endPosition"></param>
    /// <param name="endRotation"></param>
    /// <param name="endScale"></param>
    /// <param name="startTime"></param>
    /// <returns></returns>
    System.Collections.IEnumerator waitAndAnimate(Vector3 beginPosition, Quaternion beginRotation, Vector3 beginScale, Vector3 endPosition, Quaternion endRotation, Vector3 endScale, float startTime)
    {
        // Elapsed time is measured from startTime, so late frames do not lengthen the animation.
        float time = ((Time.time - startTime) / duration);

        /*
        * If "time" value surpasses 1, cap it to 1.
        */
        if (time > 1f)
        {
            time = 1f;
        }

        setTransform(beginPosition, beginRotation, beginScale, endPosition, endRotation, endScale, time);

        /*
         * Set animation progress value for checking.
         */
        // Position, scale and rotation share one time, so their summed distances from the origin
        // give the progress even when one offset is zero.
        animationProgress = (Vector3.Distance(originPosition, targetObject.transform.localPosition) + Vector3.Distance(originScale, targetObject.transform.localScale) + Quaternion.Angle(originRotation, targetObject.transform.localRotation))
            / (Vector3.Distance(originPosition, originPosition + localPositionOffset) + Vector3.Distance(originScale, originScale + localScaleOffset) + Quaternion.Angle(originRotation, Quaternion.Euler(originRotation.eulerAngles + localRotationOffset)));

        // Recomputed every step, so a change to fps takes effect mid-animation.
        secondsPerStep = 1f / fps;

        yield return new WaitForSeconds(secondsPerStep);

        /*
        * Repeat coroutine for animation progress.
        */
        if (time < 1f)
        {
            if (ShowDebugMessages && animateOnEnable)
                Debug.Log("Animation progress: " + Mathf.Round(animationProgress * 100) + "%");

            // Each step starts a fresh coroutine instead of looping. StopAllCoroutines therefore
            // ends the whole chain.
            StartCoroutine(waitAndAnimate(beginPosition, beginRotation, beginScale, endPosition, endRotation, endScale, startTime));
        }
        else
        {
            if (ShowDebugMessages)
                Debug.Log("Finished animating \"" + name + "\".");

            /*
            * Disable coroutines.
            */
            isAnimating = false;
            // Undoes any shortening made by a resume.
            duration = _duration;
        }
    }

    /// <summary>
    /// Animation using an animation clip.
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="forwards"></param>
    /// <returns></returns>
    System.Collections.IEnumerator sampleAnimation(float startTime, bool forwards)
    {
        float time = 0f;

        if (forwards)
        {
            // This reduces to 1 - duration + elapsed. With duration 0.6 after a resume, sampling
            // starts at 0.4 and reaches 1 after 0.6 s.
            time = 1f - (1f - ((Time.time - startTime) / duration)) * duration;
        }
        else
        {
            // Counts down from duration to 0 at one clip second per second.
            time = duration - (Time.time - startTime);
        }
        // The sampled clip time always stays between 0 and 1.
        time = Mathf.Clamp(time, 0f, 1f);

        /*
        * Sample the animation clip at the current time.
        */
        animationClip.SampleAnimation(targetObject, time);
        // For clips, progress equals the sampled time.
        animationProgress = time;

        yield return new WaitForSeconds(secondsPerStep);

        /*
        * Repeat sampleAnimation until the clip has reached its end.
        */
        if (forwards && time < 1f || !forwards && time > 0f)
        {
            if(ShowDebugMessages && animateOnEnable)
                Debug.Log("Animation progress (" + (forwards? "forwards" : "backwards") + "): " + Mathf.Round(time * 100) + "%");

            // Same chaining as waitAndAnimate: one new coroutine per step.
            StartCoroutine(sampleAnimation(startTime, forwards));
        }
        else
        {
            if (ShowDebugMessages)
                Debug.Log("AnimationClip \"" + animationClip.name + "\" finished.");

            /*
            * Disable coroutines.
            */
            isAnimating = false;
            duration = _duration;
        }
    }

    /// <summary>
    /// Set the transform values of the GameObject.
    /// </summary>
    /// <param name="beginPosition"></param>
    /// <param name="beginRotation"></param>
    /// <param name="beginScale"></param>
    /// <param name="endPosition"></param>
    /// <param name="endRotation"></param>
    /// <param name="endScale"></param>
    /// <param name="time"></param>
    void setTransform(Vector3 beginPosition, Quaternion beginRotation, Vector3 beginScale, Vector3 endPosition, Quaternion endRotation, Vector3 endScale, float time)
    {
        /*
           * Linear easing.
           */
        if (easing == Ease.Linear)
        {
            targetObject.transform.localPosition = Vector3.Lerp(beginPosition, endPosition, time);
            targetObject.transform.localRotation = Quaternion.Slerp(beginRotation, endRotation, time);
            targetObject.transform.localScale = Vector3.Lerp(beginScale, endScale, time);
        }

        /*
        * EaseIn easing.
        */
        else if (easing == Ease.In)
        {
            targetObject.transform.localPosition = Vector3.Lerp(beginPosition, Vector3.Lerp(beginPosition, endPosition, time), time);
            targetObject.transform.localRotation = Quaternion.Slerp(beginRotation, Quaternion.Slerp(beginRotation, endRotation, time), time);
            targetObject.transform.localScale = Vector3.Lerp(beginScale, Vector3.Lerp(beginScale, endScale, time), time);
        }

        /*
        * EaseOut easing.
        */
        else if (easing == Ease.Out)
        {
            targetObject.transform.localPosition = Vector3.Lerp(Vector3.Lerp(beginPosition, endPosition, time), endPosition, time);
            targetObject.transform.localRotation = Quaternion.Slerp(Quaternion.Slerp(beginRotation, endRotation, time), endRotation, time);
            targetObject.transform.localScale = Vector3.Lerp(Vector3.Lerp(beginScale, endScale, time), endScale, time);
        }

        /*
        * EaseInOut easing.
        */
        else if (easing == Ease.InOut)
        {
            targetObject.transform.localPosition = Vector3.Lerp(beginPosition, endPosition, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, time)));
            targetObject.transform.localRotation = Quaternion.Slerp(beginRotation, endRotation, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, time)));
            targetObject.transform.localScale = Vector3.Lerp(beginScale, endScale, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, time)));
        }
    }
}
