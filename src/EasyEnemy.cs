/*
 * Moves an enemy one unit per step along x or y, with k giving the sign of the direction, and
 * resets the level when the player comes within 0.5. Move steps every 1 / Speed seconds, so with
 * Speed 2 it steps every half second. Update picks the axis and direction that the next step uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EasyEnemy : MonoBehaviour
{
    public float Speed = 1;
    public float Distance = 5;

    public bool UpAndDown;
    public float k = 1;

    GameObject Player;
    Color Wall; // Цвет стены

    void Start()
    {
        Player = GameObject.Find("Player");

        StartCoroutine("Move");
    }

    void Update()
    {

        // Столкновение с Игроком - Проиграть и восстановить уровень
        if (Vector2.Distance(transform.position, Player.transform.position) < 0.5f)
        {
            Player.GetComponent<UserInterface>().ResetLevel();
        }

        #region Появление и исчезновение врага
        // The sprite is drawn only while the player is closer than Distance.
        if (Vector2.Distance(transform.position, Player.transform.position) < Distance)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        #endregion

        #region Движение от одной стены до другой и вверх и вниз
        if (UpAndDown == true)      //Двихение : true - по  оси У ; false - по оси Х
        {
            // A collider one unit ahead switches the axis, and if the other axis in direction k is
            // also blocked, k flips first. Example: moving up with k = 1 and walls above and to
            // the right, k becomes -1 and the enemy then heads left.
            if (Physics2D.Raycast(transform.position, Vector2.up * k, 1) == true)
            {
                if (Physics2D.Raycast(transform.position, Vector2.right* k, 1) == true)
                {
                    k *= -1;
                }

                UpAndDown = !UpAndDown;
            }
        }
        else
        {
            if (Physics2D.Raycast(transform.position, Vector2.right * k, 1) == true)
            {
                if (Physics2D.Raycast(transform.position, Vector2.up * k, 1) == true)
                {
                    k *= -1;
                }

                UpAndDown = !UpAndDown;
            }
        }
        #endregion
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enviroment")
        {
            // Environment tiles under the enemy are tinted dark red, and on exit they are set to a
            // fixed colour.
            col.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(0.5f, 0, 0, 1);
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enviroment")
        {
            col.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(88f / 255, 88f / 255, 0.352f, 1);
        }
    }

    IEnumerator Move()
    {
        int i = 1;
        while(i > 0)
        {
            if(UpAndDown == true)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + (1 * k));
            }
            if(UpAndDown == false)
            {
                transform.position = new Vector2(transform.position.x + (1 * k), transform.position.y);
            }
            yield return new WaitForSeconds(1 / Speed);
            i++;
        }
    }
}
