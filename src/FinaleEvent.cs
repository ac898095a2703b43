/*
 * Runs the finale after the player enters the trigger. OnTriggerEnter sets triggered, disables the
 * in-game menu and activates the fly's light shaft. From then on, Update uses the final music's
 * playback time as progress. It moves the light bulb above the fly, fades in the shaft after 30
 * seconds, and sets the fly's constant force to push upward harder as the music goes on.
 */
using UnityEngine;
using System.Collections;

public class FinaleEvent : MonoBehaviour {

    public Transform lightBulb;
    public Transform fly;
    public Transform lightOrigin;
    public Transform lightShaft;
    public AudioSource finalMusic;
    public float duration;
    public Light2D light2D;
    public float distUp = 70;
    
    private bool triggered = false;
    
    private FlyController flyController;
    
	// Use this for initialization
	void Start () {
        flyController = fly.GetComponent<FlyController>();
	}

	IEnumerator OnTriggerEnter (Collider collider)
	{
	    if(!triggered && collider.gameObject.CompareTag("Player")) {
            
            Debug.Log("Start Finale Event");

            flyController.allowIngameMenu = false;

            flyController.lightShaft.gameObject.SetActive (true);
            
            triggered = true;
            yield return null;
		}
	}
    
    void LerpSweepStart (float val)
    {
        light2D.sweepStart = val;
    }
    
    void LerpSweepSize (float val)
    {
        light2D.sweepSize = (int)val;
    }
	
	// Update is called once per frame
	void Update () {

        
        
        if (triggered)
        {
            
            // Progress is measured over 78 seconds of music. For example, at 39 s percDoneMusic is
            // 0.5 and percToDo is 0.5, so the bulb's target is distUp + 100 above the fly.
            float percDoneMusic = finalMusic.time / 78;
            
            float percToDo = 1 - percDoneMusic;
            
            Vector3 lightTarget = fly.transform.position + Vector3.up * distUp + Vector3.up * 200f * percToDo;
            
            // The x position eases toward the fly each frame. The factor is clamped to at least
            // 0.1 times deltaTime, so the bulb keeps following late in the music.
            float xPos = Mathf.Lerp (lightBulb.position.x, fly.position.x, Time.deltaTime * Mathf.Clamp (percToDo, 0.1f, 1f));
            
            lightBulb.transform.position = new Vector3 (xPos, lightTarget.y, lightTarget.z);
            
            if (finalMusic.time > 30) {
                
                // Alpha starts at 0 at 30 s and reaches 0.5 at 70 s, since (70 - 30) / 80 = 0.5.
                float percToLerp = (finalMusic.time-30) / 80;
                
                flyController.lightShaft.transform.up = lightOrigin.position - flyController.transform.position;
                lightShaft.FindChild ("Gfx").renderer.material.SetFloat ("_Alpha", percToLerp);
            }

            
            /* When time is almost over, add force to make fly get high */
            fly.GetComponent<ConstantForce>().force = new Vector3 (0, 20 + 10 * percDoneMusic, 0);
            
        }
	}
}
