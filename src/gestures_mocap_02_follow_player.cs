/*
 * Each frame, moves this object to Player's position, with y replaced by cameraHeight and x offset
 * by cameraDistance; z follows the Player.
 */
using UnityEngine;

public class gestures_mocap_02_follow_player : MonoBehaviour
{
    public GameObject Player;
    public float cameraHeight = 10f, cameraDistance = 5f;

    private void Update()
    {
        Vector3 newPos = Player.transform.position;
        Debug.Log(newPos.x);
        newPos.y = cameraHeight;
        newPos.x = cameraDistance + newPos.x;

        transform.position = newPos;
    }
}
