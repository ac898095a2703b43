/*
 * Simulates a falling leaf rigidbody. While animate is set, each frame adds a sine sideways force,
 * an upward resistance force and a random torque. Player contact shakes the camera, doubles the
 * mass and plays sounds, but only while the fly has not lost control. The leaf's parent is
 * deactivated once the leaf falls 20 units below the player.
 */
using UnityEngine;

public class LeafScript : MonoBehaviour {

    // Audio
    public PlayerAudioSource audioHit;
    public PlayerAudioSource audioFly;
    private bool audioHasPlayed = false;
    
    // Designer variables
    [SerializeField] private float fallingResistance = 3.0f;
    [SerializeField] private Vector3 forceMultiplier = new Vector3(1, 1, 1);
    [SerializeField] private Vector3 torqueMultiplier = new Vector3(50, 3, 50);
    public bool animate = true;
    
    void Update () {
        
        // Animate
        if (animate) {
            AnimateLeaf ();
        }
	}
    
    void OnDrawGizmos () {
        if (collider != null) {
            Gizmos.color = new Color (0.5f, 0.2f, 0.1f, 0.5f);
            Gizmos.DrawCube (collider.bounds.center, collider.bounds.size);
        }
    }
    
    void AnimateLeaf () {
        // The x force swings with sin(time). The y force is fallingResistance times a random
        // factor from 1 to 2, which is 3 to 6 with the defaults. The z force is constant.
        rigidbody.AddForce (new Vector3 (Mathf.Sin (Time.time) * forceMultiplier.x, fallingResistance * Random.Range (1f, 2f) * forceMultiplier.y, forceMultiplier.z));
        rigidbody.AddTorque (new Vector3 (Random.Range (-torqueMultiplier.x, torqueMultiplier.x), Random.Range (-torqueMultiplier.y, torqueMultiplier.y), Random.Range (-torqueMultiplier.z, torqueMultiplier.z)));
    }
    
    void OnCollisionEnter (Collision col) {
        if(col.gameObject.CompareTag("Player") && !col.transform.GetComponent<FlyController>().lostControl)
        {   
            Camera.mainCamera.GetComponent<CameraController>().CameraShake (new Vector3 (0.2f, 0.2f, 0.0f), 0.2f, 0.0f);
            // Mass is 2 during player contact and 1 after exit, so the leaf's own animation forces
            // accelerate it half as much while touching.
            rigidbody.mass = 2.0f;
            
            // The hit and fly sounds play only on the first contact; exit plays the fly sound
            // every time.
            if (!audioHasPlayed) {
                audioHit.PlayAll ();
                audioFly.PlayAll ();
                
                audioHasPlayed = true;
            }
            
        }
    }
    
    void FixedUpdate () {
        /* leaf is lagging behind too much, deactivate */
        if (transform.position.y < AssetManager.Player.transform.position.y - 20) {
            // Deactivates the parent rather than the leaf itself, so the leaf must have a parent.
            transform.parent.gameObject.SetActive (false);
            
        }
    }
    
    void OnCollisionExit (Collision col) {
        if(col.gameObject.CompareTag("Player") && !col.transform.GetComponent<FlyController>().lostControl)
        {
            
            rigidbody.mass = 1.0f;
            audioFly.PlayAll ();
        }
    }
    
    /// <summary>
    /// Reached through Wind's SendMessage("Wind") each physics step the leaf stays inside a wind
    /// trigger.
    /// </summary>
    public void Wind (Wind windObject) {
        rigidbody.AddForce (windObject.transform.forward * windObject.windForce);
    }
    
}
