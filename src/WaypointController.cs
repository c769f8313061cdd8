/*
 * Drives an AI car through an ordered list of waypoints. Start caches the scene's ScoreTeller and
 * PanelManager, records the local start pose and targets the first waypoint; with autoStart it
 * schedules startDriving after delay seconds. A WaypointTrigger calls setNextWaypoint each time
 * the car reaches a waypoint, which moves the target on or, past the last one, ends the race. At
 * the end it stops the timer, picks an end panel by score, freezes the rigidbody and restarts if
 * loop is set. Four Vriend objects are switched on at fixed waypoint indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class WaypointController : MonoBehaviour {

    // Public variables
    public List<Transform> waypoints = new List<Transform>();

    public float delay;
    public bool loop;
    public bool autoStart;

    public ChangeText changeText;
    public ChangeText changeTextTwee;
    public RaceTimer raceTimer;

    public GameObject Vriend1;
    public GameObject Vriend2;
    public GameObject Vriend3;
    public GameObject Vriend4;

    // Private variables
    private CarAIControl aiControl;
    private int currentWaypointIndex;
    private Vector3 startPosition;
    private Quaternion startRotation;

    public Timer timer
    {
        get;
        private set;
    }

    private ScoreTeller scoreTeller;
    private PanelManager panelManager;

    // Use this for initialization
    void Start () {
        scoreTeller = FindObjectOfType<ScoreTeller>();
        panelManager = FindObjectOfType<PanelManager>();

        startPosition = transform.localPosition;
        startRotation = transform.localRotation;

        aiControl = GetComponent<CarAIControl>();
        // currentWaypointIndex is still 0 here, so the first waypoint is targeted; an empty list
        // throws at this index.
        aiControl.SetTarget(waypoints[currentWaypointIndex]);

        if(autoStart)
            timer = Timer.Register(delay, () => startDriving());
	}

    [ContextMenu("startDriving")]
    // Start driving
    public void startDriving()
    {
        for(int i = 0; i < waypoints.Count; i++)
        {
            // Clearing every trigger's flag lets each waypoint count the car again on the next
            // run; each waypoint must carry a WaypointTrigger.
            waypoints[i].GetComponent<WaypointTrigger>().hasEntered = false;
        }

        aiControl.m_Driving = false;
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        aiControl.m_Driving = true;

        currentWaypointIndex = 0;
        aiControl.SetTarget(waypoints[currentWaypointIndex]);

        // Disabling and re-enabling the object makes Unity run OnDisable and OnEnable on its
        // components after the pose reset.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        GetComponent<Rigidbody>().isKinematic = false;
    }

    public void setNextWaypoint() {
        currentWaypointIndex++;

        // With 5 waypoints, reaching the last one raises the index to 5, and 5 > 4 ends the race
        // instead of reading past the list.
        if(currentWaypointIndex > waypoints.Count-1)
        {
            raceTimer.stopTimer();
            if (scoreTeller.getScore() == 4) {
                // Remaining time is raceTime minus currentTimeInSeconds, formatted with F0: 90 -
                // 62.4 gives "28".
                changeText.changeText((raceTimer.raceTime - raceTimer.currentTimeInSeconds).ToString("F0"));
                changeTextTwee.changeText((raceTimer.raceTime - raceTimer.currentTimeInSeconds).ToString("F0"));
                panelManager.navigateToPanel(3);
            } else {
                panelManager.navigateToPanel(10);
            }
            GetComponent<Rigidbody>().isKinematic = true;
            if (loop)
                startDriving();
            
        }
        else
        {
            aiControl.SetTarget(waypoints[currentWaypointIndex]);
        }


        // These checks also run after the end-of-race branch; if loop restarted driving, the index
        // is already 0 and none match.
        if (currentWaypointIndex == 2)
        {
            Vriend1.SetActive(true);
        }
        if (currentWaypointIndex == 8)
        {
            Vriend2.SetActive(true);
        }
        if (currentWaypointIndex == 13)
        {
            Vriend3.SetActive(true);
        }
        if (currentWaypointIndex == 19)
        {
            Vriend4.SetActive(true);
        }
    }
}
