/*
 * Keeps Controller.Levels in PlayerPrefs under "Levels", and Load yields 0 when nothing was saved.
 * Pressing R erases all prefs, and pressing T advances progress and saves it.
 */
using UnityEngine;

public class SaveLoad : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        // Сброс прогресса
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {

            Controller.Levels++;

            Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("Levels", Controller.Levels);
    }

    public void Load()
    {
        Controller.Levels = PlayerPrefs.GetInt("Levels");
    }
}
