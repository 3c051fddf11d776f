using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, on the scene that the example builds, run frame by frame
public class GameTests
{
    /// <summary>
    /// The bus's CarController, through which tests reach panels, cameras, stands and wheels. It is
    /// replaced after mainMenu reloads the level.
    /// </summary>
    CarController bus;

    /// <summary>
    /// xUnit runs this before every test. The single frame runs Start on the active behaviours, so
    /// every test begins on the home menu with one ad already asked for.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.SetInt("levelsCompleted", 0);
        Input.setAxis("Vertical", 0);
        Input.setAxis("Horizontal", 0);
        bus = BusScene.start();
        MonoBehaviour.runFrame();
    }

    int ads()
    {
        return bus.GetComponent<AdsManager>().adsShown;
    }

    static string text(GameObject textObject)
    {
        return textObject.GetComponent<Text>().text;
    }

    /// <summary>
    /// Counts scene objects that carry a PersonAnimation, that is, the spawned passengers still in
    /// the scene list.
    /// </summary>
    static int passengers()
    {
        return GameObject.sceneObjects.FindAll(sceneObject => sceneObject.GetComponent<PersonAnimation>() != null).Count;
    }

    /// <summary>
    /// Presses a level button, then waits out loading (5.1 s) and the objective (3 s). After that
    /// the timer runs, as selectTrackLoadsThenShowsTheObjectiveThenRunsTheTimer checks.
    /// </summary>
    void startLevel(string level)
    {
        bus.selectTrack(BusScene.levelButton(level));
        BusScene.wait(8.1f);
    }

    void turnWheels(float rpm)
    {
        bus.WheelFR.rpm = bus.WheelFL.rpm = bus.WheelRR.rpm = bus.WheelRL.rpm = rpm;
        MonoBehaviour.runFrame();
    }

    /// <summary>
    /// Parks the bus distance units along x from a place with its wheels stopped, then runs the
    /// frame in which a stand can react.
    /// </summary>
    void stopAt(GameObject place, float distance)
    {
        bus.transform.position = place.transform.position + new Vector3(distance, 0, 0);
        turnWheels(0);
    }

    [Fact]
    public void startShowsTheHomeMenuAndAsksForAnAd()
    {
        Assert.Equal(1, ads());
        Assert.True(bus.startPanel.active);
        Assert.False(bus.gamePanel.active || bus.gameoverPanel.active || bus.pasuePanel.active || bus.loadingPanel.active);
        Assert.True(bus.busCamera1.active);
        Assert.False(bus.busCamera2.active || bus.busCamera3.active);
        Assert.True(bus.isDoorClosed);
    }

    [Fact]
    public void menusSwitchPanelsTimerAndAds()
    {
        // selectStage asks for the second ad and pause for the third; starting the level asks for
        // none.
        bus.selectStage();
        Assert.Equal(2, ads());
        Assert.True(bus.start_select_Panel.active);
        Assert.False(bus.start_play_Panel.active);
        startLevel("1");
        bus.pause();
        Assert.Equal(3, ads());
        Assert.True(bus.pasuePanel.active);
        Assert.False(bus.gamePanel.active || bus.isTimerRunning);
        // play resumes without the timer; only playWithRunTimeNow starts it again.
        bus.play();
        Assert.True(bus.gamePanel.active);
        Assert.False(bus.pasuePanel.active || bus.isTimerRunning);
        bus.playWithRunTimeNow();
        Assert.True(bus.gamePanel.active && bus.isTimerRunning);
    }

    [Fact]
    public void mainMenuLoadsAFreshSceneThatKeepsTheProgress()
    {
        PlayerPrefs.SetInt("levelsCompleted", 2);
        startLevel("3");
        bus.transform.position = new Vector3(5, 0, 5);
        bus.mainMenu();
        // LoadLevel has the host build a new scene, so the test takes the new bus and runs a frame
        // for its Start.
        Assert.NotSame(bus, BusScene.bus);
        bus = BusScene.bus;
        MonoBehaviour.runFrame();
        Assert.True(bus.startPanel.active);
        Assert.False(bus.gamePanel.active);
        Assert.Equal(0, bus.transform.position.x);
        Assert.Equal(0, bus.stageNumber);
        Assert.Equal(2, PlayerPrefs.GetInt("levelsCompleted", 0));
    }

    [Fact]
    public void selectTrackLoadsThenShowsTheObjectiveThenRunsTheTimer()
    {
        // Level 3 is expected to give 240 s and a target of 6 passengers on both counters. The
        // timer stays stopped while the objective shows.
        bus.selectTrack(BusScene.levelButton("3"));
        Assert.Equal(3, bus.stageNumber);
        Assert.Equal(240, bus.timeCount);
        Assert.True(bus.loadingPanel.active);
        Assert.Equal("Passengers Picked : 0/6", text(bus.pickedText));
        Assert.Equal("Passengers Dropped: 0/6", text(bus.droppedText));
        BusScene.wait(5.1f);
        Assert.False(bus.loadingPanel.active || bus.isTimerRunning);
        Assert.True(bus.objectivePanel.active);
        Assert.StartsWith("Your Objective is To Pick 6 Passengers", text(bus.objectiveText));
        BusScene.wait(3);
        Assert.False(bus.objectivePanel.active);
        Assert.True(bus.isTimerRunning);
    }

    [Fact]
    public void drivingSetsTorqueBrakesAndSteering()
    {
        // Full throttle at 100 rpm is expected to show 19 km/h, with 550 of torque and no brake on
        // the rear wheels.
        Input.setAxis("Vertical", 1);
        turnWheels(100);
        Assert.Equal(19, bus.currentSpeed);
        Assert.Equal(550, bus.WheelRR.motorTorque);
        Assert.Equal(550, bus.WheelRL.motorTorque);
        Assert.Equal(0, bus.WheelRR.brakeTorque);
        Input.setAxis("Vertical", 0);
        // Once the throttle is released, the rear wheels coast with descellaratoinSpeed as brake
        // torque. Right turns the front wheels 30 degrees.
        bus.Right();
        MonoBehaviour.runFrame();
        Assert.Equal(0, bus.WheelRR.motorTorque);
        Assert.Equal(bus.descellaratoinSpeed, bus.WheelRL.brakeTorque);
        Assert.Equal(30, bus.WheelFL.steerAngle);
        bus.Left();
        bus.Straight();
        // At 35 along z, the Horizontal axis at -1 steers only 20 degrees, less than the 30 of the
        // steering buttons.
        bus.rb.velocity = new Vector3(0, 0, 35);
        Input.setAxis("Horizontal", -1);
        MonoBehaviour.runFrame();
        Assert.Equal(-20, bus.WheelFR.steerAngle);
    }

    [Fact]
    public void theGearSetsTheTorque()
    {
        // 265 rpm shows 50 km/h. The torque, 550 + 2 × 60 = 670, is checked one frame later.
        bus.Forward();
        turnWheels(265);
        Assert.Equal(50, bus.currentSpeed);
        MonoBehaviour.runFrame();
        Assert.Equal(550 + 2 * 60, bus.WheelRR.motorTorque);
    }

    [Fact]
    public void hudShowsTimeAndSpeedAndWheelMeshesFollowTheWheels()
    {
        startLevel("1");
        // 125.5 s less one 0.02 s frame is 125.48 s, which is 2 minutes and 5.48 s. It is expected
        // as Time 2:5: whole minutes and seconds, not zero-padded.
        bus.timeCount = 125.5f;
        MonoBehaviour.runFrame();
        Assert.Equal(125.5f - Time.deltaTime, bus.timeCount);
        Assert.Equal("Time 2:5", text(bus.timerText));
        // At 10 rpm while turning right, the bus shows 2 km/h. The right front mesh turns to 30
        // degrees and the left to 210, and the right rear rolls 10 × 360 / 60 × 0.02 = 1.2 degrees
        // in one frame.
        bus.Right();
        turnWheels(10);
        Assert.Equal("2km/h", text(bus.speedText));
        Assert.Equal(30, bus.WheelTransformFR.localEulerAngles.y, 1);
        Assert.Equal(210, bus.WheelTransformFL.localEulerAngles.y, 1);
        Assert.Equal(1.2, bus.WheelTransformRR.localEulerAngles.x, 1);
        Assert.Equal(0.5, bus.WheelTransformRL.position.y, 3);
        // The rear-left mesh follows its wheel collider: moving the collider to y 5 puts the mesh
        // at 4.5.
        bus.WheelRL.transform.position = new Vector3(-1, 5, -2.5f);
        MonoBehaviour.runFrame();
        Assert.Equal(4.5, bus.WheelTransformRL.position.y, 3);
    }

    [Fact]
    public void stoppingAtABusStandPicksPassengersThenPlaysOn()
    {
        startLevel("1");
        // Level 1 wants 2 passengers. A stop 3 units from the first stand picks and spawns 2 to 4,
        // hides that stand, switches to camera 3 and stops the timer until play resumes after 5 s.
        stopAt(bus.busStand1, 3);
        Assert.InRange(bus.totalPassengersPicked, 2, 4);
        Assert.Equal(bus.totalPassengersPicked, passengers());
        Assert.Equal("Passengers Picked : " + bus.totalPassengersPicked + "/2", text(bus.pickedText));
        Assert.True(bus.busCamera3.active);
        Assert.False(bus.gamePanel.active || bus.isTimerRunning || bus.busStand1.active);
        Assert.True(bus.busStand2.active && bus.busStand3.active);
        BusScene.wait(5.1f);
        Assert.True(bus.gamePanel.active && bus.isTimerRunning);
        Assert.False(bus.busCamera3.active);
    }

    [Fact]
    public void passengersWalkToTheBusAndStop()
    {
        startLevel("1");
        stopAt(bus.busStand1, 0);
        // The passenger is expected to start 4 to 6 units along x and to walk at 1.5 units a
        // second (0.03 a frame) toward a point offset (0.5, 0, 0.5) from the bus.
        GameObject passenger = bus.passenger;
        Vector3 busDoor = bus.transform.position + new Vector3(0.5f, 0, 0.5f);
        Assert.InRange(passenger.transform.position.x, 4, 6);
        float wayLeft = (busDoor - passenger.transform.position).magnitude;
        MonoBehaviour.runFrame();
        Assert.Equal(wayLeft - 1.5f * Time.deltaTime, (busDoor - passenger.transform.position).magnitude, 3);
        BusScene.wait(5);
        Assert.Equal(0, (busDoor - passenger.transform.position).magnitude, 3);
        Assert.False(passenger.GetComponent<PersonAnimation>().isWalking);
    }

    [Fact]
    public void aLevelIsWonByPickingAndDroppingAndFailedWhenTimeRunsOut()
    {
        startLevel("1");
        // Pick at the first stand and drop at the second. The win appears only after the 5.1 s
        // wait.
        stopAt(bus.busStand1, 0);
        BusScene.wait(5.1f);
        stopAt(bus.busStand2, 0);
        Assert.False(bus.gameoverPanel.active);
        BusScene.wait(5.1f);
        Assert.True(bus.gameoverPanel.active && bus.nextLevelButton.active);
        Assert.Equal("Level Compelete", text(bus.gameOverText));
        Assert.Equal(1, PlayerPrefs.GetInt("levelsCompleted", 0));
        // The win asked for one ad, so the count is two including the one from start.
        Assert.Equal(2, ads());
        // Waiting 200 s must not turn the win into a failure.
        BusScene.wait(200);
        Assert.Equal("Level Compelete", text(bus.gameOverText));
        bus.restartWithLevel();
        Assert.Equal(1, bus.stageNumber);
        BusScene.wait(8.1f);
        // Winning level 1 again must not lower the 3 levels already saved.
        PlayerPrefs.SetInt("levelsCompleted", 3);
        bus.totalPassengersPicked = bus.totalPassengersDropped = 2;
        bus.runTime();
        Assert.Equal(3, PlayerPrefs.GetInt("levelsCompleted", 0));
        bus.restartWithLevel();
        BusScene.wait(8.1f);
        // With 0.01 s left, one second is enough to fail the level: no next-level button, and the
        // fourth ad in all.
        bus.timeCount = 0.01f;
        BusScene.wait(1);
        Assert.True(bus.gameoverPanel.active);
        Assert.False(bus.nextLevelButton.active);
        Assert.Equal("Level Failed", text(bus.gameOverText));
        Assert.Equal(4, ads());
    }

    [Fact]
    public void restartAndNextLevelPutTheBusBackAndStartAgain()
    {
        Vector3 start = bus.transform.position;
        startLevel("1");
        stopAt(bus.busStand1, 0);
        // Restarting mid-level puts the bus back at its start, clears the pick count, and shows
        // the first stand and the loading panel again.
        bus.restartWithLevel();
        Assert.Equal(start.z, bus.transform.position.z);
        Assert.Equal(0, bus.totalPassengersPicked);
        Assert.True(bus.busStand1.active && bus.loadingPanel.active);
        Assert.Equal(1, bus.stageNumber);
        // A won level is faked through the counters and runTime before loadNextLevel. Level 2 then
        // wants 4 passengers.
        bus.totalPassengersPicked = bus.totalPassengersDropped = 2;
        bus.runTime();
        bus.transform.position = new Vector3(7, 0, 7);
        bus.loadNextLevel();
        Assert.Equal(start.x, bus.transform.position.x);
        Assert.Equal(2, bus.stageNumber);
        Assert.Equal("Passengers Dropped: 0/4", text(bus.droppedText));
    }

    [Fact]
    public void changeBusCameraTogglesTheFirstTwoCameras()
    {
        bus.changeBusCamera();
        Assert.True(bus.busCamera2.active);
        Assert.False(bus.busCamera1.active);
        bus.changeBusCamera();
        Assert.True(bus.busCamera1.active);
        Assert.False(bus.busCamera2.active);
    }

    [Fact]
    public void resetBusSetsTheBusUpright()
    {
        // resetBus must keep the x and y angles of Euler(10, 30, 45) and zero only z.
        bus.transform.rotation = Quaternion.Euler(10, 30, 45);
        bus.resetBus();
        Assert.Equal(10, bus.transform.eulerAngles.x, 3);
        Assert.Equal(30, bus.transform.eulerAngles.y, 3);
        Assert.Equal(0, bus.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void openCloseDoorsSlidesTheDoorsOpenThenClosed()
    {
        // The doors slide 0.4 along z: door1L from 2 to 2.4 and door2L from 1 to 0.6, then back
        // when closed.
        bus.openCloseDoors();
        Assert.False(bus.isDoorClosed);
        Assert.Equal(2.4, bus.door1L.transform.position.z, 3);
        Assert.Equal(0.6, bus.door2L.transform.position.z, 3);
        bus.openCloseDoors();
        Assert.True(bus.isDoorClosed);
        Assert.Equal(2, bus.door1L.transform.position.z, 3);
        Assert.Equal(1, bus.door2L.transform.position.z, 3);
    }

    [Fact]
    public void theObjectivePanelStopsAndRunsTheTimer()
    {
        startLevel("1");
        bus.showObjective();
        Assert.True(bus.objectivePanel.active);
        Assert.False(bus.isTimerRunning);
        bus.hideObjective();
        Assert.False(bus.objectivePanel.active);
        Assert.True(bus.isTimerRunning);
    }

    [Fact]
    public void pressingAgainstTheDirectionOfTravelBrakesAndSlips()
    {
        // Pressing Backward while rolling forward at 100 rpm brakes the bus. The front brake
        // torque becomes breakPowerFactor, rear sideways stiffness drops to 0.01, and the rear
        // wheels get -550.
        bus.Backward();
        turnWheels(100);
        Assert.True(bus.isBraked);
        Assert.Equal(bus.breakPowerFactor, bus.WheelFL.brakeTorque);
        Assert.Equal(0.01f, bus.WheelRR.sidewaysFriction.stiffness);
        Assert.Equal(-550, bus.WheelRR.motorTorque);
        bus.Free();
        bus.Forward();
        // Forward while rolling backward also brakes. Rolling forward again releases the brake and
        // restores stiffness 1.
        turnWheels(-100);
        Assert.True(bus.isBraked);
        turnWheels(100);
        Assert.False(bus.isBraked);
        Assert.Equal(0, bus.WheelFR.brakeTorque);
        Assert.Equal(1, bus.WheelFR.sidewaysFriction.stiffness);
    }

    [Fact]
    public void noMotorTorqueAtTopSpeed()
    {
        bus.Forward();
        // At 1062 rpm (200 km/h) forward and -266 rpm (-50 km/h) backward, motor torque drops to
        // 0.
        turnWheels(1062);
        Assert.Equal(200, bus.currentSpeed);
        Assert.Equal(0, bus.WheelRR.motorTorque);
        bus.Free();
        bus.Backward();
        turnWheels(-266);
        Assert.Equal(-50, bus.currentSpeed);
        Assert.Equal(0, bus.WheelRL.motorTorque);
    }

    [Fact]
    public void pickAndDropAlternateUntilAllArePicked()
    {
        startLevel("3");
        // On level 3, stops alternate: the second stand drops 2 to 4 passengers and puts the
        // passenger at x 60 to 61, then the first stand picks again.
        stopAt(bus.busStand1, 0);
        int picked = bus.totalPassengersPicked;
        BusScene.wait(5.1f);
        stopAt(bus.busStand2, 0);
        Assert.Equal(picked, bus.totalPassengersPicked);
        Assert.InRange(bus.totalPassengersDropped, 2, 4);
        Assert.InRange(bus.passenger.transform.position.x, 60, 61);
        BusScene.wait(5.1f);
        stopAt(bus.busStand1, 0);
        Assert.InRange(bus.totalPassengersPicked, picked + 2, picked + 4);
        BusScene.wait(5.1f);
        // Once all 6 are picked, the third stand drops.
        bus.totalPassengersPicked = 6;
        int dropped = bus.totalPassengersDropped;
        stopAt(bus.busStand3, 0);
        Assert.InRange(bus.totalPassengersDropped, dropped + 2, dropped + 4);
    }

    [Fact]
    public void aStopTooFastTooFarOrAtTheStandJustUsedDoesNothing()
    {
        startLevel("1");
        // Sitting on the stand at 100 rpm, or stopping 4 units off, spawns no one. A frame after a
        // pick, the stand just used adds no one.
        bus.transform.position = bus.busStand1.transform.position;
        turnWheels(100);
        stopAt(bus.busStand1, 4);
        Assert.Equal(0, passengers());
        stopAt(bus.busStand1, 0);
        BusScene.wait(5.1f);
        int picked = bus.totalPassengersPicked;
        MonoBehaviour.runFrame();
        Assert.Equal(picked, bus.totalPassengersPicked);
        Assert.Equal(picked, passengers());
    }

    [Fact]
    public void selectStageUnlocksTheLevelsAfterTheSavedProgress()
    {
        // With 3 levels saved, levels 1 to 4 unlock while 5 and 10 stay locked.
        PlayerPrefs.SetInt("levelsCompleted", 3);
        bus.selectStage();
        Assert.False(bus.level1ButtonLocked.active || bus.level2ButtonLocked.active || bus.level3ButtonLocked.active || bus.level4ButtonLocked.active);
        Assert.True(bus.level5ButtonLocked.active && bus.level10ButtonLocked.active);
    }
}
