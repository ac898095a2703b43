/*
 * When the player collides with this object and the fly has not lost control, stops every particle
 * system in particlesToStop. The editor gizmo shows the collider bounds in translucent blue.
 */
using UnityEngine;

public class LeavingForest : MonoBehaviour {

    public ParticleSystem[] particlesToStop;
	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter (Collision col)
    {
        if (col.gameObject.CompareTag("Player") && !col.transform.GetComponent<FlyController>().lostControl)
        {
            foreach (ParticleSystem ps in particlesToStop) ps.Stop ();
        }
    }

    void OnDrawGizmos () {
        if (collider != null) {
            Gizmos.color = new Color (0.5f, 0.5f, 1f, 0.5f);
            Gizmos.DrawCube (collider.bounds.center, collider.bounds.size);
        }
    }
}
