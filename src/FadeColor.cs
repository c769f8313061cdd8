/*
 * Fades targetMaterial's color from its current value to color over duration seconds; changeColor
 * instead sets the color at once. Each fade step is its own coroutine, which sets the blended
 * color, waits 1/fps seconds and then starts the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeColor : MonoBehaviour
{
    public Color color;

    public Material targetMaterial;

    [Tooltip("Fade duration in seconds.")]
    public float duration = 1f;

    [Tooltip("FPS of the fade animation.")]
    public int fps = 30;

    public void startFade()
    {
        float startTime = Time.time;
        StartCoroutine(waitAndFade(targetMaterial.color, this.color, startTime));
    }

    IEnumerator waitAndFade(Color startColor, Color endColor, float startTime)
    {
        // Color.Lerp clamps t, so the step where t passes 1 sets the end color exactly and ends
        // the chain. For example, duration 1 and fps 30 gives about 30 steps.
        float t = (Time.time - startTime) / duration;

        /*
        * Set the color.
        */
        setColor(Color.Lerp(startColor, endColor, t));
        yield return new WaitForSeconds(1f / fps);

        /*
        * Repeat the coroutine if the fade is not done.
        */
        if (t < 1f)
        {
            StartCoroutine(waitAndFade(startColor, endColor, startTime));
        }
    }

    void setColor(Color newColor)
    {
        targetMaterial.color = newColor;
    }

    public void changeColor()
    {
        targetMaterial.color = this.color;
    }
}
