/*
 * When an object tagged tagAbleToTrigger enters, waits delay seconds and then switches every
 * listed object on or off according to action. With toggleChildren set, the change applies through
 * all children; otherwise only to the object itself.
 */
using UnityEngine;
using System.Collections;

public class ToggleGameObjects : MonoBehaviour {
	
    [SerializeField]
    private GameObject[] objects;
    [SerializeField]
    private float delay;
    [SerializeField]
    private Action action;
    [SerializeField]
    private string tagAbleToTrigger = "Player";
    [SerializeField]
    private bool toggleChildren = true;
    
    
    enum Action
    {
        On,
        Off
    }
    
    IEnumerator OnTriggerEnter (Collider coll)
    {
        // There is no triggered flag, so every matching entry starts another delayed toggle.
        if (coll.gameObject.CompareTag (tagAbleToTrigger))
        {
            yield return new WaitForSeconds (delay);
            
            foreach (GameObject go in objects)
            {
                if (action == Action.On)
                {
                    if (toggleChildren) go.SetActiveRecursively (true);
                    else go.active = true;
                }
                else
                {
                    if (toggleChildren) go.SetActiveRecursively (false);
                    else go.active = false;
                }
            }
        }
    }
}
