/* Chase tally for one robber: runs against him and times he was caught */
public class CALVILIO_CaughtDet
{
    public int nAttempts;
    public int nCaughtCount;
}
