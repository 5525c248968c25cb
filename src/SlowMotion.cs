/*
 * Slows game time to 0.3 while a Player-tagged collider is inside this trigger and restores it on
 * exit, while Update shows the saved coin total each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlowMotion : MonoBehaviour
{
    public int incCoin;
    public Text coinshow;

    // Start is called before the first frame update
    void Start()
    {
        
       
    }

    // Update is called once per frame
    void Update()
    {
        coinshow.text=PlayerPrefs.GetInt("coins").ToString();

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player")){
            
           Time.timeScale = 0.3f;
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player")){
            coins();
            Time.timeScale = 1f;  
        }

    }
    public void coins(){
    // Reads the stored total, which is 0 when the key is missing, so the first exit saves 500.
    incCoin = PlayerPrefs.GetInt("coins") + 500;
			PlayerPrefs.SetInt("coins", incCoin);
    }
}
