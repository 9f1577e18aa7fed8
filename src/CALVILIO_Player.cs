/* The running player of a run: distance, energy and the streets laid out ahead of him */
public class CALVILIO_Player
{
    public float fTotDistTraveled;
    public float nEnergyMeter = 1f;         // 1 = full, <= 0 = exhausted.
    public int nShownStreets;

    /* Lays out the given number of streets ahead (25 for the role-playing scene behind the menus) */
    public void ShowGiven_Streets(int nStreets, bool bWithRobbery, bool bWithAI)
    {
        nShownStreets = nStreets;
    }
}
