/*
 * Builds the game's scene in code and hands out the bus controller. start registers load as the
 * level loader, loads level 0 and returns the static bus field that load fills. load creates the
 * bus object with its components, then fills the controller's fields with wheels, cameras, doors,
 * panels, texts, level buttons, passenger prefabs and bus stands through the small factory
 * helpers. After setup, levelButton finds a level button by name and wait steps frames for a span
 * of time.
 */
using UnityEngine;
using UnityEngine.UI;

// The objects the game's scene holds, built in code, with the bus's inspector values
public class BusScene
{
    /// <summary>
    /// Program reads the controller through this field after start; it holds null until load runs.
    /// </summary>
    public static CarController bus;

    public static CarController start()
    {
        // The loader is set before LoadLevel so that loading level 0 can reach load.
        Application.levelLoader = load;
        Application.LoadLevel(0);
        return bus;
    }

    public static void load(int level)
    {
        GameObject busObject = new GameObject("bus");
        // The Rigidbody and AdsManager share the controller's object, where Program reads rb and
        // GetComponent<AdsManager>.
        busObject.AddComponent<Rigidbody>();
        busObject.AddComponent<AdsManager>();
        bus = busObject.AddComponent<CarController>();
        // Front wheels sit at z 2.5 and rear wheels at -2.5, right wheels at x 1 and left at -1, a
        // 2 by 5 rectangle around the origin.
        bus.WheelFR = wheel("WheelFR", 1, 2.5f);
        bus.WheelFL = wheel("WheelFL", -1, 2.5f);
        bus.WheelRR = wheel("WheelRR", 1, -2.5f);
        bus.WheelRL = wheel("WheelRL", -1, -2.5f);
        // These transforms are bare objects with no link to the wheel colliders.
        bus.WheelTransformFR = new GameObject("WheelTransformFR").transform;
        bus.WheelTransformFL = new GameObject("WheelTransformFL").transform;
        bus.WheelTransformRR = new GameObject("WheelTransformRR").transform;
        bus.WheelTransformRL = new GameObject("WheelTransformRL").transform;
        bus.LowSpeedSteerAngle = 30;
        bus.HighSpeedSteerAngle = 10;
        // Seven ascending values, from 20 to 200.
        bus.gearRatio = new int[] { 20, 40, 60, 90, 120, 160, 200 };

        bus.busCamera1 = new GameObject("busCamera1");
        bus.busCamera2 = new GameObject("busCamera2");
        bus.busCamera3 = new GameObject("busCamera3");
        // The first doors sit at z 2 and the second at z 1, left ones at x 1.3 and right ones at
        // -1.3; Program prints the z of door1L and door2L.
        bus.door1L = placed("door1L", 1.3f, 2);
        bus.door2L = placed("door2L", 1.3f, 1);
        bus.door1R = placed("door1R", -1.3f, 2);
        bus.door2R = placed("door2R", -1.3f, 1);

        bus.gamePanel = new GameObject("gamePanel");
        bus.gameoverPanel = new GameObject("gameoverPanel");
        bus.startPanel = new GameObject("startPanel");
        bus.pasuePanel = new GameObject("pasuePanel");
        bus.objectivePanel = new GameObject("objectivePanel");
        bus.loadingPanel = new GameObject("loadingPanel");
        bus.start_play_Panel = new GameObject("start_play_Panel");
        bus.start_select_Panel = new GameObject("start_select_Panel");
        // Only these two panels, and nextLevelButton below, are switched off while building.
        bus.objectivePanel.SetActive(false);
        bus.start_select_Panel.SetActive(false);
        bus.objectiveText = text("objectiveText");
        bus.pickedText = text("pickedText");
        bus.droppedText = text("droppedText");
        bus.timerText = text("timerText");
        bus.gameOverText = text("gameOverText");
        bus.speedText = text("speedText");
        bus.nextLevelButton = new GameObject("nextLevelButton");
        bus.nextLevelButton.SetActive(false);
        bus.level1ButtonLocked = new GameObject("level1ButtonLocked");
        bus.level2ButtonLocked = new GameObject("level2ButtonLocked");
        bus.level3ButtonLocked = new GameObject("level3ButtonLocked");
        bus.level4ButtonLocked = new GameObject("level4ButtonLocked");
        bus.level5ButtonLocked = new GameObject("level5ButtonLocked");
        bus.level6ButtonLocked = new GameObject("level6ButtonLocked");
        bus.level7ButtonLocked = new GameObject("level7ButtonLocked");
        bus.level8ButtonLocked = new GameObject("level8ButtonLocked");
        bus.level9ButtonLocked = new GameObject("level9ButtonLocked");
        bus.level10ButtonLocked = new GameObject("level10ButtonLocked");
        // The buttons are named "1" to "10" so levelButton can find them by number; no bus field
        // holds them.
        for (int levelNumber = 1; levelNumber <= 10; levelNumber++)
            new GameObject(levelNumber.ToString()).AddComponent<Button>();

        // Passengers are prefabs kept out of the scene's object list, so Program's passenger count
        // starts with none of them.
        bus.boy = passengerPrefab("boy");
        bus.girl = passengerPrefab("girl");
        bus.girl1 = passengerPrefab("girl1");
        // Stands sit at (0, 0, 60), (60, 0, 60) and (60, 0, 0); each platform lies 4 units further
        // along x than its stand.
        bus.busStand1 = placed("busStand1", 0, 60);
        bus.busStand2 = placed("busStand2", 60, 60);
        bus.busStand3 = placed("busStand3", 60, 0);
        bus.busStandPlatform1 = placed("busStandPlatform1", 4, 60);
        bus.busStandPlatform2 = placed("busStandPlatform2", 64, 60);
        bus.busStandPlatform3 = placed("busStandPlatform3", 64, 0);
    }

    // The level button named by its number, as the level select panel holds it
    public static Button levelButton(string name)
    {
        // Matches a scene object whose name equals the text exactly, such as "3" for the third
        // level button.
        return GameObject.sceneObjects.Find(sceneObject => sceneObject.name == name).GetComponent<Button>();
    }

    // Runs the given seconds of frames
    public static void wait(float seconds)
    {
        // Half a frame is taken off the limit so float drift adds no extra frame: with deltaTime
        // 0.02 and 0.1 seconds, passed runs 0 to 0.08 for five frames, and a sum near 0.1 cannot
        // pass the 0.09 limit. Zero or negative seconds runs no frames.
        for (float passed = 0; passed < seconds - Time.deltaTime / 2; passed += Time.deltaTime)
            MonoBehaviour.runFrame();
    }

    static WheelCollider wheel(string name, float x, float z)
    {
        WheelCollider wheel = new GameObject(name).AddComponent<WheelCollider>();
        // A radius of 0.5 at height 0.5 puts the wheel's bottom at y 0.
        wheel.transform.position = new Vector3(x, 0.5f, z);
        wheel.radius = 0.5f;
        wheel.suspensionDistance = 0.3f;
        WheelFrictionCurve friction = new WheelFrictionCurve();
        friction.stiffness = 1;
        // Forward and sideways friction get the same curve with stiffness 1.
        wheel.forwardFriction = friction;
        wheel.sidewaysFriction = friction;
        return wheel;
    }

    static GameObject placed(string name, float x, float z)
    {
        GameObject placedObject = new GameObject(name);
        // Objects are placed at ground level, y 0.
        placedObject.transform.position = new Vector3(x, 0, z);
        return placedObject;
    }

    static GameObject text(string name)
    {
        // Returns the game object, not the Text; Program reads the component back through its own
        // text helper.
        GameObject textObject = new GameObject(name);
        textObject.AddComponent<Text>();
        return textObject;
    }

    // A prefab is an asset, not an object of the scene
    static GameObject passengerPrefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<PersonAnimation>();
        // Taking it out of sceneObjects keeps it out of levelButton's search and out of Program's
        // passenger listing.
        GameObject.sceneObjects.Remove(prefab);
        return prefab;
    }
}
