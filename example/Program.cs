// Plays the host's part for one scene that holds every script of src/: builds the scene as the scene file would,
// then steps frames and does what a player and the physics would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Vuforia;

// Seconds per frame. play(seconds) steps the host by this much at a time, so play(1.5f) runs about
// thirty frames.
const float frame = 0.05f;
var root = new GameObject("Scene");
// The root starts inactive so that the AddComponent calls below wake nothing. Awake and OnEnable
// run for the scripts only when the root is activated, after all fields are wired and before the
// first frame.
root.SetActive(false);

// Creates an object under the given parent, or under the root when none is given, so every object
// made here waits for the root's activation.
GameObject make(string name, GameObject parent = null)
{
    var gameObject = new GameObject(name);
    gameObject.transform.parent = (parent ?? root).transform;
    return gameObject;
}

void play(float seconds)
{
    for (var time = 0f; time < seconds; time += frame)
        Host.Step(frame);
}

// UI: eleven panels and the marker-lost notice.
var canvas = make("Canvas");
var panelManager = canvas.AddComponent<PanelManager>();
// Eleven panel transforms. The two finish texts are later placed under panel 3.
panelManager.panels = Enumerable.Range(0, 11).Select(index => make("Panel " + index, canvas).transform).ToArray();
panelManager.markerLostNotification = make("Marker lost", canvas);

// Score, race timer and analytics.
var game = make("Game");
var scoreTeller = game.AddComponent<ScoreTeller>();
var raceTimer = game.AddComponent<RaceTimer>();
var analyticsManager = game.AddComponent<AnalyticsManager>();
var eventOnStart = game.AddComponent<AnalyticsEventOnStart>();
eventOnStart.analyticsManager = analyticsManager;
eventOnStart.customEventParameters = "Level Start,race";

// Builds a Text under panel 3 that holds the marker #seconden#, with a ChangeText set to that same
// marker. The car's controller gets two of these.
ChangeText finishText(string name)
{
    var text = make(name, panelManager.panels[3].gameObject).AddComponent<Text>();
    text.text = "Nog #seconden# seconden over!";
    var changeText = text.gameObject.AddComponent<ChangeText>();
    changeText.textMarker = "#seconden#";
    return changeText;
}

// The race car, its waypoints twenty units apart and the four friends that show in the car.
var car = make("Car");
car.tag = "Player";
car.AddComponent<CarAIControl>();
var carController = car.AddComponent<CarController>();
car.AddComponent<Rigidbody>();
var carCollider = car.AddComponent<Collider>();
var waypointController = car.AddComponent<WaypointController>();
waypointController.autoStart = true;
waypointController.delay = 1f;
waypointController.raceTimer = raceTimer;
waypointController.changeText = finishText("Finish text");
waypointController.changeTextTwee = finishText("Finish text 2");
var friendsInCar = Enumerable.Range(1, 4).Select(number => make("Vriend " + number, car)).ToArray();
// The friends in the car start hidden. The same four objects go to the waypoint controller, to the
// pickup at index i, to the drive buttons and to the finish.
Array.ForEach(friendsInCar, friend => friend.SetActive(false));
(waypointController.Vriend1, waypointController.Vriend2, waypointController.Vriend3, waypointController.Vriend4) = (friendsInCar[0], friendsInCar[1], friendsInCar[2], friendsInCar[3]);
var waypoints = Enumerable.Range(0, 20).Select(index => make("Waypoint " + index).AddComponent<WaypointTrigger>()).ToList();
foreach (var waypoint in waypoints)
{
    waypoint.waypointGroup = WaypointGroup._3;
    waypoint.gameObject.AddComponent<Collider>();
    // Waypoint k sits at x = 20·k, so the twenty waypoints run from 0 to 380 along x.
    waypoint.transform.position = new Vector3(20f * waypoints.IndexOf(waypoint), 0f, 0f);
    waypointController.waypoints.Add(waypoint.transform);
}

// The friends to pick up, one beside each waypoint where a friend shows in the car.
var scoreSound = make("Score sound").AddComponent<AudioSource>();
// Pickup i belongs to waypoint 2, 8, 13 or 19 and to friendsInCar[i].
var friends = new[] { 2, 8, 13, 19 }.Select(index => make("Friend at waypoint " + index).AddComponent<InstapScript>()).ToArray();
for (var i = 0; i < friends.Length; i++)
{
    // Each pickup is one unit beside its waypoint in z. For example, the pickup of waypoint 2 is
    // at (40, 0, 1).
    friends[i].transform.position = waypointController.waypoints[new[] { 2, 8, 13, 19 }[i]].position + new Vector3(0f, 0f, 1f);
    (friends[i].target, friends[i].scoreSoundFX, friends[i].speed) = (car.transform, scoreSound.gameObject, 1f);
    (friends[i].analyticsManager, friends[i].raceTimer, friends[i].ingestaptVriendje) = (analyticsManager, raceTimer, friendsInCar[i]);
}

// Drive buttons with the countdown, and the finish.
var countdown = make("Aftellen");
var animationControl = make("Drive buttons").AddComponent<AnimationControl>();
var finish = make("Finish").AddComponent<WinOrLoseChecker>();
(animationControl.vriendEen, animationControl.vriendTwee, animationControl.vriendDrie, animationControl.vriendVier) = (friendsInCar[0], friendsInCar[1], friendsInCar[2], friendsInCar[3]);
(finish.vriendEen, finish.vriendTwee, finish.vriendDrie, finish.vriendVier) = (friendsInCar[0], friendsInCar[1], friendsInCar[2], friendsInCar[3]);
animationControl.aftellen = countdown;
finish.target = car;

// The AR camera with the gyroscope, its focus mode, and the cube that opens the 360 image.
var arCamera = make("ARCamera", make("Camera rig"));
var cameraCollider = arCamera.AddComponent<Collider>();
var gyroCam = arCamera.AddComponent<GyroCam>();
gyroCam.rotationFix = make("Rotation fix");
gyroCam.rotationFix.SetActive(false);
arCamera.AddComponent<VuforiaFocusMode>().focusMode = FocusMode.ContinuousAuto;
var imageOpener = make("360 image cube").AddComponent<GyroImageOpener>();
imageOpener.arcamera = arCamera;
// The device reports a gyroscope whose attitude is a 30 degree turn about y.
Host.SetGyroscope(true, Quaternion.Euler(new Vector3(0f, 30f, 0f)));

// A door that opens by a key, a fading sky, an arrow toward the car, a delayed hint, a link and the next scene.
var door = make("Door").AddComponent<AnimateObject>();
(door.keybind, door.easing, door.localPositionOffset) = (KeyCode.Space, Ease.InOut, new Vector3(0f, 2f, 0f));
var sky = make("Sky").AddComponent<FadeColor>();
(sky.targetMaterial, sky.color) = (new Material { color = new Color(1f, 1f, 1f) }, new Color(0f, 0f, 1f));
var arrow = make("Arrow").AddComponent<LookAtTarget>();
(arrow.target, arrow.transform.position) = (car.transform, new Vector3(0f, 0f, -5f));
var hint = make("Hint").AddComponent<Image>();
hint.enabled = false;
var hintDelay = make("Hint delay").AddComponent<enableAfterDelay>();
(hintDelay.delay, hintDelay.image) = (1f, hint);
var loadMain = make("Loader").AddComponent<LoadMain>();
var link = make("Link").AddComponent<openURL>();

// The session.
root.SetActive(true);
// The first frame runs Start on the scripts, and the rest of the half second passes before the
// player acts.
play(0.5f);
// Gas is pressed while the countdown object is still active. The accel printed after one frame
// shows the car's input at that point.
animationControl.Gas();
Host.Step(frame);
Console.WriteLine("Gas during the countdown, accel: " + car.GetComponent<CarAIControl>().accel);
// The countdown is hidden with Gas still held, so the next printed accel shows the input once it
// is gone.
countdown.SetActive(false);
Host.Step(frame);
Console.WriteLine("Gas, accel: " + car.GetComponent<CarAIControl>().accel);
// Gas is released and the brake pressed before the next frame runs, so that frame sees only the
// brake held.
animationControl.GasLos();
animationControl.Rem();
Host.Step(frame);
Console.WriteLine("Brake, accel: " + car.GetComponent<CarAIControl>().accel);
animationControl.RemLos();
play(1f);

// Nothing drives the car here. It is moved to each waypoint in turn, and its moving flag is set by
// hand.
carController.carIsMoving = true;
foreach (var waypoint in waypoints)
{
    car.transform.position = waypoint.transform.position;
    // Only a pickup within 15 units counts. At waypoint 2 the car at (40, 0, 0) is 1 unit from its
    // pickup. At waypoint 3 it is about 20.02 units away, and other pickups are at least 100 units
    // off. The bool test on candidate skips pickups that have been destroyed.
    var friend = friends.FirstOrDefault(candidate => candidate && Vector3.Distance(candidate.transform.position, car.transform.position) < 15f);
    if (friend)
    {
        // The car is marked stopped and 1.5 seconds pass before the pickup's trigger is called.
        // Then the car is marked moving again.
        carController.carIsMoving = false;
        play(1.5f);
        // Trigger methods are called directly, because the colliders in this scene never fire
        // them.
        friend.OnTriggerEnter(carCollider);
        Host.Step(frame);
        carController.carIsMoving = true;
    }
    // The car enters and then leaves each waypoint, in order from 0 to 19.
    waypoint.OnTriggerEnter(carCollider);
    waypoint.OnTriggerExit(carCollider);
    Host.Step(frame);
}
finish.OnTriggerEnter(carCollider);
animationControl.eindMenuChecker();
imageOpener.OnTriggerEnter(cameraCollider);
// The key counts as down only during the next frame, which is the first frame of the play below.
Host.PressKey(KeyCode.Space);
play(1.5f);
sky.startFade();
play(1.5f);
link.open("https://example.org/uitleg");
loadMain.loadScene();

Console.WriteLine();
// The summary reads back what the session left behind: open panel, score, finish texts, car state,
// focus mode, camera, door, sky, arrow and hint.
Console.WriteLine("Open panel: " + panelManager.getCurrentPanelIndex());
Console.WriteLine("Score: " + scoreTeller.getScore());
Console.WriteLine("Finish texts: " + waypointController.changeText.GetComponent<Text>().text + " / " + waypointController.changeTextTwee.GetComponent<Text>().text);
Console.WriteLine("Car target: " + car.GetComponent<CarAIControl>().target.name + ", kinematic: " + car.GetComponent<Rigidbody>().isKinematic);
Console.WriteLine("Focus mode: " + CameraDevice.Instance.focusMode);
Console.WriteLine("Camera rotation: " + arCamera.transform.localRotation + ", rotation fix active: " + gyroCam.rotationFix.activeInHierarchy);
Console.WriteLine("Door position: " + door.transform.localPosition + ", sky colour: " + sky.targetMaterial.color);
Console.WriteLine("Arrow turned to: " + arrow.transform.eulerAngles + ", hint shown: " + hint.enabled);
