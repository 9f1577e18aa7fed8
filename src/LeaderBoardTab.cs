/*
 * Lists the leaderboard tabs, pairing chase and mission boards with friends and world scopes.
 */
using UnityEngine;
using UnityEngine.UI;

public enum LeaderBoardTab
{
    CHASE_FRIENDS,
    CHASE_WORLD,
    MISSION_FRIENDS,
    MISSION_WORLD
}
