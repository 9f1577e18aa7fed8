using UnityEngine;

/* A value eased over time from the last resetAllValues(): the coin count-up on the result screens */
public class Anim_NoSpin
{
    public enum Ease_Types
    {
        linear = 0
    }

    float fStartTime;
    float fDuration;

    public Anim_NoSpin()
    {
        resetAllValues();
    }

    public void resetAllValues()
    {
        fStartTime = Time.time;
    }

    public float easeFunctions(float fFrom, float fTo, float fDuration, int nEaseType)
    {
        this.fDuration = fDuration;
        float t = fDuration > 0f ? Mathf.Clamp01((Time.time - fStartTime) / fDuration) : 1f;
        return fFrom + (fTo - fFrom) * t;
    }

    public bool isAnimFinished()
    {
        return Time.time - fStartTime >= fDuration;
    }
}
