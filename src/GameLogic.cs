/*
 * Drives a vehicle's pick-up and drop-off stops, plus the trigger that hands control back to the
 * driver. OnTriggerStay watches "Pick" and "Drop" zones and, once the car is nearly stopped,
 * freezes it and awards coins. It then starts the DoorOpen or DropPersons cutscene and clears
 * once, so Update launches the power loop that fills the parking slider. Each cutscene branches on
 * GameManager.Instance.CurrentLevel to place the car and swap to the animated camera. It ends by
 * stopping all coroutines and calling TaskComplete. A later "Finish" trigger undoes the freeze and
 * restores the car camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
   
    /// <summary>
    /// Cutscene camera object, shown while the car camera is off during a stop and hidden again on
    /// a "Finish" trigger.
    /// </summary>
    public GameObject CamAnim;
    /// <summary>
    /// DoorA and DoorB are toggled as a pair: cutscenes show DoorB and hide DoorA, and a "Finish"
    /// trigger reverses that.
    /// </summary>
    public GameObject DoorA;
    public GameObject DoorB;
    /// <summary>
    /// Set to false to request the power loop; Update sets it back to true in the same frame it
    /// starts the loop, so each false starts exactly one loop.
    /// </summary>
    public bool once;
    /// <summary>
    /// Must carry a Slider component, which power raises and each cutscene lowers by 1 at its end.
    /// </summary>
    public GameObject parkingImg;
    /// <summary>
    /// Indexed by fixed slots per level in DoorOpen (0–1, 2–5, 6–8, 10–14, 15–18, 19–22), so level
    /// 6 needs at least 23 entries, each with a LookAt component.
    /// </summary>
    public GameObject[] soldiers;
	/// <summary>
	/// Only one of these drop groups is activated per drop, chosen by level in DropPersons.
	/// </summary>
	public GameObject dropPersons;
	public GameObject dropPerons226;
	public GameObject dropPersons4;
    public GameObject dropPersons5;
    public GameObject dooropenSound;
    public GameObject rccCanvas;
    /// <summary>
    /// Latches set on the first qualifying stay in a Pick or Drop zone; nothing here resets them,
    /// so each fires at most once per component lifetime.
    /// </summary>
    bool isPickOnce;
    bool isdropOnce;
    public GameObject coinAnim;
    /// <summary>
    /// Holds the coin total last written by coins().
    /// </summary>
    public int incCoin;
    public Text coinshow;

 

    void Start()
    {
        once = true;
    }


    /// <summary>
    /// Polls once each frame instead of starting power directly from the trigger, so the loop
    /// begins on the frame after the stop is accepted.
    /// </summary>
    void Update()
    {
        if (!once)
        {
            once = true;
            StartCoroutine(power());
        }
    }

    /// <summary>
    /// Releases the car after a cutscene: the Finish trigger object is destroyed so it fires once,
    /// physics and the RCC controller are re-enabled, and the camera swap done by DoorOpen or
    /// DropPersons is reversed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Finish"))
        {
            Debug.Log("okyis");
            Destroy(other.gameObject);
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<RCC_CarControllerV3>().enabled = true;
            DoorA.SetActive(true); DoorB.SetActive(false);
            // The car camera is found by scene name and reached through child 0 of child 0;
            // renaming or reordering that hierarchy breaks this lookup.
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = true;
            CamAnim.SetActive(false);

           
        }


    }


    /// <summary>
    /// Uses OnTriggerStay rather than Enter so a car that enters a zone too fast can still qualify
    /// once it slows below 1.7 units per second while inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Pick"))
        {
            if (GetComponent<Rigidbody>().velocity.magnitude < 1.7f)
            {
                if (!isPickOnce)
                {
                    coins();                   
                    // Clearing once makes the next Update start the power loop alongside the
                    // DoorOpen cutscene.
                    once = false;
                    isPickOnce = true;
                    parkingImg.SetActive(true);
                    // Making the body kinematic and disabling the controller holds the car still
                    // while the cutscene teleports it.
                    GetComponent<Rigidbody>().isKinematic = true;
                    GetComponent<RCC_CarControllerV3>().enabled = false;
                    GameObject.Find("sparkles").transform.localPosition = gameObject.transform.position;
                    GameObject.Find("sparkles").GetComponent<ParticleSystem>().Play();
                    // The zone's first child is expected to hold a bl_MiniMapItem, which is hidden
                    // so the finished stop leaves the minimap.
                    other.transform.gameObject.transform.GetChild(0).GetComponent<bl_MiniMapItem>().HideItem();

                    StartCoroutine(DoorOpen());
                    
                }

            }

        }
        // Same sequence as the Pick branch, but with its own latch and the DropPersons cutscene;
        // both branches award coins() once each.
        if (other.gameObject.CompareTag("Drop"))
        {
            if (GetComponent<Rigidbody>().velocity.magnitude < 1.7f)
            {
                if (!isdropOnce)
                {
                    coins();
                    once = false;
                    isdropOnce = true;
                    parkingImg.SetActive(true);
                    GetComponent<Rigidbody>().isKinematic = true;
                    GetComponent<RCC_CarControllerV3>().enabled = false;
                    GameObject.Find("sparkles").transform.localPosition = gameObject.transform.position;
                    GameObject.Find("sparkles").GetComponent<ParticleSystem>().Play();
                    other.transform.gameObject.transform.GetChild(0).GetComponent<bl_MiniMapItem>().HideItem();

                    StartCoroutine(DropPersons());

                }
            }
          

        }
    }


    /// <summary>
    /// Each call waits 0.5 s, adds 0.2 to the slider, then starts a fresh copy of itself, so the
    /// loop never ends on its own. It keeps going until a cutscene calls StopAllCoroutines. Across
    /// the 6.5 s of cutscene waits about 13 ticks run, adding roughly 2.6 before the Slider clamps
    /// the value to its range.
    /// </summary>
    IEnumerator power()
    {
        yield return new WaitForSeconds(0.5f);
        parkingImg.GetComponent<Slider>().value += 0.2f;
        StartCoroutine(power());
    }

    /// <summary>
    /// Runs the pick-up cutscene for the current level. The steps are a 3 s coin animation, a
    /// camera swap, a fixed teleport, then 3.5 s more. It ends with the door swap, soldier LookAt,
    /// StopAllCoroutines and TaskComplete. For a CurrentLevel outside 1 to 6 no block runs.
    /// </summary>
    IEnumerator DoorOpen()
    {
            //Level 1

            if (GameManager.Instance.CurrentLevel == 1)
            {


            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);


            // Setting once to true here keeps Update from starting a second power loop during the
            // cutscene.
            once = true;
            parkingImg.SetActive(false);
             GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            // The car is placed at a fixed per-level spot, which is why the body was made
            // kinematic before this coroutine started.
            transform.position = new Vector3(59.81f, 1.08f, -70.33f);
            transform.rotation= Quaternion.Euler(new Vector3(0, 133.302f, 0));
            yield return new WaitForSeconds(3.5f);
            dooropenSound.GetComponent<AudioSource>().Play();

            // Only pick-ups set ishitstarted and wake soldiers; DropPersons sets neither.
            GameManager.Instance.ishitstarted = true;
            soldiers[0].GetComponent<LookAt>().enabled = true;
            soldiers[1].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);



            // StopAllCoroutines halts the power loop started by Update; the slider is then lowered
            // by 1 and the level reports completion.
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
            }

        //level 2
        if (GameManager.Instance.CurrentLevel == 2)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            transform.position = new Vector3(-509.12f, -24.571f, 343.46f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 133.302f, 0));
            yield return new WaitForSeconds(3.5f);
            dooropenSound.GetComponent<AudioSource>().Play();
            GameManager.Instance.ishitstarted = true;
            soldiers[2].GetComponent<LookAt>().enabled = true;
            soldiers[3].GetComponent<LookAt>().enabled = true;
            soldiers[4].GetComponent<LookAt>().enabled = true;
            soldiers[5].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }

        //level 3
        if (GameManager.Instance.CurrentLevel == 3)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            transform.position = new Vector3(-351.12f, -31.11f, 172.42f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 56.02f, 0));
            yield return new WaitForSeconds(3.5f);
            dooropenSound.GetComponent<AudioSource>().Play();
            GameManager.Instance.ishitstarted = true;
            soldiers[6].GetComponent<LookAt>().enabled = true;
            soldiers[7].GetComponent<LookAt>().enabled = true;
            soldiers[8].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }

        //level 4
        if (GameManager.Instance.CurrentLevel == 4)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            // From level 4 on, the door sound plays before the teleport and 3.5 s wait instead of
            // after it as in levels 1 to 3.
            dooropenSound.GetComponent<AudioSource>().Play();
            transform.position = new Vector3(141.25f,1.39f, -58.99f);
            transform.rotation = Quaternion.Euler(new Vector3(0, -106.694f, 0));
            yield return new WaitForSeconds(3.5f);
            GameManager.Instance.ishitstarted = true;
            // Level 4 starts at soldier slot 10, not 9, so slot 9 is not touched by any level
            // here.
            soldiers[10].GetComponent<LookAt>().enabled = true;
            soldiers[11].GetComponent<LookAt>().enabled = true;
            soldiers[12].GetComponent<LookAt>().enabled = true;
            soldiers[13].GetComponent<LookAt>().enabled = true;
            soldiers[14].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }

        //level 5
        if (GameManager.Instance.CurrentLevel == 5)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            transform.position = new Vector3(146.45f, -24.02f, -50.83f);
            transform.rotation = Quaternion.Euler(new Vector3(0, -227.251f, 0));
            yield return new WaitForSeconds(3.5f);
            GameManager.Instance.ishitstarted = true;
            soldiers[15].GetComponent<LookAt>().enabled = true;
            soldiers[16].GetComponent<LookAt>().enabled = true;
            soldiers[17].GetComponent<LookAt>().enabled = true;
            soldiers[18].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }

        //level 6
        if (GameManager.Instance.CurrentLevel == 6)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            // Level 6 reuses the same position and rotation as level 2.
            transform.position = new Vector3(-509.12f, -24.571f, 343.46f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 133.302f, 0));
            yield return new WaitForSeconds(3.5f);
            GameManager.Instance.ishitstarted = true;
            soldiers[19].GetComponent<LookAt>().enabled = true;
            soldiers[20].GetComponent<LookAt>().enabled = true;
            soldiers[21].GetComponent<LookAt>().enabled = true;
            soldiers[22].GetComponent<LookAt>().enabled = true;
            DoorA.SetActive(false); DoorB.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }
    }

    /// <summary>
    /// Drop-off counterpart of DoorOpen: same coin animation, camera swap, teleport and timing, but
    /// it ends by activating one drop group instead of soldiers. Levels 2, 3 and 6 share one
    /// branch; any other level outside 1 to 6 runs nothing.
    /// </summary>
    IEnumerator DropPersons()
    {
        //Level 1




        if (GameManager.Instance.CurrentLevel == 1)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            transform.position = new Vector3(37.91f,-33.69f, 383.42f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 133.302f, 0));
            yield return new WaitForSeconds(3.5f);          
            DoorA.SetActive(false); DoorB.SetActive(true);
            // Level 1 activates dropPersons; the 2/3/6 branch uses dropPerons226, level 4 uses
            // dropPersons4 and level 5 uses dropPersons5.
            dropPersons.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();

        }

        //level 2,3 and 6
        if (GameManager.Instance.CurrentLevel == 2 || GameManager.Instance.CurrentLevel==3||GameManager.Instance.CurrentLevel==6)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            // Levels 2, 3 and 6 use a position slightly offset from the level 1 and 5 drop spot.
            transform.position = new Vector3(38.26f, -33.61f, 382.73f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 133.302f, 0));
            yield return new WaitForSeconds(3.5f);
            DoorA.SetActive(false); DoorB.SetActive(true);
            dropPerons226.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();
        }


        //Level 4
        if (GameManager.Instance.CurrentLevel == 4)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            transform.position = new Vector3(34.99f, -33.79f, 402.02f);
            transform.rotation = Quaternion.Euler(new Vector3(0, -50.383f, 0));
            yield return new WaitForSeconds(3.5f);
            DoorA.SetActive(false); DoorB.SetActive(true);
            dropPersons4.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();

        }
        //Level 5
        if (GameManager.Instance.CurrentLevel == 5)
        {
            coinAnim.SetActive(true);
            yield return new WaitForSeconds(3f);
            coinAnim.SetActive(false);
            once = true;
            parkingImg.SetActive(false);
            GameObject.Find("RCC_Car Camera").gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>().enabled = false;
            CamAnim.SetActive(true);
            dooropenSound.GetComponent<AudioSource>().Play();
            transform.position = new Vector3(37.91f, -33.69f, 383.42f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 127.145f, 0));
            yield return new WaitForSeconds(3.5f);
            DoorA.SetActive(false); DoorB.SetActive(true);
            dropPersons5.SetActive(true);
            StopAllCoroutines();
            parkingImg.GetComponent<Slider>().value -= 1;
            GameManager.Instance.TaskComplete();

        }


    }
    /// <summary>
    /// Adds 100 to the "coins" PlayerPrefs value and saves it back; GetInt returns 0 for a missing
    /// key, so a first award stores 100, and a stored 250 becomes 350. Each pick-up and drop calls
    /// this before its cutscene.
    /// </summary>
    public void coins()
    {
        incCoin = PlayerPrefs.GetInt("coins");
        incCoin = incCoin + 100;
        PlayerPrefs.SetInt("coins",incCoin);
    }
}
