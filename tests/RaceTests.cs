/*
 * Runs the race scripts: a car following waypoints under AI control, friends picked up along the
 * way, the finish trigger, the drive buttons and analytics events, then checks panels, texts,
 * timer, score and the log. Triggers are called directly with a chosen collider, so each test
 * decides exactly which object enters or leaves. At the end of a race the score, or the number of
 * friends shown, decides which end panel opens. Time passes only through play, a quarter second
 * per frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RaceAlongWaypointsTests : SceneTest
{
    private readonly PanelManager panelManager;
    private readonly ScoreTeller scoreTeller;
    private readonly RaceTimer raceTimer;
    private readonly GameObject car;
    private readonly Collider carCollider;
    private readonly CarAIControl aiControl;
    private readonly WaypointController controller;
    private readonly List<WaypointTrigger> waypoints = new List<WaypointTrigger>();
    private readonly GameObject[] friendsInCar;

    /// <summary>
    /// Builds a car tagged Player with AI control, a waypoint controller and a collider, four
    /// hidden friend children that the controller shows along the route, and twenty waypoint
    /// triggers listed in order on the controller.
    /// </summary>
    public RaceAlongWaypointsTests()
    {
        panelManager = makePanels(11);
        scoreTeller = make("Score").AddComponent<ScoreTeller>();
        raceTimer = make("Timer").AddComponent<RaceTimer>();
        car = make("Car");
        car.tag = "Player";
        aiControl = car.AddComponent<CarAIControl>();
        car.AddComponent<Rigidbody>();
        carCollider = car.AddComponent<Collider>();
        controller = car.AddComponent<WaypointController>();
        (controller.autoStart, controller.delay, controller.raceTimer) = (true, 1f, raceTimer);
        controller.changeText = finishText("Finish");
        controller.changeTextTwee = finishText("Finish 2");
        friendsInCar = Enumerable.Range(1, 4).Select(number => make("Vriend" + number, car)).ToArray();
        foreach (var friend in friendsInCar)
            friend.SetActive(false);
        (controller.Vriend1, controller.Vriend2, controller.Vriend3, controller.Vriend4) = (friendsInCar[0], friendsInCar[1], friendsInCar[2], friendsInCar[3]);
        for (var i = 0; i < 20; i++)
        {
            var waypoint = make("Waypoint " + i).AddComponent<WaypointTrigger>();
            waypoint.waypointGroup = WaypointGroup._3;
            waypoint.gameObject.AddComponent<Collider>();
            waypoints.Add(waypoint);
            controller.waypoints.Add(waypoint.transform);
        }
    }

    /// <summary>
    /// Builds a text whose [tijd] marker the controller fills in at the finish.
    /// </summary>
    private ChangeText finishText(string name)
    {
        var text = make(name).AddComponent<Text>();
        text.text = "Nog [tijd] seconden";
        var changeText = text.gameObject.AddComponent<ChangeText>();
        changeText.textMarker = "[tijd]";
        return changeText;
    }

    private string textOf(ChangeText changeText) => changeText.GetComponent<Text>().text;

    /// <summary>
    /// A full pass is an enter followed by an exit, because a waypoint counts again only after the
    /// car has left it.
    /// </summary>
    private void pass(int index)
    {
        waypoints[index].OnTriggerEnter(carCollider);
        waypoints[index].OnTriggerExit(carCollider);
    }

    [Fact]
    public void RaceAlongWaypoints()
    {
        // Waypoint 0 is targeted from the first frames, but with the one-second delay the car
        // drives only from the fifth frame.
        play(4);
        Assert.Same(waypoints[0].transform, aiControl.target);
        Assert.False(aiControl.m_Driving);
        play(1);
        Assert.True(aiControl.m_Driving);

        for (var i = 0; i < 19; i++)
        {
            pass(i);
            Assert.Same(waypoints[i + 1].transform, aiControl.target);
            // Friends appear once 2, 8, 13 and 19 waypoints have been passed; for example, after
            // index 7 eight are passed, so two friends show.
            Assert.Equal(new[] { 2, 8, 13, 19 }.Count(shownAt => shownAt <= i + 1), friendsInCar.Count(friend => friend.activeInHierarchy));
        }
        // Four points together with all four friends shown lead to end panel 3.
        for (var i = 0; i < 4; i++)
            scoreTeller.scoreIncrease();
        pass(19);

        Assert.Equal(new[] { 3 }, shown(panelManager));
        // Both finish texts get the same value in place of the marker.
        Assert.Equal("Nog 119 seconden", textOf(controller.changeText));
        Assert.Equal("Nog 119 seconden", textOf(controller.changeTextTwee));
        // The finish makes the rigidbody kinematic, which takes the car out of the physics
        // simulation.
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        play(8);
        // A reading of 1.25 s, less than the two seconds of these eight frames, shows that the
        // timer no longer runs after the finish.
        Assert.Equal(1.25f, raceTimer.currentTimeInSeconds);
    }

    [Fact]
    public void RaceAlongWaypoints_advancesOnceAnEnterOfTheCarOnly()
    {
        play(1);
        // A collider other than the car's leaves the target at waypoint 0.
        waypoints[0].OnTriggerEnter(make("Other car").AddComponent<Collider>());
        Assert.Same(waypoints[0].transform, aiControl.target);
        waypoints[0].OnTriggerEnter(carCollider);
        // A second enter without an exit is ignored, so the target moves on by only one waypoint.
        waypoints[0].OnTriggerEnter(carCollider);
        Assert.Same(waypoints[1].transform, aiControl.target);
        waypoints[0].OnTriggerExit(carCollider);
        // After an exit the same trigger counts again and advances the route to waypoint 2, even
        // though it is waypoint 0 again.
        waypoints[0].OnTriggerEnter(carCollider);
        Assert.Same(waypoints[2].transform, aiControl.target);
    }

    [Fact]
    public void RaceAlongWaypoints_opensPanel10WithoutFourFriends_andLoopsFromTheStartPose()
    {
        controller.loop = true;
        // The car's pose when the race starts is the pose that looping restores.
        car.transform.localPosition = new Vector3(1f, 0f, 0f);
        play(5);
        // Moving the car before the finish checks that looping resets it to the recorded x of 1,
        // not to where it is now.
        car.transform.localPosition = new Vector3(60f, 0f, 0f);
        // With a score of one instead of four, the finish opens panel 10.
        scoreTeller.scoreIncrease();
        for (var i = 0; i < 20; i++)
            pass(i);

        Assert.Equal(new[] { 10 }, shown(panelManager));
        // On this path the finish texts keep their marker.
        Assert.Equal("Nog [tijd] seconden", textOf(controller.changeText));
        Assert.Same(waypoints[0].transform, aiControl.target);
        Assert.Equal(1f, car.transform.localPosition.x);
        // Looping leaves the rigidbody non-kinematic, and the next pass of waypoint 0 resumes the
        // route at waypoint 1.
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        pass(0);
        Assert.Same(waypoints[1].transform, aiControl.target);
    }
}

public class PickUpAFriendTests : SceneTest
{
    private readonly CarController carController;
    private readonly Collider carCollider;
    private readonly ScoreTeller scoreTeller;
    private readonly RaceTimer raceTimer;
    private readonly AudioSource sound;
    private readonly InstapScript friend;

    /// <summary>
    /// A friend 5 units along z from the car moves toward it at 2 units per second; the constructor
    /// plays one second while the car is moving.
    /// </summary>
    public PickUpAFriendTests()
    {
        var car = make("Car");
        carController = car.AddComponent<CarController>();
        carCollider = car.AddComponent<Collider>();
        scoreTeller = make("Score").AddComponent<ScoreTeller>();
        raceTimer = make("Timer").AddComponent<RaceTimer>();
        sound = make("Sound").AddComponent<AudioSource>();
        friend = makeFriend(new Vector3(0f, 0f, 5f));
        friend.analyticsManager = make("Analytics").AddComponent<AnalyticsManager>();
        (friend.raceTimer, friend.scoreSoundFX) = (raceTimer, sound.gameObject);

        InstapScript makeFriend(Vector3 position)
        {
            var instap = make("Friend").AddComponent<InstapScript>();
            (instap.transform.position, instap.target, instap.speed) = (position, car.transform, 2f);
            return instap;
        }
        carController.carIsMoving = true;
        play(4);
    }

    [Fact]
    public void PickUpAFriend()
    {
        // The friend is still at z 5 because the car was moving during the constructor's four
        // frames.
        Assert.Equal(5f, friend.transform.position.z);
        carController.carIsMoving = false;
        play(4);
        // Four frames at 2 units per second move the friend 2 units, from 5 to 3.
        Assert.Equal(3f, friend.transform.position.z, 4);

        // Touching the car adds a point, logs the pickup analytics event and plays the score
        // sound; one frame later the friend is destroyed, which Unity's bool conversion reports as
        // false.
        friend.OnTriggerEnter(carCollider);
        Assert.Equal(1, scoreTeller.getScore());
        Assert.Contains("Analytics event: vriendje_opgepikt parameters=118\n", log);
        Assert.True(sound.isPlaying);
        play(1);
        Assert.False(friend);
    }

    [Fact]
    public void PickUpAFriend_onlyNearAndOnlyByTheCar()
    {
        // A second friend 15 units away, with the same car as target, is expected not to move
        // during a second in which the car stands still.
        var farFriend = make("Far friend").AddComponent<InstapScript>();
        (farFriend.transform.position, farFriend.target) = (new Vector3(15f, 0f, 0f), friend.target);
        carController.carIsMoving = false;
        play(4);
        Assert.Equal(15f, farFriend.transform.position.x);

        // A collider that is not the car's does not remove the friend, add a point or play the
        // sound.
        friend.OnTriggerEnter(make("Other").AddComponent<Collider>());
        play(1);
        Assert.True(friend);
        Assert.Equal(0, scoreTeller.getScore());
        Assert.False(sound.isPlaying);
    }
}

public class FinishCheckTests : SceneTest
{
    [Fact]
    public void FinishCheck()
    {
        var panelManager = makePanels(4);
        var scoreTeller = make("Score").AddComponent<ScoreTeller>();
        var car = make("Car");
        // The collider sits on a child of the car, yet entering with it counts as the target car.
        var carCollider = make("Body", car).AddComponent<Collider>();
        var checker = make("Finish").AddComponent<WinOrLoseChecker>();
        checker.target = car;
        play(1);

        checker.OnTriggerEnter(make("Other").AddComponent<Collider>());
        Assert.Equal(new[] { 0 }, shown(panelManager));
        checker.OnTriggerEnter(carCollider);
        // Reaching the finish shows panel 2 at once; after four points, eindMenuChecker moves on
        // to panel 3.
        Assert.Equal(new[] { 2 }, shown(panelManager));
        for (var i = 0; i < 4; i++)
            scoreTeller.scoreIncrease();
        checker.eindMenuChecker();
        Assert.Equal(new[] { 3 }, shown(panelManager));
    }
}

public class DriveButtonsTests : SceneTest
{
    private readonly PanelManager panelManager;
    private readonly CarAIControl aiControl;
    private readonly AnimationControl buttons;

    /// <summary>
    /// The countdown object aftellen and the four friend objects start active; acceleration is read
    /// one frame after each button call.
    /// </summary>
    public DriveButtonsTests()
    {
        panelManager = makePanels(4);
        aiControl = make("Car").AddComponent<CarAIControl>();
        buttons = make("Buttons").AddComponent<AnimationControl>();
        buttons.aftellen = make("Aftellen");
        (buttons.vriendEen, buttons.vriendTwee, buttons.vriendDrie, buttons.vriendVier) = (make("1"), make("2"), make("3"), make("4"));
        play(1);
    }

    private float accelAfter(System.Action press)
    {
        press();
        play(1);
        return aiControl.accel;
    }

    [Fact]
    public void DriveButtons()
    {
        // Gas gives no acceleration while the countdown is active; once it is hidden, the gas
        // still held yields 0.3 on the next frame.
        Assert.Equal(0f, accelAfter(buttons.Gas));
        buttons.aftellen.SetActive(false);
        Assert.Equal(0.3f, accelAfter(() => { }));
        // Braking while the gas is held keeps 0.3; releasing the gas while braking gives -0.2, and
        // releasing the brake as well gives 0.
        Assert.Equal(0.3f, accelAfter(buttons.Rem));
        Assert.Equal(-0.2f, accelAfter(buttons.GasLos));
        Assert.Equal(0f, accelAfter(buttons.RemLos));

        buttons.Gas();
        // With all four friends active, the end check shows panel 3 and stops the car, so the held
        // gas no longer accelerates.
        buttons.eindMenuChecker();
        Assert.Equal(new[] { 3 }, shown(panelManager));
        Assert.Equal(0f, accelAfter(() => { }));
    }

    [Fact]
    public void DriveButtons_endMenuWithoutAllFriends()
    {
        buttons.vriendDrie.SetActive(false);
        buttons.aftellen.SetActive(false);
        buttons.Gas();
        buttons.Rem();
        buttons.eindMenuChecker();
        // With one friend hidden, panel 2 opens instead and both the gas and brake flags are
        // cleared.
        Assert.Equal(new[] { 2 }, shown(panelManager));
        Assert.False(buttons.gasGeven || buttons.remmen);
    }
}

public class AnalyticsTests : SceneTest
{
    [Fact]
    public void Analytics()
    {
        var game = make("Game");
        var analytics = game.AddComponent<AnalyticsManager>();
        // The parameter string splits at commas: the first part is the event name with a space or
        // hyphen turned into an underscore, and the rest are its parameters, so "Race-Start,level
        // 2,fast" logs Race_Start with level 2,fast.
        var onStart = game.AddComponent<AnalyticsEventOnStart>();
        (onStart.analyticsManager, onStart.customEventParameters) = (analytics, "Race-Start,level 2,fast");
        play(1);

        // The manager also logs a started event during the first frame.
        Assert.Contains("Analytics event: started\n", log);
        Assert.Contains("Analytics event: Race_Start parameters=level 2,fast\n", log);
        analytics.CustomEvent("Level Up,3");
        Assert.Contains("Analytics event: Level_Up parameters=3\n", log);
        analytics.CustomEvent("Game Over");
        // A name without a comma logs an empty parameter list.
        Assert.Contains("Analytics event: Game_Over parameters=\n", log);
    }
}
