/*
 * Runs the in-level interface: Start finds the Reset, Quit, Attempt and Start objects by name,
 * wires the two buttons, reads the attempt count from PlayerPrefs and appends the scene name to
 * the Start banner. Reset raises and saves the count before reloading the scene, which reads it
 * back. Quit returns to the menu with the count cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserInterface : MonoBehaviour
{
    #region Обьекты Кнопок
    #region Изначальное присвоение кнопок
    GameObject Reset, StartLevel, Quit, AttemptT;
    #endregion

    #region Переменые используемые еще в 1 скрипте
    public static int Attempts; // Количество попыток
    #endregion
    #endregion

    void Start()
    {
        #region Присвоение Обьектам
        FindButtons();
        #endregion

        #region Установлениее переменных
        Attempts = PlayerPrefs.GetInt("Attempt");

        StartLevel.transform.Find("Text").GetComponent<Text>().text += SceneManager.GetActiveScene().name; // Название текста начала уровня UILevel
        #endregion

        #region Запуск Таймеров
        StartCoroutine("Timer");
        #endregion
    }

    void Update()
    {
        #region Если количество попыток 0, увеличить на 1
        // A stored 0 shows as attempt 1: first play shows 1, a reset saves 2, and the reloaded
        // scene shows 2.
        if (Attempts == 0)
        {
            Attempts += 1;
        }
        #endregion

        AttemptT.GetComponent<Text>().text = " Attempt: " + Attempts; // Обьект Текста для обьявления попытки
    }

    #region Кнопки
    public void ResetLevel()
    {
        #region Установление количества попыток
        Attempts += 1; // Попытки + 1
        PlayerPrefs.SetInt("Attempt", Attempts); // Сохранить попытки в ПК
        #endregion

        #region Загрузка уровня при нажатии на Обьект
        // Reloading reruns Start, which reads back the count saved just above.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name); // Загрузить уровень
        #endregion
    }
    public void QuitLevel()
    {
        SceneManager.LoadScene("Menu");// Загрузить меню
        PlayerPrefs.SetInt("Attempt", 0); // Сбросить количество попыток 
    }
    #endregion

    #region Коррутины
    IEnumerator Timer()
    {
        int i = 0;
        while (i < 2)
        {
            // The banner hides after the first 1.5-second wait; the loop then waits once more and
            // ends.
            if (i == 1)
            {
                StartLevel.SetActive(false);
            }
            yield return new WaitForSeconds(1.5f);
            i++;
        }
    }
    #endregion

    #region Методы
    void FindButtons()
    {
        #region Обьекты по Которым нужно присвоить действия
        Reset = GameObject.Find("Reset");
        Reset.GetComponent<Button>().onClick.AddListener(() => ResetLevel());

        AttemptT = GameObject.Find("Attempt");

        StartLevel = GameObject.Find("Start");

        Quit = GameObject.Find("Quit");
        Quit.GetComponent<Button>().onClick.AddListener(() => QuitLevel());
        #endregion
    }
    #endregion
}
