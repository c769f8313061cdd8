/*
 * Logs one custom analytics event, built from a configured string, at start.
 */
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsEventOnStart : MonoBehaviour {

	public AnalyticsManager analyticsManager;
	/// <summary>
	/// Text before the first comma names the event; the rest becomes its parameters.
	/// </summary>
	public string customEventParameters;

	// Use this for initialization
	void Start () {
		analyticsManager.CustomEvent(customEventParameters);
	}
}
