/*
 * Each frame, once the player is farther than Distance, moves the camera toward it in x and y,
 * keeping its own z.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    Vector3 CamPos, PlayerPos;
    GameObject Player;
    public float Distance;

    void Start()
    {
        Player = GameObject.Find("Player");
    }

    void Update()
    {
        CamPos = transform.position;
        PlayerPos = new Vector3(Player.transform.position.x, Player.transform.position.y, CamPos.z);

        if(Vector3.Distance(CamPos, PlayerPos) > Distance)
        {
            // MoveTowards moves at most 10 units per frame, so any gap up to 10 closes in one
            // step.
            transform.position = Vector3.MoveTowards(CamPos, PlayerPos, 10);
        }
    }
}
