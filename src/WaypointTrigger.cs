/*
 * Reports a car's arrival at one waypoint to that car's WaypointController. Start picks the car by
 * tag from waypointGroup: group 1 uses Car1, group 2 uses Car2, and groups 3 to 10 use Player. It
 * then caches that car's controller. Entry by the car's collider advances the car's waypoint once,
 * and hasEntered blocks repeats until the car leaves or startDriving clears it.
 */
using UnityEngine;

/// <summary>
/// Picks the tagged car that a waypoint reports to.
/// </summary>
public enum WaypointGroup { _1, _2, _3, _4, _5, _6, _7, _8, _9, _10 }

public class WaypointTrigger : MonoBehaviour {

    public WaypointGroup waypointGroup;

    private GameObject car;
    private WaypointController waypointControl;

    public bool hasEntered = false;

	// Use this for initialization
	void Start () {
        if (waypointGroup == WaypointGroup._1)
        {
            car = GameObject.FindGameObjectWithTag("Car1");
        }
		else if (waypointGroup == WaypointGroup._2)
		{
			car = GameObject.FindGameObjectWithTag("Car2");
		}
		else if (waypointGroup == WaypointGroup._3)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._4)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._5)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._6)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._7)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._8)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._9)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else if (waypointGroup == WaypointGroup._10)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		else
		{
			car = GameObject.FindGameObjectWithTag("None");
		}
		// If no object carries the chosen tag, car is null and this line throws; the car must also
		// have a WaypointController.
		waypointControl = car.GetComponent<WaypointController>();
	}
	
    public void OnTriggerEnter(Collider other)
    {
       
        // Only the first Collider found on the car or its children counts, so other colliders on
        // the car never trigger an advance.
        if (car.GetComponentInChildren<Collider>() == other && hasEntered == false)
        {
            hasEntered = true;
            waypointControl.setNextWaypoint();
        }
    }

    public void OnTriggerStay(Collider other)
    {
        
    }

    public void OnTriggerExit(Collider other)
    {
        if (car.GetComponentInChildren<Collider>() == other) {
            // Clearing the flag on exit lets this waypoint count the car again when it next passes
            // through.
            hasEntered = false;
        }
    }
}
