// Plays the host's part: builds a level's objects as its scene holds them, then drives the bus through every job
// with frames and the trigger messages that the physics would send.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load builds a fresh scene, and Main plays one level's jobs in order on it, printing the state
/// after each step.
/// </summary>
public static class Program
{
    /// <summary>Builds the scene of a level and returns the bus's GameLogic; the tests load levels through it.</summary>
    public static GameLogic Load(int level)
    {
        // Reset empties the static scene, PlayerPrefs and time, so objects from an earlier Load
        // are no longer found. Every object made after it joins the scene through the GameObject
        // constructor.
        Host.Reset();
        GameObject bus = new GameObject("Bus") { tag = "Player" };
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<Collider>();
        bus.AddComponent<RCC_CarControllerV3>();
        // No frame is played here, so no behaviour has had Awake or Start yet. Callers play a
        // frame first, and that frame is what sets GameManager.Instance.
        GameLogic logic = bus.AddComponent<GameLogic>();

        // Find searches the flat scene list, so the nested Camera is still found by its name
        // alone. Child only records the object in the parent's child list and moves nothing.
        GameObject pivot = Child(new GameObject("RCC_Car Camera"), "Pivot");
        Child(pivot, "Camera").AddComponent<Camera>();
        new GameObject("sparkles").AddComponent<ParticleSystem>();
        // Two Finish zones are made. Find returns the first active one, and once that one leaves
        // the scene the next Find returns the second, which the finish check compares against.
        foreach (string tag in new[] { "Pick", "Drop", "Finish", "Finish" })
        {
            GameObject zone = new GameObject(tag) { tag = tag };
            zone.AddComponent<Collider>();
            // Only Pick and Drop get an icon as their first child, which Main and the tests reach
            // with GetChild(0).
            if (tag != "Finish")
                Child(zone, tag + " icon").AddComponent<bl_MiniMapItem>();
        }

        // Soldier i stands at (i, 0, 0) aimed at the bus. Its LookAt is off, so its Update is
        // skipped until something enables it.
        logic.soldiers = new GameObject[23];
        for (int i = 0; i < logic.soldiers.Length; i++)
        {
            logic.soldiers[i] = new GameObject("Soldier " + i);
            logic.soldiers[i].transform.position = new Vector3(i, 0, 0);
            LookAt look = logic.soldiers[i].AddComponent<LookAt>();
            look.target = bus.transform;
            look.enabled = false;
        }
        // Hidden objects are skipped by Find, and their behaviours get no frames, so the level
        // reaches them only through these fields.
        logic.dropPersons = Hidden("dropPersons");
        logic.dropPerons226 = Hidden("dropPerons226");
        logic.dropPersons4 = Hidden("dropPersons4");
        logic.dropPersons5 = Hidden("dropPersons5");
        logic.dooropenSound = new GameObject("DoorOpenSound");
        logic.dooropenSound.AddComponent<AudioSource>();
        logic.coinAnim = Hidden("CoinAnim");
        logic.parkingImg = Hidden("ParkingImg");
        logic.parkingImg.AddComponent<Slider>();
        logic.CamAnim = Hidden("CamAnim");
        logic.DoorA = new GameObject("DoorA");
        logic.DoorB = Hidden("DoorB");

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // The level is set before the first frame, when Awake runs.
        manager.CurrentLevel = level;
        manager.taskCompletePanel = Hidden("TaskCompletePanel");

        SlowMotion slow = new GameObject("SlowMotionZone").AddComponent<SlowMotion>();
        slow.gameObject.AddComponent<Collider>();
        slow.coinshow = new GameObject("CoinText").AddComponent<Text>();

        SoundControllerInWholeGame sound = new GameObject("SoundController").AddComponent<SoundControllerInWholeGame>();
        sound.AudioLisner = new GameObject("AudioListener").AddComponent<AudioSource>();
        sound.hornSound = new GameObject("Horn");
        sound.hornSound.AddComponent<AudioSource>();
        return logic;
    }

    /// <summary>Plays frames of a quarter second until the seconds have passed.</summary>
    public static void Play(float seconds)
    {
        // Only whole frames are played. Play(1.25f) plays at 0, 0.25, 0.5, 0.75 and 1.0, which is
        // five frames, and Play(1.1f) also plays five, or 1.25 s. Each frame moves Time.time by
        // 0.25 times timeScale.
        for (float played = 0; played < seconds; played += 0.25f)
            Host.PlayFrame(0.25f);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    public static void Main(string[] args)
    {
        // With no argument the level is 1. An argument that is not a whole number makes int.Parse
        // throw.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        GameLogic logic = Load(level);
        GameObject bus = logic.gameObject;
        Rigidbody body = bus.GetComponent<Rigidbody>();
        Collider busCollider = bus.GetComponent<Collider>();
        Camera carCamera = GameObject.Find("Camera").GetComponent<Camera>();
        Console.WriteLine($"Level {level}");

        // This first frame runs Awake and Start on every active behaviour. It sets
        // GameManager.Instance, which each round reads at its end.
        Host.PlayFrame(0.25f);
        SoundControllerInWholeGame sound = GameObject.Find("SoundController").GetComponent<SoundControllerInWholeGame>();
        sound.Horn();
        Console.WriteLine($"sound setting and horn: listener enabled {sound.AudioLisner.enabled}, horn playing {sound.hornSound.GetComponent<AudioSource>().isPlaying}");

        GameObject slow = GameObject.Find("SlowMotionZone");
        // SendMessage calls OnTriggerEnter on each component of the zone's object that has it,
        // passing the bus's collider as the physics would.
        slow.SendMessage("OnTriggerEnter", busCollider);
        Console.WriteLine($"into the slow-motion zone: time scale {Time.timeScale}");
        slow.SendMessage("OnTriggerExit", busCollider);
        Host.PlayFrame(0.25f);
        Console.WriteLine($"out of the slow-motion zone: time scale {Time.timeScale}, coins {PlayerPrefs.GetInt("coins")}, coin text {slow.GetComponent<SlowMotion>().coinshow.text}");

        // Pick and then Drop run in the same scene with no reset, so coins and object states carry
        // over from the pick-up round into the drop-off round.
        foreach (string zone in new[] { "Pick", "Drop" })
        {
            Collider stop = GameObject.Find(zone).GetComponent<Collider>();
            GameObject icon = stop.transform.GetChild(0).gameObject;
            // At 5 units/s the tests expect no payment and a bus that still moves. The second
            // stay, at 1 unit/s, is the one they expect to pay.
            body.velocity = new Vector3(0, 0, 5);
            bus.SendMessage("OnTriggerStay", stop);
            Console.WriteLine($"{zone} zone at 5 units/s: coins {PlayerPrefs.GetInt("coins")}, kinematic {body.isKinematic}");
            body.velocity = new Vector3(0, 0, 1);
            bus.SendMessage("OnTriggerStay", stop);
            Console.WriteLine($"{zone} zone at 1 unit/s: coins {PlayerPrefs.GetInt("coins")}, kinematic {body.isKinematic}, car controller enabled {bus.GetComponent<RCC_CarControllerV3>().enabled}, bar shown {logic.parkingImg.activeSelf}, sparkles at {GameObject.Find("sparkles").transform.position} playing {GameObject.Find("sparkles").GetComponent<ParticleSystem>().isPlaying}, minimap item shown {icon.GetComponent<bl_MiniMapItem>().enabled}");
            // The 2.5, 1 and 3.5 s plays are 10, 4 and 14 frames of 0.25 s, adding up to the 7 s
            // of the last report.
            Play(2.5f);
            Console.WriteLine($"2.5 s later: bar {logic.parkingImg.GetComponent<Slider>().value}, coin animation {logic.coinAnim.activeSelf}");
            Play(1f);
            Console.WriteLine($"3.5 s after the stop: car camera {carCamera.enabled}, CamAnim {logic.CamAnim.activeSelf}, bus at {bus.transform.position} turned {bus.transform.rotation.eulerAngles}");
            Play(3.5f);
            // This is null when no soldier's LookAt is enabled, and the report then leaves out the
            // rotation.
            GameObject turned = logic.soldiers.FirstOrDefault(s => s.GetComponent<LookAt>().enabled);
            Console.WriteLine($"7 s after the stop: door sound {logic.dooropenSound.GetComponent<AudioSource>().isPlaying}, soldiers turned {logic.soldiers.Count(s => s.GetComponent<LookAt>().enabled)}"
                + (turned == null ? "" : $" ({turned.name} rotation {turned.transform.rotation.eulerAngles})")
                + $", DoorA {logic.DoorA.activeSelf}, DoorB {logic.DoorB.activeSelf}, bar {logic.parkingImg.GetComponent<Slider>().value}, task complete {GameManager.Instance.taskCompletePanel.activeSelf}"
                + $", passengers: dropPersons {logic.dropPersons.activeSelf}, dropPerons226 {logic.dropPerons226.activeSelf}, dropPersons4 {logic.dropPersons4.activeSelf}, dropPersons5 {logic.dropPersons5.activeSelf}");

            GameObject finish = GameObject.Find("Finish");
            bus.SendMessage("OnTriggerEnter", finish.GetComponent<Collider>());
            Console.WriteLine($"Finish: object left {GameObject.Find("Finish") != finish}, kinematic {body.isKinematic}, car controller enabled {bus.GetComponent<RCC_CarControllerV3>().enabled}, DoorA {logic.DoorA.activeSelf}, DoorB {logic.DoorB.activeSelf}, car camera {carCamera.enabled}, CamAnim {logic.CamAnim.activeSelf}");
            // Hiding the panel again lets the drop-off round show whether its own stop completes
            // the task.
            GameManager.Instance.taskCompletePanel.SetActive(false);
        }
    }
}
