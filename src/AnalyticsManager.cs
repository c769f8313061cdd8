using UnityEngine;
using Firebase.Analytics;

public class AnalyticsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		FirebaseAnalytics.LogEvent("started");
	}

	public void CustomEvent (string parameterString) {

		string[] splitString = parameterString.Split(',');

		string customEventName = splitString[0];
		customEventName = customEventName.Replace(" ", "_");
		customEventName = customEventName.Replace("-", "_");

		// "Level Up,3" logs Level_Up with parameters "3"; with no comma, the parameters are empty.
		string parameterList = splitString.Length > 1 ? parameterString.Substring(parameterString.IndexOf(',') + 1) : "";
		FirebaseAnalytics.LogEvent(customEventName, "parameters", parameterList);
	}
}
