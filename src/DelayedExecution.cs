using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// <c>DelayedExecution</c> calls back once after a delay in game time. If no
/// <c>DelayedExecution</c> is found in the scene, it will create a new game
/// object and attach the <c>DelayedExecution</c> as a component instead.
/// </summary>
[AddComponentMenu("Obvaria/Managers/Delayed Execution")]
public class DelayedExecution : MonoBehaviour
{
    private static DelayedExecution instance = null;
    private static DelayedExecution GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = (DelayedExecution)FindObjectOfType(typeof(DelayedExecution));

                if (instance == null)
                {
                    GameObject stageObject = new GameObject();
                    instance = stageObject.AddComponent<DelayedExecution>();
                    stageObject.name = "DelayedExecutionSingleton";
                }
            }
            return instance;
        }
    }

    public static void AddDelayedCallback (float seconds, Action callback)
    {
        GetInstance.StartCoroutine(GetInstance.CallAfter(seconds, callback));
    }

    private IEnumerator CallAfter (float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }
}
