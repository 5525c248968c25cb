/*
 * On Awake, enables the assigned audio source only when the saved SoundOn value is 0, a missing
 * key included; Horn plays the AudioSource on the horn object.
 */
using UnityEngine;

public class SoundControllerInWholeGame : MonoBehaviour
{
   public AudioSource AudioLisner;
   public GameObject hornSound;
    void Awake()
    {   
       if(PlayerPrefs.GetInt("SoundOn")==0){
            AudioLisner.enabled = true;
       }else{
        AudioLisner.enabled = false;
       }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Horn(){
        hornSound.GetComponent<AudioSource>().Play();
    }
}
