/*
 * Runs an action after a delay in seconds on one shared, lazily created component, so any script
 * can schedule work through Instance; a null action is skipped.
 */
using System;
using System.Collections;
using UnityEngine;

public class CallbackDelay : MonoBehaviour
{
    private static CallbackDelay instance;
    public static CallbackDelay Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("CB_Delay");
                instance = go.AddComponent<CallbackDelay>();
            }
            return instance;
        }
    }

    public void CallAndDelay(float delay, Action action)
    {
        StartCoroutine(CallAndDelayCoroutine(delay, action));
    }

    IEnumerator CallAndDelayCoroutine(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }
}
