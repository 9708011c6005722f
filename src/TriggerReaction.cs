/*
 * Raises OnTriggered when another component or event calls SuccessfullyTriggered.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerReaction : MonoBehaviour
{
    public UnityEvent OnTriggered;

    public void SuccessfullyTriggered()
    {
        if(OnTriggered != null)
        {
            OnTriggered.Invoke();
        }
    }
}
