/*
 * Starts every slot rotator at once, then raises OnSlotAnimComplete after a fixed 3.25 s. That
 * delay does not depend on the slots' own timing fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RotatorMachineManager : MonoBehaviour
{
    public List<SlotRotator> allSlotsOfMachines = new List<SlotRotator>();

    public UnityEvent OnSlotAnimComplete;

    public void StartToRotateMachine()
    {
        for (int i = 0; i < allSlotsOfMachines.Count; i++)
        {
            allSlotsOfMachines[i].StartRotating();
        }

        Invoke("SlotAnimationCompleted", 3.25f);
    }

    public void SlotAnimationCompleted()
    {
        if(OnSlotAnimComplete != null)
        {
            OnSlotAnimComplete.Invoke();
        }
    }
}
