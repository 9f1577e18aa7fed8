/// <summary>
/// A Facebook friend (GV.fbList, pFacebook.UserFrndsInfo) and a score entry of the
/// pFacebook.Chase_/Mission_ Friends/Global dictionaries.
/// </summary>
public class FBFriendInfoList
{
    public string userID;
    public string userName;
    public int userScore;
}
