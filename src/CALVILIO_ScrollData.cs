using UnityEngine;

/// <summary>
/// One leaderboard row. Rank is a plain integer; the player's own row is named CALVILIO_Constants.Me.
/// </summary>
public class CALVILIO_ScrollData
{
    public string Id;
    public string Rank;
    public string Name;
    public string Score;
    public Texture2D pTexture;
}
