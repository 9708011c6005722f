/*
 * Animates a reel of three slot transforms. After startingTime, each slot tweens its local Y
 * toward the totalPos entries in turn, taking speed seconds per step. After another stopingTime
 * the stop flag is raised, and each slot ends its chain after its next arrival at totalPos[1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotRotator : MonoBehaviour
{
    private bool shouldStop;
    public Transform[] totalPos = new Transform[3];
    public Transform[] allSlots = new Transform[3];
    public float speed = .1f;
    public float startingTime = 2f;
    public float stopingTime = 2f;

    public void StartRotating()
    {
        StartCoroutine(RotationBegin());
    }

    IEnumerator RotationBegin()
    {
        yield return new WaitForSeconds(startingTime);

        shouldStop = false;
        StartRotating(allSlots[0], 0);
        StartRotating(allSlots[1], 1);
        StartRotating(allSlots[2], 2);

        StartCoroutine(SlowDownMachineCoroutine());
    }

    IEnumerator SlowDownMachineCoroutine()
    {
        yield return new WaitForSeconds(stopingTime);

        shouldStop = true;
    }

    public void StartRotating(Transform slot, int index)
    {
        if(index == 0)
        {
            // Each new cycle snaps the slot back to the first position before it tweens.
            slot.localPosition = totalPos[index].localPosition;
        }
        LeanTween.moveLocalY(slot.gameObject, totalPos[index].localPosition.y, speed).setOnComplete(()=> {
            index++;
            index %= totalPos.Length;
            if (!shouldStop)
            {
                StartRotating(slot, index);
            }
            else
            {
                // Trace: the move to totalPos[1] finishes and index becomes 2, so a stopping slot
                // stops there. After the move to totalPos[0], index is 1 and the slot keeps going.
                if(index != 2)
                {
                    StartRotating(slot, index);
                }
            }
        });
    }
}
