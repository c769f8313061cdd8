using UnityEngine;

/// <summary>
/// Counts the race time up and keeps the seconds left as text until it is stopped.
/// </summary>
public class RaceTimer : MonoBehaviour
{
    [Tooltip("Seconds a race may take.")]
    public float raceTime = 120f;

    public float currentTimeInSeconds;

    public string counterText;

    private bool isRunning = true;

    void Update()
    {
        if (isRunning)
        {
            currentTimeInSeconds += Time.deltaTime;
            // Formatted as WaypointController formats the seconds left at the finish.
            counterText = (raceTime - currentTimeInSeconds).ToString("F0");
        }
    }

    public void stopTimer()
    {
        isRunning = false;
    }
}
