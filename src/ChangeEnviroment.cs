/*
 * Reveals the sprites of objects tagged Enviroment or Door, or named End or Key, while their
 * colliders overlap this object's trigger, and hides them again on exit, so only nearby scenery is
 * drawn.
 */
using UnityEngine;

public class ChangeEnviroment : MonoBehaviour
{
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enviroment" || col.gameObject.tag == "Door"
            || col.gameObject.name == "End" || col.gameObject.name == "Key")
        {
            col.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enviroment" || col.gameObject.tag == "Door"
            || col.gameObject.name == "End" || col.gameObject.name == "Key")
        {
            col.gameObject.GetComponent<SpriteRenderer>().enabled = false;

        }
    }
}
