using UnityEngine;

/// <summary>
/// <c>NegativeForce</c> script is attached to a trigger volume, and is designed 
/// to essentially negate the Player's velocity the longer the Player stays inside.
/// This means, if the Player keeps gaining speed, and the longer the 
/// Player stays inside the trigger volume, will cause the player's forward velocity to drop
/// to zero, and bounce the Player backwards along the direction the trigger volume is facing.
/// Feel free to reference this script to apply <c>NegativeForces</c> to any game object rigidbodies.
/// </summary>
public class NegativeForce : MonoBehaviour
{
    public PlayerAudioSource audio;

    private FlyController fly;
    public Vector3 forceDirection;

    #region Monobehaviour Methods

    /// <summary>
    /// Unity message <c>Start</c>. Assigns a reference to the <c>FlyController</c>.
    /// As of version 6.2 of the Humble Rilla, this will run into problems if there 
    /// are more than one <c>FlyController</c>s outstanding. In case of multiplayer,
    /// please ensure that the reference is changed appropriately.
    /// </summary>
    private void Start()
    {
        // sqrMagnitude below 0.1 means a length under about 0.32.
        if (forceDirection.sqrMagnitude < 0.1f)
        {
            Debug.LogError(string.Format("NegativeForce '{0}' has no defined direction!", this.name), this.gameObject);
        }

        // The first FlyController found is used for every Player-tagged collider that enters.
        fly = (FlyController)FindObjectOfType(typeof(FlyController));
    }


    /// <summary>
    /// Unity message <c>OnTriggerStay</c>. Calculates a pseudo-bouncing effect by applying a force
    /// along the force direction, scaled by the player's move speed.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // Applied every physics step while inside, so the push builds up with time spent. For
            // example, direction (0,0,-1) and moveSpeed 10 give a force of 25 along -z each step.
            Vector3 force = forceDirection * fly.moveSpeed * 2.5f;
            fly.rigidbody.AddForce(force);
        }
    }

    #endregion Monobehaviour Methods


    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
        }
    }

}
