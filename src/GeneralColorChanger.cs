/*
 * Fades a SpriteRenderer's alpha with a LeanTween value from 0 to 1 over timeLimit, shaped by the
 * curve and scaled by alphaLimits.y, and can restart each time a pass completes.
 */
using UnityEngine;
using UnityEngine.Events;

public class GeneralColorChanger : MonoBehaviour
{
    [SerializeField] private bool startOnAwake;
    [SerializeField] private bool animateForever;
    [SerializeField] private Vector2 alphaLimits;
    [SerializeField] private float timeLimit = 1;
    [SerializeField] private AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
    private Color defaultColor;
    private SpriteRenderer rend;

    private void Awake()
    {
        rend = GetComponent<SpriteRenderer>();
        // Captured once, so the RGB stay fixed and only alpha is rewritten on updates.
        defaultColor = rend.color;
        if (startOnAwake)
        {
            ChangeColor();
        }
    }
    public void ChangeColor()
    {
        LeanTween.value(0, 1, timeLimit).setOnUpdate(UpdateValue).setOnComplete(()=>
        {
            // The loop ends once the object is inactive when a pass completes.
            if(animateForever && gameObject.activeSelf)
            {
                ChangeColor();
            }
        });
    }    
    private void UpdateValue(float result)
    {
        float ratio = curve.Evaluate(result);
        // E.g. alphaLimits.y = 0.8 and a curve value of 0.5 give alpha 0.4.
        float actualRatio = alphaLimits.y * ratio;
        defaultColor.a = actualRatio;
        rend.color = defaultColor;
    }
}
