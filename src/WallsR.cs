using UnityEngine;

/// <summary>
/// Shows this wall sprite only while the player is within 2 units.
/// </summary>
public class WallsR : MonoBehaviour
{
    GameObject Player; // Обеькт Игрока

    void Start()
    {
        Player = GameObject.Find("Player"); // Поиск Игрока
    }

    void Update()
    {
        if(Vector2.Distance(Player.transform.position, transform.position) <2)
        {
            GetComponent<SpriteRenderer>().enabled = true; // Включать видимость стены, если Игрок ближе чем 2
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false; // Отключать видимость стены, если Игрок дальше чем 2
        }
    }
}
