/*
 * A key parented to a door: when the player comes within 0.5, it deactivates the door and itself,
 * and otherwise it spins 5 degrees about y each frame.
 */
using UnityEngine;

public class KeyForDoor : MonoBehaviour
{
    Transform Door;
    GameObject Player;
    GameObject End;

    void Start()
    {
        Door = transform.parent; // Поиск родителя Обьекта Door
        Player = GameObject.Find("Player"); // Поиск Игрока
    }

    void Update()
    {
        if(Vector2.Distance(transform.position, Player.transform.position) < 0.5f)
        {
            Door.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        transform.Rotate(Vector3.up, 5f);
    }
}
