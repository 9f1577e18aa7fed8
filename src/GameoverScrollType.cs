/* Tab of the chase result board: exactly these three (ChaseEndManager draws one at random) */
public enum GameoverScrollType
{
    FRIENDS_List = 0,
    TOPCASE_List = 1,
    CATCH_List = 2
}
