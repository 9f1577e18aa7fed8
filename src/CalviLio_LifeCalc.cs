using System;

/* Lives: one refills every CALVILIO_Constants.LIFE_REFILL_TIME seconds of wall-clock time up to the free maximum.
   The count and the time of the last refill are saved through CALVILIO_Preference. */
public class CalviLio_LifeCalc
{
    int nMaxLives;
    int nLifeCount;
    int nLastLifeAddedTime;     // CALVILIO_GameView.currentTimeSecs() of the last refill.

    public CalviLio_LifeCalc(int nMaxLives)
    {
        this.nMaxLives = nMaxLives;
        nLifeCount = CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_LifeCount, nMaxLives);
        nLastLifeAddedTime = CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_LastLifeAddedTime, nowSecs());
    }

    static int nowSecs()
    {
        return (int)CALVILIO_GameView.currentTimeSecs();
    }

    /* Adds the lives that refilled since the last one, keeping the remainder of the running interval */
    void refill()
    {
        if (nLifeCount >= nMaxLives)
            return;
        int nRefilled = (int)((nowSecs() - nLastLifeAddedTime) / CALVILIO_Constants.LIFE_REFILL_TIME);
        if (nRefilled <= 0)
            return;
        nLifeCount = Math.Min(nMaxLives, nLifeCount + nRefilled);
        nLastLifeAddedTime += (int)(nRefilled * CALVILIO_Constants.LIFE_REFILL_TIME);
        save();
    }

    void save()
    {
        CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_LifeCount, nLifeCount);
        CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_LastLifeAddedTime, nLastLifeAddedTime);
    }

    public int getCurrentLifeCount()
    {
        refill();
        return nLifeCount;
    }

    public int getTotalGivenLifeCount()
    {
        return nMaxLives;
    }

    /* Seconds until the next life refills; 0 at or above the maximum */
    public float getRemainingTimeFrLifeAdding()
    {
        refill();
        if (nLifeCount >= nMaxLives)
            return 0f;
        return Math.Max(0f, CALVILIO_Constants.LIFE_REFILL_TIME - (nowSecs() - nLastLifeAddedTime));
    }

    /* Adds lives even above the maximum */
    public void forceAddLifeCount(int nCount)
    {
        refill();
        nLifeCount += nCount;
        save();
    }

    /* Takes lives; the refill timer starts when the count drops below the maximum */
    public void decreaseLifeCount(int nCount)
    {
        refill();
        if (nLifeCount >= nMaxLives)
            nLastLifeAddedTime = nowSecs();
        nLifeCount = Math.Max(0, nLifeCount - nCount);
        save();
    }

    public void setLastLifeAddedTime()
    {
        nLastLifeAddedTime = nowSecs();
        save();
    }
}
