/*
 * Drives a bus through four wheel colliders and runs a timed pick-up and drop-off game around it.
 * FixedUpdate turns the movement flags and input axes into motor, brake and steering values.
 * Update counts down the timer, refreshes the HUD, checks whether the bus has stopped at an active
 * bus stand and places the wheel meshes. A stop at a stand spawns passengers through
 * makePassengersToSit, which switches between picking and dropping and raises the counters that
 * runTime checks against a target of twice the stage number. Level selection, loading and
 * objective panels are chained with Invoke delays, and the highest completed level is kept in
 * PlayerPrefs to unlock the selection buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
[System.Serializable]
public class CarController : MonoBehaviour
{
    public WheelCollider WheelFR;
    public WheelCollider WheelFL;
    public WheelCollider WheelRR;
    public WheelCollider WheelRL;

    public Transform WheelTransformFR;
    public Transform WheelTransformFL;
    public Transform WheelTransformRR;
    public Transform WheelTransformRL;

    /// <summary>
    /// Pose saved in Start and restored by restartWithLevel and loadNextLevel.
    /// </summary>
    private Vector3 busInitialTransformPosition;
    private Quaternion busInitialTransformRotation;

    public Transform destination = null;
    public Transform arrow;

    /// <summary>
    /// Speed, in the rigidbody's velocity units, at which steering reaches HighSpeedSteerAngle;
    /// FixedUpdate divides the velocity magnitude by it.
    /// </summary>
    public float heighestSteerSpeedAt = 70;
    public float LowSpeedSteerAngle;
    public float HighSpeedSteerAngle;

    
/// <summary>
/// maxTourqe and minTourqe are not read by any method here; the torque that FixedUpdate uses comes
/// from torqueApplied, which EnginSound sets.
/// </summary>
public float maxTourqe = 1000;
public float minTourqe = 500;

    /// <summary>
    /// Brake torque put on the rear wheels while neither forward nor backward input is given, so
    /// the bus coasts to a stop.
    /// </summary>
    public float descellaratoinSpeed = 100;
    public float currentSpeed;
    public float maxSpeed = 200;
    /// <summary>
    /// FixedUpdate applies motor torque only while currentSpeed lies strictly between
    /// maxSpeedReverse and maxSpeed.
    /// </summary>
    public float maxSpeedReverse = -50;

    public float breakPowerFactor = 1000;

    public Vector3 com;
    public Rigidbody rb;

    public GameObject BackLiteObject;
    public Material idelMaterialBacklite;
    public Material breakMaterialBacklite;
    public bool isBraked;

    /// <summary>
    /// Ascending speed thresholds that EnginSound uses to choose a gear index; it needs at least
    /// one entry, because EnginSound indexes into it.
    /// </summary>
    public int[] gearRatio;

    public Texture2D speedoMeterDial;
    public Texture2D speedoMeterPointer;

    public GameObject collissionSound;

    /// <summary>
    /// Recomputed by EnginSound on every Update, so this starting value only holds until the first
    /// frame.
    /// </summary>
    private float torqueApplied = 300;
    /// <summary>
    /// The "my" values hold the wheels' normal grip and the "slip" values hold the low grip used
    /// while braking against the direction of travel; both pairs are filled by setValues.
    /// </summary>
    private float mySidewayFriction;
    private float myForwardFriction;
    private float slipSidewayFriction;
    private float slipForwardFriction;

    /// <summary>
    /// Movement flags set by Forward, Backward, Left and Right. They stay set until Free or
    /// Straight clears them, so one call keeps the input active across physics steps.
    /// </summary>
    public bool isForward;
    public bool isBackward;
    public bool isLeft;
    public bool isRight;

    /// <summary>
    /// Set to -1, 0 or 1 on each physics step and multiplied into the rear motor torque.
    /// </summary>
    public float accelrator;

    public GameObject busCamera1, busCamera2, busCamera3;

    public bool isBusCamera1;

    public GameObject door1L;
    public GameObject door2L;
    public GameObject door1R;
    public GameObject door2R;

    public bool isDoorClosed;

    public GameObject gamePanel;
    public GameObject gameoverPanel;
    public GameObject startPanel;
    public GameObject pasuePanel;
    public GameObject objectivePanel;
    public GameObject loadingPanel;
    public GameObject objectiveText;
    public GameObject pickedText;
    public GameObject droppedText;
    public GameObject timerText;
    public GameObject nextLevelButton;
    public GameObject gameOverText;
    public GameObject speedText;

    public GameObject level1ButtonLocked ;
    public GameObject level2ButtonLocked ;
    public GameObject level3ButtonLocked ;
    public GameObject level4ButtonLocked ;
    public GameObject level5ButtonLocked ;
    public GameObject level6ButtonLocked ;
    public GameObject level7ButtonLocked;
    public GameObject level8ButtonLocked;
    public GameObject level9ButtonLocked;
    public GameObject level10ButtonLocked;


    public GameObject boy;
    public GameObject girl;
    public GameObject girl1;

    public GameObject passenger;

    public GameObject busStand1;
    public GameObject busStand2;
    public GameObject busStand3;
    public GameObject busStandPlatform1;
    public GameObject busStandPlatform2;
    public GameObject busStandPlatform3;
    /// <summary>
    /// UnityScript Array of the three stand objects, in a fixed order; Start fills it and the stop,
    /// restart and next-level code walk through it.
    /// </summary>
    Array busStandsArray;


    //-- Start Panel UI --
    public GameObject start_play_Panel;
    public GameObject start_select_Panel;

    public bool isGamePaused;
    public bool isTimerRunning;

    public bool isPick;

    /// <summary>
    /// Remaining level time in seconds; Update lowers it only while isTimerRunning is true.
    /// </summary>
    public float timeCount;
    /// <summary>
    /// Current level from 1 to 10; the passenger target for both picking and dropping is
    /// stageNumber * 2.
    /// </summary>
    public int stageNumber;

    public int totalPassengersPicked;
    public int totalPassengersDropped;
    /// <summary>
    /// Looked up by type name in Start and sent "showAd" messages by Start, pause, gameOver and
    /// selectStage.
    /// </summary>
    Component adsManager;
    public virtual void Start()
    {
        // A very large value so the timer shown before any level is chosen cannot run out;
        // selectTrack and selectTrackWithNameString replace it with the level's time.
        timeCount = 10000000;
        // isPick true means the next stop at a stand will pick passengers up, so every level
        // starts by picking.
        isPick = true;
        busStandsArray = new Array();
        totalPassengersPicked = 0;
        totalPassengersDropped = 0;
        // Each assignment at index length appends to the end of the Array, which gives the order
        // busStand1, busStand2, busStand3.
        busStandsArray[busStandsArray.length] = busStand1;
        busStandsArray[busStandsArray.length] = busStand2;
        busStandsArray[busStandsArray.length] = busStand3;
        // com is only stored here; no shown code passes it to the rigidbody.
        com = new Vector3(0,-.9f,0.5f);
        busCamera1.SetActive(true);
        isDoorClosed = true;
        isBusCamera1 = true;
        busCamera3.SetActive(false);
        busCamera2.SetActive(false);
        rb = GetComponent<Rigidbody>();
         adsManager = GetComponent("AdsManager");
        adsManager.SendMessage("showAd");
        // Setting default values of Frictions
        setValues();
        
        

        //--- UI Controlling---
        
        showHomeMenu();// Show Start Page
        // Recorded after the home menu is shown but before any driving, so it holds the bus's pose
        // as placed in the scene.
        busInitialTransformPosition = transform.position;
        busInitialTransformRotation = transform.rotation;
        
    }

    public virtual void setValues()
    {
         // Only the rear-right wheel is read, and the values are later written to all four wheels.
         // slipForwardFriction comes from the sideways curve, and slipSidewayFriction is a fixed
         // 0.01.
         myForwardFriction = WheelRR.forwardFriction.stiffness;
        mySidewayFriction = WheelRR.sidewaysFriction.stiffness;
        slipForwardFriction = WheelRR.sidewaysFriction.stiffness;
        slipSidewayFriction = 0.01f;
    }

    public virtual void SetSlip(float currentForwardFriction, float currentSidewayFriction)
    {
        // WheelFrictionCurve is a struct, so each curve is copied out, its stiffness changed, and
        // the copy assigned back; changing the copy alone would not affect the wheel.
        WheelFrictionCurve frictionCurve = WheelRR.forwardFriction;
        frictionCurve.stiffness = currentForwardFriction;
        WheelRR.forwardFriction = frictionCurve;
        frictionCurve = WheelFR.forwardFriction;
        frictionCurve.stiffness = currentForwardFriction;
        WheelFR.forwardFriction = frictionCurve;
        frictionCurve = WheelFL.forwardFriction;
        frictionCurve.stiffness = currentForwardFriction;
        WheelFL.forwardFriction = frictionCurve;
        frictionCurve = WheelRL.forwardFriction;
        frictionCurve.stiffness = currentForwardFriction;
        WheelRL.forwardFriction = frictionCurve;
        frictionCurve = WheelRR.sidewaysFriction;
        frictionCurve.stiffness = currentSidewayFriction;
        WheelRR.sidewaysFriction = frictionCurve;
        frictionCurve = WheelFR.sidewaysFriction;
        frictionCurve.stiffness = currentSidewayFriction;
        WheelFR.sidewaysFriction = frictionCurve;
        frictionCurve = WheelFL.sidewaysFriction;
        frictionCurve.stiffness = currentSidewayFriction;
        WheelFL.sidewaysFriction = frictionCurve;
        frictionCurve = WheelRL.sidewaysFriction;
        frictionCurve.stiffness = currentSidewayFriction;
        WheelRL.sidewaysFriction = frictionCurve;
    }

    // FixedUpdate is called once per physics step
    public virtual void FixedUpdate()
    {
        // Turns the average rear-wheel rpm into km/h, taking the radius in metres. Example: radius
        // 0.5 and both wheels at 300 rpm gives 3.1416 m * 300 * 60 = 56549 m per hour, divided by
        // 1000 is 56.5, which rounds to 57. A negative result means the wheels turn in reverse.
        currentSpeed = (2 * Mathf.PI * WheelRR.radius) * ((WheelRR.rpm+WheelRL.rpm)/2 * 60) / 1000;
        currentSpeed = Mathf.Round(currentSpeed);



        // Button flags and keyboard axes both count, and forward wins when both directions are
        // given.
        if (isForward == true || Input.GetAxis("Vertical") > 0)
            accelrator = 1;
        else if (isBackward == true || Input.GetAxis("Vertical") < 0)
            accelrator = -1;
        else
            accelrator = 0;

        // Outside this window the motor is cut. The front brake torque is left as the last step
        // set it, and the rear brakes are still handled further down.
        if (currentSpeed < maxSpeed && currentSpeed > maxSpeedReverse)
        {

            // Braking case: the bus is moving faster than 1 one way while the opposite direction
            // is held. The front wheels brake, the rear wheels keep pushing in the held direction,
            // and the low-grip values let the wheels slide.
            if ((currentSpeed > 1 && isBackward == true) || (currentSpeed < -1 && isForward == true))
            {
                isBraked = true;

                WheelFL.brakeTorque = breakPowerFactor;
                WheelFR.brakeTorque = breakPowerFactor;


                WheelRL.motorTorque = torqueApplied * accelrator;
                WheelRR.motorTorque = torqueApplied * accelrator;

                SetSlip(slipForwardFriction, slipSidewayFriction);
            }
            else
            {
                // Normal drive: the front brakes are released and the normal grip is restored, so
                // a finished braking case does not leave the wheels sliding.
                isBraked = false;

                WheelRL.motorTorque = torqueApplied * accelrator;
                WheelRR.motorTorque = torqueApplied * accelrator;

                WheelFL.brakeTorque = 0;
                WheelFR.brakeTorque = 0;

                SetSlip(myForwardFriction, mySidewayFriction);
            }

        }
        else
        {

            WheelRL.motorTorque = 0;
            WheelRR.motorTorque = 0;

        }

        // With no throttle the rear wheels get the coasting brake. Any throttle releases it, so it
        // never works against the motor.
        if (accelrator == 0)
        {

            WheelRL.brakeTorque = descellaratoinSpeed;
            WheelRR.brakeTorque = descellaratoinSpeed;

        }
        else
        {

            WheelRL.brakeTorque = 0;
            WheelRR.brakeTorque = 0;

        }

        // Mathf.Lerp clamps its factor to the range 0 to 1, so any speed at or above
        // heighestSteerSpeedAt uses HighSpeedSteerAngle. Example: Low 30, High 10, a speed of 35
        // and a limit of 70 give a factor of 0.5 and a steer angle of 20.
        float speedfactor = rb.velocity.magnitude / heighestSteerSpeedAt;
        float currentSteerAngle = Mathf.Lerp(LowSpeedSteerAngle, HighSpeedSteerAngle, speedfactor);

        float direction = 0;

        // Right wins over left when both are given. With neither, direction stays 0 and the wheels
        // straighten.
        if (isRight == true || Input.GetAxis("Horizontal") > 0)
            direction = 1;
        else if (isLeft == true || Input.GetAxis("Horizontal") < 0)
            direction = -1;

        currentSteerAngle *= direction;

        WheelFR.steerAngle = currentSteerAngle;
        WheelFL.steerAngle = currentSteerAngle;

    }

    /// <summary>
    /// Forward through Straight only set or clear the movement flags; FixedUpdate reads them on the
    /// next physics step.
    /// </summary>
    public virtual void Forward()
    {
        isForward = true;
    }
    public virtual void Backward()
    {
        isBackward = true;
    }
    public virtual void Left()
    {
        isLeft = true;
        
    }
    public virtual void Right()
    {
        isRight = true;
        
    }
    public virtual void Straight()
    {
        isLeft = false;
        isRight = false;
        
    }
    /// <summary>
    /// Clears only forward and backward, so steering flags stay as they were. hideAllPanels and
    /// gameOver call it to stop throttle input.
    /// </summary>
    public virtual void Free()
    {
        
        isBackward = false;
        isForward = false;
    }



    // Update is called once per frame
public virtual void Update()
    {
        // The time shown stays frozen whenever isTimerRunning is false, but the label is still
        // redrawn on every frame.
        if(isTimerRunning == true)
            timeCount -= Time.deltaTime;
        // Splits the seconds for display. Example: 185.7 gives minutes 3 and seconds 5, shown as
        // "Time 3:5" because seconds get no zero padding.
        int minutes = (int) (timeCount / 60);
        int seconds = (int) (timeCount - (minutes * 60));
        timerText.GetComponent<Text>().text = "Time "+ minutes + ":" + seconds;
        // This is the only place a level is lost. It only triggers while the timer runs, so paused
        // or loading screens cannot end the level.
        if(isTimerRunning == true && timeCount <= 0)
        {
            Free();
            gameOver(false);
        }
        speedText.GetComponent<Text>().text = currentSpeed + "km/h";
        // Checked on every frame, so a stop counts as soon as the bus is slow enough and close
        // enough to an active stand.
        isBusStoppedOnBusStop();
        // Spins each mesh around its local x axis by rpm / 60 turns per second times 360 degrees
        // times the frame time. The rear meshes take their rpm from the front colliders.
        WheelTransformFR.Rotate((WheelFR.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        WheelTransformFL.Rotate((WheelFL.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        WheelTransformRR.Rotate((WheelFR.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        WheelTransformRL.Rotate((WheelFL.rpm / 60) * 360 * Time.deltaTime, 0, 0);

        // Sets each front mesh's yaw from the collider's steer angle minus its current roll. The
        // left wheel gets an extra 180 degrees.
        float angle = WheelFL.steerAngle - WheelTransformFL.localEulerAngles.z + 180;
        WheelTransformFL.localEulerAngles = new Vector3(WheelTransformFL.localEulerAngles.x,angle , WheelTransformFL.localEulerAngles.z);

        angle = WheelFR.steerAngle - WheelTransformFR.localEulerAngles.z;
        WheelTransformFR.localEulerAngles = new Vector3(WheelTransformFR.localEulerAngles.x, angle, WheelTransformFR.localEulerAngles.z);

        // Runs after the spin and yaw updates, and SuspenssionOfTyre only changes position, so the
        // rotation set above is kept.
        Suspenssions();
        EnginSound();

    }

    // 
    // <summary>
    // This function is used to set up suspenssions via raycast
    // </summary>
    // <returns>
    //    none
    // </returns>

    public virtual void Suspenssions()
    {

       


            SuspenssionOfTyre(WheelTransformFL, WheelFL);
            SuspenssionOfTyre(WheelTransformFR, WheelFR);
            SuspenssionOfTyre(WheelTransformRL, WheelRL);
            SuspenssionOfTyre(WheelTransformRR, WheelRR);
        


    }

    /// <summary>
    /// Casts down from the collider, reaching as far as the radius plus the suspension travel. On a
    /// hit, the mesh centre sits one radius above the ground point. With no hit, it hangs one
    /// radius below the collider.
    /// </summary>
    public virtual void SuspenssionOfTyre(Transform WheelTR, WheelCollider Wheel)
    {
        RaycastHit hit = new RaycastHit();
        Vector3 tyrePosition = new Vector3();
        if (Physics.Raycast(Wheel.transform.position, -Wheel.transform.up, out hit, (Wheel.radius + Wheel.suspensionDistance)))
            tyrePosition = hit.point + Wheel.transform.up * Wheel.radius;
        else
            tyrePosition = Wheel.transform.position - Wheel.transform.up * Wheel.radius;

        WheelTR.position = tyrePosition;
    }

    //-----------------------

    public virtual void EnginSound()
    {
        // Finds the first threshold above currentSpeed. Example: thresholds {20, 40, 60} and speed
        // 35 stop the loop at i = 1. At speed 70 the loop ends at 3, which is clamped to the last
        // index, 2.
        int i = 0;
        for (i = 0; i < gearRatio.Length; i++)
        {

            if (gearRatio[i] > currentSpeed)
            {

                break;

            }

        }

        if (i >= gearRatio.Length)
            i = gearRatio.Length - 1;

        float minRatioGear = 0;
        float maxRatioGear = 0;


        if (i == 0)
        {

            minRatioGear = 0;
            maxRatioGear = gearRatio[i];

        }
        else
        {

            minRatioGear = gearRatio[i - 1];
            maxRatioGear = gearRatio[i];

        }


        float minRatioEngGear = (currentSpeed - minRatioGear) / (maxRatioGear - minRatioGear) + 1;
        // Each higher gear adds 60 to the drive torque. Example: i = 1 gives 610 and i = 2 gives
        // 670. FixedUpdate uses this value on its next step.
        torqueApplied = 550 + (i * 60);


    }

    public virtual void OnGUI()
    {
        
    }



    public virtual void OnCollisionEnter(Collision other)
    {
        // The loop body is empty, so collisions currently have no effect.
        if (other.transform != transform &&other.contacts.Length > 0)
        {
            for (var i = 0; i < other.contacts.Length; i++)
            {

            }
        }
        
    }

    // 
    // <summary>
    // This function is used to switch between the bus cameras
    // </summary>
    // <returns>
    //    none
    // </returns>

    public virtual void changeBusCamera()
    {
        // Switches between cameras 1 and 2 only; camera 3 is turned on by a bus stop and off by
        // play, playWithRunTimeNow and gameOver.
        if (isBusCamera1)
        {
            isBusCamera1 = false;
            busCamera1.SetActive(false);
            busCamera2.SetActive(true);
        }
        else
        {
            isBusCamera1 = true;
            busCamera1.SetActive(true);
            busCamera2.SetActive(false);
        }
        
    }
    public virtual void resetBus()
    {
        // Keeps pitch and heading and sets roll to zero, which rights a bus that has tipped onto
        // its side.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x,transform.eulerAngles.y,0);
        
    }
// This function is used to make the door open or close 
public virtual void openCloseDoors()
    {
        // Each call flips isDoorClosed and moves door1L and door2L one Lerp step in opposite z
        // directions. The step is 2 units times 10 * deltaTime. Example: deltaTime 0.02 moves each
        // door 0.4 units. door1R and door2R are not moved.
        if(isDoorClosed)
        {
            isDoorClosed = false;
            var positionDoorRight = Mathf.Lerp(door1L.transform.position.z,door1L.transform.position.z + 2,10 * Time.deltaTime);
            var positionDoorLeft = Mathf.Lerp(door2L.transform.position.z,door2L.transform.position.z - 2,10 * Time.deltaTime);
            door1L.transform.position = new Vector3(door1L.transform.position.x,door1L.transform.position.y,positionDoorRight);
            door2L.transform.position = new Vector3(door2L.transform.position.x,door2L.transform.position.y,positionDoorLeft);
        }
        else
        {
            isDoorClosed = true;
             var positionDoorRight = Mathf.Lerp(door1L.transform.position.z,door1L.transform.position.z - 2,10 * Time.deltaTime);
            var positionDoorLeft = Mathf.Lerp(door2L.transform.position.z,door2L.transform.position.z + 2,10 * Time.deltaTime);
            door1L.transform.position = new Vector3(door1L.transform.position.x,door1L.transform.position.y,positionDoorRight);
            door2L.transform.position = new Vector3(door2L.transform.position.x,door2L.transform.position.y,positionDoorLeft);
        }
    }

    // 
    // <summary>
    // This function is used to show the home menu 
    // when ever the game scene loads up
    // </summary>
    // <returns>
    //    none
    // </returns>

    public virtual void showHomeMenu()
    {
        // isGamePaused is only written by these panel methods; the timer is controlled separately
        // by isTimerRunning.
        gamePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(true);
        pasuePanel.SetActive(false);
        loadingPanel.SetActive(false);
        isGamePaused = true;

        // 
        // <summary>
        // This function is used to pause the game
        // </summary>
        // <returns>
        //    none
        // </returns>

    }
    public virtual void pause()
    {
        adsManager.SendMessage("showAd");
        gamePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(false);
        pasuePanel.SetActive(true);
        isGamePaused = true;
        // start_play_Panel is turned on while startPanel stays hidden, so the menu part is ready
        // the next time the start panel is shown.
        start_play_Panel.SetActive(true);// need it here  to show the menu panel directly in welcome panel
        start_select_Panel.SetActive(false);
        loadingPanel.SetActive(false);
        pauseTime();

        // 
        // <summary>
        // This function is used to play the game
        // </summary>
        // <returns>
        //    none
        // </returns>

    }
    public virtual void play()
    {
        gamePanel.SetActive(true);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(false);
        pasuePanel.SetActive(false);
        isGamePaused = false;
        busCamera3.SetActive(false);
    }
    /// <summary>
    /// runTime can end the level at once when the targets are already met. In that case the panel
    /// changes below replace the game-over screen it just showed with the game panel.
    /// </summary>
    public virtual void playWithRunTimeNow()//when pick and drop function are called
    {
        runTime(); // this will start timer should be start at last


        gamePanel.SetActive(true);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(false);
        pasuePanel.SetActive(false);
        isGamePaused = false;
        busCamera3.SetActive(false);
    }
    // 
    // <summary>
    // This function is used to control the game over
    // </summary>
    // <returns>
    //    none
    // </returns>
    public virtual void gameOver(bool win)
    {
        // Stops throttle input and the timer first, so the bus stops being driven and the
        // countdown cannot fire gameOver again.
        Free();
        pauseTime();
        adsManager.SendMessage("showAd");
        Text gameMessage = gameOverText.GetComponent<Text>();
        if(win)
        {
            // shared preference save
            PlayerPrefs.SetInt("levelsCompleted",Mathf.Max(stageNumber, PlayerPrefs.GetInt("levelsCompleted",0)));// save the shared prefrences
            gameMessage.text = "Level Compelete";
            nextLevelButton.SetActive(true);
        }
        else
        {
            gameMessage.text = "Level Failed";
            nextLevelButton.SetActive(false);
        }
        gamePanel.SetActive(false);
        gameoverPanel.SetActive(true);
        startPanel.SetActive(false);
        pasuePanel.SetActive(false);
        // The game-over screen leaves isGamePaused false.
        isGamePaused = false;
        busCamera3.SetActive(false);
        loadingPanel.SetActive(false);
    }
    public virtual void hideAllPanels()
    {
        Free();
        gamePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(false);
        pasuePanel.SetActive(false);
        loadingPanel.SetActive(false);
    }
    // 
    // <summary>
    // This function is used to call main menu by unity API
    // </summary>
    // <returns>
    //    none
    // </returns>
    public virtual void mainMenu()
    {
        // Reloads the current scene by index. This resets all state held here, because Start runs
        // again.
        Application.LoadLevel(Application.loadedLevel);
    }
    // 
    // <summary>
    // This function is used to load the stage selction page
    // </summary>
    // <returns>
    //    none
    // </returns>
    public virtual void selectStage()
    {
        adsManager.SendMessage("showAd");
        loadLevelsButtons();
        gamePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        startPanel.SetActive(true);
        pasuePanel.SetActive(false);
        start_play_Panel.SetActive(false);
        start_select_Panel.SetActive(true);
        isGamePaused = true;
    }
    // 
    // <summary>
    // This function is used to set the selected track and time for the stage
    // </summary>
    // <returns>
    //    none
    // </returns>
    public virtual void selectTrack(Button btn)
    {
        // The button's GameObject name chooses the level: stage n gets a time limit between 3 and
        // 8 minutes. A name outside "1" to "10" leaves stageNumber and timeCount as they were.
        string btnName = btn.name;
        if (btnName == "1")
        {
             stageNumber = 1;
            timeCount = 3*60;
        }
        else if (btnName == "2")
        {
             stageNumber = 2;
            timeCount = 4*60;
        }
        else if (btnName == "3")
        {
             stageNumber = 3;
            timeCount = 4*60;
        }
        else if (btnName == "4")
        {
             stageNumber = 4;
            timeCount = 5*60;
        }
        else if (btnName == "5")
        {
             stageNumber = 5;
            timeCount = 5*60;
        }
        else if (btnName == "6")
        {
             stageNumber = 6;
            timeCount = 6*60;
        }
        else if (btnName == "7")
        {
             stageNumber = 7;
            timeCount = 6*60;
        }
        else if (btnName == "8")
        {
             stageNumber = 8;
            timeCount = 7*60;
        }
        else if (btnName == "9")
        {
             stageNumber = 9;
            timeCount = 7*60;
        }
        else if (btnName == "10")
        {
             stageNumber = 10;
            timeCount = 8*60;
        }
        // Order matters: play shows the game panel, and showLoadingPanel then covers it, stops the
        // timer and schedules hideLoadingPanel in 5 seconds. The extra pauseTime keeps the timer
        // stopped until that callback runs.
        isPick = true;
        play();
        showLoadingPanel(); // play and then show the loading panel
        // The objective and counter texts use stageNumber * 2. Example: stage 3 asks for 6 picked
        // and 6 dropped.
        objectiveText.GetComponent<Text>().text = "Your Objective is To Pick " + (stageNumber*2) + " Passengers and drop " + (stageNumber*2) + " Passengers on the Bus stop.\nBest Of Luck!";
        pauseTime(); // play needs to be called before pause time
        pickedText.GetComponent<Text>().text = "Passengers Picked : "+totalPassengersPicked +"/"+(stageNumber*2);
        droppedText.GetComponent<Text>().text = "Passengers Dropped: "+totalPassengersDropped +"/"+(stageNumber*2);

    }
    /// <summary>
    /// Same flow as selectTrack but driven by a string, as used by restart and next level. Its
    /// times run from 3 minutes for stage 1 to 9 minutes for stage 10.
    /// </summary>
    public virtual void selectTrackWithNameString(string name)
    {
        if (name == "1")
        {
             stageNumber = 1;
            timeCount = 3*60;
        }
        else if (name == "2")
        {
             stageNumber = 2;
            timeCount = 4*60;
        }
        else if (name == "3")
        {
             stageNumber = 3;
            timeCount = 5*60;
        }
        else if (name == "4")
        {
             stageNumber = 4;
            timeCount = 6*60;
        }
        else if (name == "5")
        {
             stageNumber = 5;
            timeCount = 6*60;
        }
        else if (name == "6")
        {
             stageNumber = 6;
            timeCount = 7*60;
        }
        else if (name == "7")
        {
             stageNumber = 7;
            timeCount = 7*60;
        }
        else if (name == "8")
        {
             stageNumber = 8;
            timeCount = 8*60;
        }
        else if (name == "9")
        {
             stageNumber = 9;
            timeCount = 8*60;
        }
        else if (name == "10")
        {
             stageNumber = 10;
            timeCount = 9*60;
        }
        isPick = true;
        play();
        showLoadingPanel(); // play and then show the loading panel
        objectiveText.GetComponent<Text>().text = "Your Objective is To Pick " + (stageNumber*2) + " Passenger and drop " + (stageNumber*2) + " Passengers on the Bus stops.\nBest Of Luck!";
        pauseTime();
        pickedText.GetComponent<Text>().text = "Passengers Picked : "+totalPassengersPicked +"/"+(stageNumber*2);
        droppedText.GetComponent<Text>().text = "Passengers Dropped: "+totalPassengersDropped +"/"+(stageNumber*2);
    }
    // 
    // <summary>
    // This function is used to show the objectives
    // </summary>
    // <returns>
    //    none
    // </returns>
    public virtual void showObjective()
    {
        // Shown for 3 seconds from hideLoadingPanel, with the timer paused until hideObjective
        // calls runTime.
        pauseTime();
        objectivePanel.SetActive(true);

    }
    public virtual void hideObjective()
    {
        runTime();
        objectivePanel.SetActive(false);

    }
    public virtual void pauseTime()
    {
        isTimerRunning = false;
    }
    /// <summary>
    /// Besides starting the countdown, this is the only win check. It runs after each stop's 5
    /// second delay and after the objective panel closes.
    /// </summary>
    public virtual void runTime()
    {
        isTimerRunning = true;
        if(totalPassengersPicked >= stageNumber *2  && totalPassengersDropped >= stageNumber*2)
            gameOver(true);

    }
    public virtual void isBusStoppedOnBusStop()
{
        int n;
        int i;
        // The outer loop checks every stand on every frame. Stands are 4 units wide in x and z
        // around their centre, and the bus must be below 10 km/h.
        for (n = 0; n < busStandsArray.length; n += 1) {
            GameObject busStand = busStandsArray[n] as GameObject;
            if (currentSpeed < 10) {
                GameObject busStandTemp;
                if (Mathf.Abs(transform.position.x - busStand.transform.position.x) < 4) 
                    if (Mathf.Abs(transform.position.z - busStand.transform.position.z) < 4) 
                        if (busStand.active) 
                        {
                                // Stops the bus and the timer before spawning passengers.
                                // makePassengersToSit schedules play and runTime 5 seconds later
                                // to resume.
                                hideAllPanels();
                                Free();
                                rb.angularVelocity = Vector3.zero;
                                pauseTime();
                            makePassengersToSit(busStand);
                            busCamera3.SetActive(true);
                            // Only the stand just used is switched off and the others are switched
                            // back on. This stops the same stand from triggering again on the next
                            // frame and makes the player drive to another stand.
                            for (i = 0; i < busStandsArray.length; i += 1) 
                            {
                                busStandTemp = busStandsArray[i] as GameObject;
                                if (busStand == busStandTemp) 
                                {
                                    busStandTemp.SetActive(false);
                                }
                                else
                                    busStandTemp.SetActive(true);
                            }
                        }
            }
        }
    }
    public virtual void makePassengersToSit(GameObject stand)
    {
        int i;
        int c;
        int passengerType;
        int passengerType1;
        int passengerType2;
        int passengerType3;
        // Drops when the last stop picked (isPick false) and the drop count is at most the target,
        // or when the pick target is already met. Otherwise it picks. Example: at stage 1 with
        // target 2, the first stop picks 3, so the next stop drops.
        if ((!isPick && totalPassengersDropped <= (stageNumber * 2))  || (totalPassengersPicked >= (stageNumber * 2))) 
        {
        isPick = true;
            // Random.Range with int bounds excludes the upper bound, so 2 to 4 passengers are
            // dropped and 1 to 3 chooses among the three prefabs.
            i = Random.Range(2, 5);
            totalPassengersDropped += i;
            for (c = 0; c < i; c += 1) {
            passengerType = Random.Range(1, 4);
            // Dropped passengers appear next to the bus and are sent to a random point up to 2
            // units from the stand's platform.
            if (passengerType == 1) passenger = Instantiate(boy, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f), Quaternion.identity);
            else {
                if (passengerType == 2) passenger = Instantiate(girl, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f), Quaternion.identity);
                else passenger = Instantiate(girl1, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f), Quaternion.identity);
                }
                if (stand == busStand1) passenger.GetComponent<PersonAnimation>().carReached(new Vector3(busStandPlatform1.transform.position.x + Random.Range(0f,2f), busStandPlatform1.transform.position.y, busStandPlatform1.transform.position.z + Random.Range(0f,2f)));
                else {
                    if (stand == busStand2) passenger.GetComponent<PersonAnimation>().carReached(new Vector3(busStandPlatform2.transform.position.x + Random.Range(0f,2f), busStandPlatform2.transform.position.y, busStandPlatform2.transform.position.z + Random.Range(0f,2f)));
                    else {
                        if (stand == busStand3) passenger.GetComponent<PersonAnimation>().carReached(new Vector3(busStandPlatform3.transform.position.x + Random.Range(0f,2f), busStandPlatform3.transform.position.y, busStandPlatform3.transform.position.z + Random.Range(0f,2f)));
                    }
                }
            }
        }
        else {
        isPick = false;
            c = Random.Range(2, 5);
            // Picked passengers appear on the platform of the stand being served and are sent to
            // walk to a point next to the bus.
            totalPassengersPicked += c;
            for (i = 0; i < c; i += 1) {
                if (stand == busStand1) {
                    passengerType1 = Random.Range(1, 4);
                    if (passengerType1 == 1) passenger = Instantiate(boy, new Vector3(busStandPlatform1.transform.position.x + Random.Range(0f,2f), busStandPlatform1.transform.position.y, busStandPlatform1.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                    else {
                        if (passengerType1 == 2) passenger = Instantiate(girl, new Vector3(busStandPlatform1.transform.position.x + Random.Range(0f,2f), busStandPlatform1.transform.position.y, busStandPlatform1.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                        else passenger = Instantiate(girl1, new Vector3(busStandPlatform1.transform.position.x + Random.Range(0f,2f), busStandPlatform1.transform.position.y, busStandPlatform1.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                    }
                }
                else {
                    if (stand == busStand2) {
                        passengerType2 = Random.Range(1, 4);
                        if (passengerType2 == 1) passenger = Instantiate(boy, new Vector3(busStandPlatform2.transform.position.x + Random.Range(0f,2f), busStandPlatform2.transform.position.y, busStandPlatform2.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                        else {
                            if (passengerType2 == 2) passenger = Instantiate(girl, new Vector3(busStandPlatform2.transform.position.x + Random.Range(0f,2f), busStandPlatform2.transform.position.y, busStandPlatform2.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                            else passenger = Instantiate(girl1, new Vector3(busStandPlatform2.transform.position.x + Random.Range(0f,2f), busStandPlatform2.transform.position.y, busStandPlatform2.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                        }
                    }
                    else {
                        if (stand == busStand3) {
                            passengerType3 = Random.Range(1, 4);
                            if (passengerType3 == 1) passenger = Instantiate(boy, new Vector3(busStandPlatform3.transform.position.x + Random.Range(0f,2f), busStandPlatform3.transform.position.y, busStandPlatform3.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                            else {
                                if (passengerType3 == 2) passenger = Instantiate(girl, new Vector3(busStandPlatform3.transform.position.x + Random.Range(0f,2f), busStandPlatform3.transform.position.y, busStandPlatform3.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                                else passenger = Instantiate(girl1, new Vector3(busStandPlatform3.transform.position.x + Random.Range(0f,2f), busStandPlatform3.transform.position.y, busStandPlatform3.transform.position.z + Random.Range(0f,2f)), Quaternion.identity);
                            }
                        }
                    }
                }
                passenger.GetComponent<PersonAnimation>().carReached(new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f));
            }
        }
        pickedText.GetComponent<Text>().text = "Passengers Picked : "+totalPassengersPicked +"/"+(stageNumber*2);
        droppedText.GetComponent<Text>().text = "Passengers Dropped: "+totalPassengersDropped +"/"+(stageNumber*2);
        // Both calls fire after 5 seconds, which gives the passenger animations time to play. play
        // then hides camera 3, and runTime restarts the timer and checks for a win.
        Invoke("play",5);
        Invoke("runTime", 5);
    }
    public virtual void restartWithLevel()
    {
        // Moves the bus back to its starting pose and reactivates every stand. The rigidbody's
        // velocity is not reset here.
        transform.position = busInitialTransformPosition;
        transform.rotation = busInitialTransformRotation;
        totalPassengersPicked =0;
        totalPassengersDropped =0;
        int standIndex;
        standIndex = 0;
        for(;standIndex < busStandsArray.length;standIndex++){
            GameObject busStand = busStandsArray[standIndex] as GameObject;
            busStand.SetActive(true);
        }
        pickedText.GetComponent<Text>().text = "Passengers Picked : "+totalPassengersPicked +"/"+(stageNumber*2);
        droppedText.GetComponent<Text>().text = "Passengers Dropped: "+totalPassengersDropped +"/"+(stageNumber*2);

        // Restarts the same stage, which also resets its time limit through
        // selectTrackWithNameString.
        selectTrackWithNameString(stageNumber.ToString());
        
    }
    public virtual void loadNextLevel()
    {
        transform.position = busInitialTransformPosition;
        transform.rotation = busInitialTransformRotation;
        totalPassengersPicked =0;
        totalPassengersDropped =0;
        int standIndex;
        standIndex = 0;
        for(;standIndex < busStandsArray.length;standIndex++){
            GameObject busStand = busStandsArray[standIndex] as GameObject;
            busStand.SetActive(true);
        }
        pickedText.GetComponent<Text>().text = "Passengers Picked : "+totalPassengersPicked +"/"+(stageNumber*2);
        droppedText.GetComponent<Text>().text = "Passengers Dropped: "+totalPassengersDropped +"/"+(stageNumber*2);
        // Moves to the next stage. After stage 10, "11" matches no branch, so stageNumber and
        // timeCount keep their previous values.
        selectTrackWithNameString((stageNumber + 1).ToString());

    }
public virtual void showLoadingPanel()
{
        // Stops the timer for the 5 seconds the loading panel is shown; hideLoadingPanel then
        // starts the objective step.
        loadingPanel.SetActive(true);
        pauseTime();
        Invoke("hideLoadingPanel",5);
}
public virtual void hideLoadingPanel()
{
    loadingPanel.SetActive(false);
    // runTime starts the timer and showObjective stops it again at once. hideObjective restarts it
    // 3 seconds later, so the countdown starts about 8 seconds after a level is selected.
    runTime();
    showObjective();
Invoke("hideObjective",3);

}
public virtual void loadLevelsButtons()
{
// Level k unlocks once the stored count is at least k - 1. Level 1 is always unlocked, and a count
// of 3 hides the locks on levels 1 to 4. No lock is switched back on here.
int levelsCompleted = PlayerPrefs.GetInt("levelsCompleted",0);
    if(levelsCompleted >= 0)
        level1ButtonLocked.SetActive(false);
    if(levelsCompleted >= 1)
        level2ButtonLocked.SetActive(false);
    if(levelsCompleted >= 2)
        level3ButtonLocked.SetActive(false);
    if(levelsCompleted >= 3)
        level4ButtonLocked.SetActive(false);
    if(levelsCompleted >= 4)
        level5ButtonLocked.SetActive(false);
    if(levelsCompleted >= 5)
        level6ButtonLocked.SetActive(false);
    if(levelsCompleted >= 6)
        level7ButtonLocked.SetActive(false);
    if(levelsCompleted >= 7)
        level8ButtonLocked.SetActive(false);
    if(levelsCompleted >= 8)
        level9ButtonLocked.SetActive(false);
    if(levelsCompleted >= 9)
        level10ButtonLocked.SetActive(false);
}
} // End of the file
