/*
 * Checks the bus's jobs level by level. Each test builds a fresh scene with Program.Load, sends
 * the trigger messages the physics would send, plays quarter-second frames, and asserts on object
 * states and PlayerPrefs. Test parallelization is turned off because every test works on the same
 * static scene, time and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The Unity stand-in keeps its scene static, so each test loads a level through Program.Load, which resets it.
public class JobTests
{
    GameLogic logic;
    GameObject Bus => logic.gameObject;
    /// <summary>
    /// The value is read through the slider, so it always lies within 0..1.
    /// </summary>
    float Bar => logic.parkingImg.GetComponent<Slider>().value;

    /// <summary>
    /// One frame after loading runs Awake and Start, so the scripts are set up and
    /// GameManager.Instance points at this scene's manager before a test sends anything.
    /// </summary>
    void Load(int level)
    {
        logic = Program.Load(level);
        Host.PlayFrame(0.25f);
    }

    /// <summary>
    /// Find sees only active objects, so a hidden or missing zone name gives null and this line
    /// throws.
    /// </summary>
    void Stay(string zone, float speed)
    {
        Bus.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        Bus.SendMessage("OnTriggerStay", GameObject.Find(zone).GetComponent<Collider>());
    }

    [Fact]
    public void PickupStopPaysFreezesTheBusAndTurnsTheSoldiersToIt()
    {
        Load(1);
        GameObject icon = GameObject.Find("Pick").transform.GetChild(0).gameObject;
        Stay("Pick", 1f);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        Assert.True(Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Bus.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(logic.parkingImg.activeSelf);
        Assert.True(GameObject.Find("sparkles").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(icon.GetComponent<bl_MiniMapItem>().enabled);
        // Five frames bring the clock to 1.25 s after the stop, where the bar is expected to read
        // 0.4 to three decimals.
        Program.Play(1.25f);
        Assert.Equal(0.4f, Bar, 3);

        // Seven more frames bring it to 3 s after the stop, when the door sound is not yet
        // playing.
        Program.Play(1.75f);
        Assert.False(GameObject.Find("Camera").GetComponent<Camera>().enabled);
        Assert.True(logic.CamAnim.activeSelf);
        Assert.Equal("(59.81, 1.08, -70.33)", Bus.transform.position.ToString());
        Assert.False(logic.dooropenSound.GetComponent<AudioSource>().isPlaying);

        // Fifteen more frames reach 6.75 s after the stop. By then the door sound plays, the bar
        // is back at 0 and the task panel shows.
        Program.Play(3.75f);
        Assert.True(logic.dooropenSound.GetComponent<AudioSource>().isPlaying);
        Assert.True(logic.soldiers[1].GetComponent<LookAt>().enabled);
        Assert.Equal(139.62f, logic.soldiers[0].transform.rotation.eulerAngles.y, 2);
        Assert.False(logic.DoorA.activeSelf);
        Assert.True(logic.DoorB.activeSelf);
        Assert.Equal(0f, Bar);
        Assert.True(GameManager.Instance.taskCompletePanel.activeSelf);
    }

    [Fact]
    public void DropOffStopShowsTheLevelsPassengers()
    {
        Load(3);
        Stay("Drop", 1f);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        // These 28 frames reach 7 s after the stop. Level 3 is expected to show dropPerons226 and
        // leave dropPersons hidden.
        Program.Play(7f);
        Assert.True(logic.dropPerons226.activeSelf);
        Assert.False(logic.dropPersons.activeSelf);
        Assert.Equal("(38.26, -33.61, 382.73)", Bus.transform.position.ToString());
        Assert.True(logic.DoorB.activeSelf);
        Assert.True(GameManager.Instance.taskCompletePanel.activeSelf);
    }

    [Fact]
    public void FinishHandsTheBusBack()
    {
        Load(1);
        Stay("Pick", 1f);
        Program.Play(7f);
        GameObject finish = GameObject.Find("Finish");
        Bus.SendMessage("OnTriggerEnter", finish.GetComponent<Collider>());
        // The first Finish has left the scene, so Find now returns the second one.
        Assert.NotSame(finish, GameObject.Find("Finish"));
        Assert.False(Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Bus.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(logic.DoorA.activeSelf);
        Assert.False(logic.DoorB.activeSelf);
        Assert.True(GameObject.Find("Camera").GetComponent<Camera>().enabled);
        Assert.False(logic.CamAnim.activeSelf);
    }

    [Fact]
    public void SlowMotionZoneSlowsOnlyThePlayerAndPaysOnLeaving()
    {
        Load(1);
        GameObject zone = GameObject.Find("SlowMotionZone");
        // The Pick collider is not on the bus, so entering and leaving the zone with it is
        // expected to change neither the time scale nor the coins.
        zone.SendMessage("OnTriggerEnter", GameObject.Find("Pick").GetComponent<Collider>());
        zone.SendMessage("OnTriggerExit", GameObject.Find("Pick").GetComponent<Collider>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));

        zone.SendMessage("OnTriggerEnter", Bus.GetComponent<Collider>());
        Assert.Equal(0.3f, Time.timeScale);
        zone.SendMessage("OnTriggerExit", Bus.GetComponent<Collider>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Host.PlayFrame(0.25f);
        Assert.Equal("500", zone.GetComponent<SlowMotion>().coinshow.text);
    }

    [Fact]
    public void SoundSettingSwitchesTheListenerAndTheHornPlays()
    {
        // This test loads without the helper's frame, so the listener can be switched off before
        // Awake and Start run on the first frame.
        logic = Program.Load(1);
        SoundControllerInWholeGame sound = GameObject.Find("SoundController").GetComponent<SoundControllerInWholeGame>();
        sound.AudioLisner.enabled = false;
        Host.PlayFrame(0.25f);
        Assert.True(sound.AudioLisner.enabled);
        sound.Horn();
        Assert.True(sound.hornSound.GetComponent<AudioSource>().isPlaying);

        logic = Program.Load(1);
        sound = GameObject.Find("SoundController").GetComponent<SoundControllerInWholeGame>();
        // SoundOn is set after Load, because Load's reset clears PlayerPrefs, and before the frame
        // that reads it.
        PlayerPrefs.SetInt("SoundOn", 1);
        Host.PlayFrame(0.25f);
        Assert.False(sound.AudioLisner.enabled);
    }

    [Fact]
    public void PickupPaysOnlyBelowTheSpeedLimitAndOnce()
    {
        Load(1);
        // A stay at 5 units/s is expected to neither pay nor freeze the bus. The two stays at 1
        // unit/s are expected to pay 100 only once.
        Stay("Pick", 5f);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.False(Bus.GetComponent<Rigidbody>().isKinematic);
        Stay("Pick", 1f);
        Stay("Pick", 1f);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void LevelOutsideOneToSixLeavesTheBusFrozenAndTheBarFull()
    {
        // Level 7 lies outside 1..6. Seven seconds after the stop, the bus is expected to stay
        // frozen, the bar full and the task panel hidden.
        Load(7);
        Stay("Pick", 1f);
        Program.Play(7f);
        Assert.True(Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(logic.parkingImg.activeSelf);
        Assert.Equal(1f, Bar);
        Assert.False(GameManager.Instance.taskCompletePanel.activeSelf);
    }
}
