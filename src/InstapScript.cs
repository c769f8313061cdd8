using UnityEngine;
using Firebase.Analytics;
using UnityStandardAssets.Vehicles.Car;

public class InstapScript : MonoBehaviour

{
    public Transform target;
    
    private ScoreTeller scoreTeller;

    private CarController carController;

    public GameObject ingestaptVriendje;
    public float speed = 0.03f;

    public GameObject scoreSoundFX;

    public AnalyticsManager analyticsManager;
    public RaceTimer raceTimer;

    private bool hasEntered;

    // Use this for initialization
    void Start()
    {
        carController = FindObjectOfType<CarController>();
        scoreTeller = FindObjectOfType<ScoreTeller>();
    }

    // Update is called once per frame
    void Update()
    {
        
        // speed is in units per second, 0.03 by default. The object moves only within 15 units of
        // the target and while the car is not moving.
        var speedValue = speed * Time.deltaTime;
        //Zorgt ervoor dat je binnen 15 afstand moet staan, en dat het alleen gebeurt wanneer de auto stil staat.
        if (Vector3.Distance(transform.position, target.position) < 15 && carController.carIsMoving == false) 
            //Zet de objects op gelijke afstand naar elkaar toe
            transform.position = Vector3.MoveTowards(transform.position, target.position, speedValue);
    }

    //trigger controller
    public void OnTriggerEnter(Collider other)
    {
        //checkt of het object in de trigger het ArCamera object is, als deze true is en er nog geen punt gegeven is bij de score.

        if (target.GetComponentInChildren<Collider>() == other && !hasEntered)
        {
            // The flag is set before Destroy, which only takes effect after the current frame, so
            // a second enter in the same frame cannot score twice.
            hasEntered = true;
            Debug.Log("Collision entered");
            scoreTeller.scoreIncrease();
            // The event name joins the text with raceTimer.counterText.
            analyticsManager.CustomEvent("vriendje opgepikt,"+raceTimer.counterText);
            scoreSoundFX.GetComponent<AudioSource>().Play();
            Destroy(gameObject);
        }
    }

    //trigger controller
    public void OnTriggerExit(Collider other)

    {
        //checkt of het object in de trigger het ArCamera object is, als deze true is kan de user weer een keer een punt verkrijgen bij deze score
        if (target.GetComponentInChildren<Collider>() == other)
        {
            // Clearing the flag allows scoring again after the collider leaves and re-enters.
            hasEntered = false;
        }
    }
}
