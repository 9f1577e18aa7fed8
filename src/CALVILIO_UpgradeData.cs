/* One upgrade step of a boost item: the price of the next level (an integer, commas allowed) and what it gives */
public class CALVILIO_UpgradeData
{
    public string Amount;
    public string Description;
}
