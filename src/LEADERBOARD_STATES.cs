/* Display state of a leaderboard */
public enum LEADERBOARD_STATES
{
    LB_NOT_DISPLAYED = 0,       // Loading.
    LB_NO_INTERNET = 1,
    LB_DATA_READY = 2,
    LB_CONNECTION_FAILED = 3
}
