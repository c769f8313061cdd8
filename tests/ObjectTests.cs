/*
 * Drives Unity components for animation, colour fading, a gyroscope camera, looking at a target
 * and Vuforia focus modes through frames of play, then checks transforms, material colours, device
 * state and the log. Objects are built with make under the scene root, and time passes only
 * through play, a quarter second per frame. Expected values come from tracing elapsed time: for
 * example, two frames into a one-second move are its halfway point.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class ObjectAnimationTests : SceneTest
{
    private readonly AnimateObject animate;

    /// <summary>
    /// Every test starts from a one-second animation at four frames per second that moves the
    /// object 2 units along local z, so its halfway mark is z 1.
    /// </summary>
    public ObjectAnimationTests()
    {
        animate = make("Door").AddComponent<AnimateObject>();
        (animate.duration, animate.fps, animate.localPositionOffset) = (1f, 4f, new Vector3(0f, 0f, 2f));
    }

    private float z => animate.transform.localPosition.z;

    [Fact]
    public void ObjectAnimation()
    {
        animate.keybind = KeyCode.Space;
        (animate.localRotationOffset, animate.localScaleOffset) = (new Vector3(0f, 90f, 0f), new Vector3(1f, 1f, 1f));
        play(1);
        // The key press is read by the following frames, after the scene has already run one
        // frame.
        Host.PressKey(KeyCode.Space);
        play(3);
        // Halfway through the one-second move the door is at z 1 of the 2-unit offset.
        Assert.Equal(1f, z, 4);
        // After the second press and six more frames the object rests at the full offsets.
        Host.PressKey(KeyCode.Space);
        play(6);
        Assert.Equal(2f, z, 4);
        Assert.Equal(90f, animate.transform.localRotation.eulerAngles.y, 2);
        // The scale offset adds to the starting scale of 1, giving 2.
        Assert.Equal(2f, animate.transform.localScale.x, 4);
    }

    /// <summary>
    /// With an offset of 2, the halfway positions 0.5, 1.5 and 1 are a quarter, three quarters and
    /// half of the path for ease in, ease out and ease in-out.
    /// </summary>
    [Theory]
    [InlineData(Ease.In, 0.5f)]
    [InlineData(Ease.Out, 1.5f)]
    [InlineData(Ease.InOut, 1f)]
    public void ObjectAnimation_easingHalfWay(Ease easing, float halfWay)
    {
        (animate.keybind, animate.easing) = (KeyCode.Space, easing);
        play(1);
        Host.PressKey(KeyCode.Space);
        play(3);
        Assert.Equal(halfWay, z, 4);
    }

    [Fact]
    public void ObjectAnimation_onEnableAndDisable_resumesMidway()
    {
        // With animateOnEnable set, the component is disabled after the first frame and runs once
        // enabled is set true.
        animate.animateOnEnable = true;
        play(1);
        Assert.False(animate.enabled);
        animate.enabled = true;
        play(2);
        Assert.Equal(1f, z, 4);
        animate.enabled = false;
        play(1);
        // Disabling midway plays the animation back at the same speed, so one frame later z falls
        // from 1 to 0.5.
        Assert.Equal(0.5f, z, 4);
        animate.enabled = true;
        play(1);
        Assert.Equal(1f, z, 4);
        play(3);
        // Running past the end holds z at the 2-unit offset rather than going on to 2.5.
        Assert.Equal(2f, z, 4);
        animate.enabled = false;
        play(5);
        // Five frames back cover more than the full second, so z comes to rest at the start, 0.
        Assert.Equal(0f, z, 4);

        (animate.localPositionOffset, animate.localRotationOffset) = (Vector3.zero, new Vector3(0f, 90f, 0f));
        animate.enabled = true;
        play(2);
        animate.enabled = false;
        play(1);
        // With only a 90 degree turn, two frames forward and one back leave a quarter of it, 22.5
        // degrees.
        Assert.Equal(22.5f, animate.transform.localRotation.eulerAngles.y, 2);
        play(2);
        Assert.Equal(0f, animate.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void ObjectAnimation_withAnimationClip()
    {
        // The clip plays on targetObject, the child door leaf, rather than on the component's own
        // object.
        animate.animationClip = new AnimationClip { frameRate = 4f, to = new Vector3(0f, 0f, 1f) };
        animate.targetObject = make("Door leaf", animate.gameObject);
        float targetZ() => animate.targetObject.transform.localPosition.z;
        play(1);
        // Enabling plays the clip towards z 1, and disabling plays it back towards z 0.
        animate.enabled = true;
        play(2);
        Assert.Equal(0.5f, targetZ(), 4);
        play(3);
        Assert.Equal(1f, targetZ(), 4);
        animate.enabled = false;
        play(2);
        Assert.Equal(0.5f, targetZ(), 4);
        play(3);
        Assert.Equal(0f, targetZ(), 4);
    }
}

public class ColourFadeTests : SceneTest
{
    [Fact]
    public void ColourFade()
    {
        // The material fades from white to blue at four frames per second: after two frames the
        // red channel is halfway at 0.5, and three frames later the colour is fully blue.
        var fade = make("Sky").AddComponent<FadeColor>();
        (fade.targetMaterial, fade.color, fade.fps) = (new Material { color = new Color(1f, 1f, 1f) }, new Color(0f, 0f, 1f), 4);
        play(1);

        fade.startFade();
        play(2);
        Assert.Equal(0.5f, fade.targetMaterial.color.r, 4);
        play(3);
        Assert.Equal(new Color(0f, 0f, 1f), fade.targetMaterial.color);
        fade.color = new Color(1f, 0f, 0f, 0.5f);
        // changeColor sets the new colour at once, alpha included, with no frames played.
        fade.changeColor();
        Assert.Equal(fade.color, fade.targetMaterial.color);
    }
}

public class GyroCameraTests : SceneTest
{
    /// <summary>
    /// Records whether enableMouseLook was reached; the test without a gyroscope expects the camera
    /// script to bring that about.
    /// </summary>
    private class MouseLook : MonoBehaviour
    {
        public bool lookingAround;

        void enableMouseLook() => lookingAround = true;
    }

    private readonly GameObject rig, arCamera;
    private readonly GyroCam gyroCam;

    public GyroCameraTests()
    {
        rig = make("Rig");
        arCamera = make("ARCamera", rig);
        gyroCam = arCamera.AddComponent<GyroCam>();
        gyroCam.rotationFix = make("Rotation fix");
        // The rotation fix starts inactive so the tests can see when the camera script turns it
        // on.
        gyroCam.rotationFix.SetActive(false);
    }

    [Fact]
    public void GyroCamera()
    {
        Host.SetGyroscope(true, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
        play(1);
        // With a gyroscope, one frame puts a camParent object between the rig and the camera, and
        // the camera's local rotation follows the gyro reading with 180 degrees about z added,
        // here (0, 90, 180).
        Assert.Equal("camParent", arCamera.transform.parent.name);
        Assert.Same(rig.transform, arCamera.transform.parent.parent);
        Assert.True(gyroCam.rotationFix.activeInHierarchy);
        // Euler angles are compared as text so that tiny float differences from the quaternion
        // round trip do not fail the test.
        Assert.Equal(new Vector3(0f, 90f, 180f).ToString(), arCamera.transform.localRotation.eulerAngles.ToString());

        gyroCam.rotationFix.SetActive(false);
        // A new reading of 30 degrees about x changes the rotation, but the rotation fix is not
        // switched back on.
        Host.SetGyroscope(true, Quaternion.Euler(new Vector3(30f, 0f, 0f)));
        play(1);
        Assert.False(gyroCam.rotationFix.activeInHierarchy);
        Assert.Equal(new Vector3(30f, 0f, 180f).ToString(), arCamera.transform.localRotation.eulerAngles.ToString());
    }

    [Fact]
    public void GyroCamera_withoutGyroscope()
    {
        var mouseLook = arCamera.AddComponent<MouseLook>();
        play(2);
        Assert.True(mouseLook.lookingAround);
        // Without a gyroscope the camera keeps its identity rotation and the rotation fix stays
        // off.
        Assert.Equal(Quaternion.identity, arCamera.transform.localRotation);
        Assert.False(gyroCam.rotationFix.activeInHierarchy);
    }
}

public class LookAtTargetTests : SceneTest
{
    [Fact]
    public void LookAtTarget()
    {
        var look = make("Arrow").AddComponent<LookAtTarget>();
        look.target = make("Car").transform;
        look.target.position = new Vector3(3f, 5f, 3f);
        play(1);
        // The target at (3, 5, 3) is as far along x as along z from the arrow at the origin, so
        // the yaw is 45 degrees; its height tilts nothing, so pitch and roll stay 0.
        Assert.Equal(new Vector3(0f, 45f, 0f).ToString(), look.transform.eulerAngles.ToString());
        look.target.position = new Vector3(-4f, -2f, 0f);
        play(1);
        // At (-4, -2, 0) the target lies straight along negative x, which is a yaw of 270.
        Assert.Equal(new Vector3(0f, 270f, 0f).ToString(), look.transform.eulerAngles.ToString());
    }
}

public class CameraFocusTests : SceneTest
{
    [Fact]
    public void CameraFocus()
    {
        make("Camera").AddComponent<VuforiaFocusMode>().focusMode = FocusMode.Macro;
        play(1);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_MACRO, CameraDevice.Instance.focusMode);
        // Success is also reported in the log.
        Assert.Contains("Successfully enabled Macro Focus Mode.", log);
    }

    [Fact]
    public void CameraFocus_refusedModeFallsBackToNormal()
    {
        // Infinity is removed from the device's supported modes so that the second component's
        // request is refused; the device then ends up in normal focus.
        CameraDevice.Instance.supportedModes.Remove(CameraDevice.FocusMode.FOCUS_MODE_INFINITY);
        make("Camera").AddComponent<VuforiaFocusMode>().focusMode = FocusMode.TriggerAuto;
        make("Camera 2").AddComponent<VuforiaFocusMode>().focusMode = FocusMode.Infinity;
        play(1);
        // The removed mode is put back on the shared device instance before the assertion.
        CameraDevice.Instance.supportedModes.Add(CameraDevice.FocusMode.FOCUS_MODE_INFINITY);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.focusMode);
    }
}
