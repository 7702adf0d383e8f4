using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu: Window 0 is the main buttons, 1 level selection, 2 settings; Page is the shown page of
/// level buttons.
/// </summary>
public class Menu : MonoBehaviour
{
    // Кнопки
    public Button Select, Settings, Quit, Back, ChangeRight, ChangeLeft, Sound;
    public GameObject[] Levels;
    GameObject Player, LanguageS;
    // Значки для звука
    public Sprite SoundON, SoundOFF;
    public static bool SoundG = true;
    int Window;
    /// <summary>
    /// LevelN is reused as scratch for parsed level numbers; Page indexes Levels and must stay within
    /// 0..Levels.Length-1.
    /// </summary>
    int LevelN, Page;
    // Переменная языка
    string Language;

    void Start()
    {
        Player = GameObject.Find("Player");
        LanguageS = GameObject.Find("Language Settings");
        Language = PlayerPrefs.GetString("Language"); // Определение языка игры сохраненного в ПК игрока

        #region Присвоение Кнопкам 
        Select.onClick.AddListener(() => SelectLevel()); // Выборт Уровня
        Settings.onClick.AddListener(() => SettingsGame()); // Настройки Игры
        Quit.onClick.AddListener(() => QuitGame()); // Квит Игры

        Back.onClick.AddListener(() => BackMenu()); // Назад
        ChangeRight.onClick.AddListener(() => ChangeLevelsRight()); // Смена выбора картинки уровня Вправо
        ChangeLeft.onClick.AddListener(() => ChangeLevelsLeft()); // Смена выбора картинки уровня Влево
        #endregion
    }

    void Update()
    {
        // Язык
        if (Language == "Russian")
        {
            Select.transform.Find("Text").GetComponent<Text>().text = "Игра";
            Settings.transform.Find("Text").GetComponent<Text>().text = "Настройки";
            Settings.GetComponent<RectTransform>().sizeDelta = new Vector2(480, 100);
            Quit.transform.Find("Text").GetComponent<Text>().text = "Выход";
            Quit.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 100);
            Back.transform.Find("Text").GetComponent<Text>().text = "Назад";
            Back.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        }
        else
        {
            Select.transform.Find("Text").GetComponent<Text>().text = "Game";
            Settings.transform.Find("Text").GetComponent<Text>().text = "Settings";
            Settings.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 100);
            Quit.transform.Find("Text").GetComponent<Text>().text = "Quit";
            Quit.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
            Back.transform.Find("Text").GetComponent<Text>().text = "Back";
            Back.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 100);
        }

        if (Window != 0)
        {
            Select.gameObject.SetActive(false);
            Settings.gameObject.SetActive(false);
            Quit.gameObject.SetActive(false);

            Back.gameObject.SetActive(true);

        }
        else
        {
            Select.gameObject.SetActive(true);
            Settings.gameObject.SetActive(true);
            Quit.gameObject.SetActive(true);

            Back.gameObject.SetActive(false);

            LanguageS.SetActive(false);
            for (int x = 0; x < Levels.Length; x++)
            {
                Levels[x].SetActive(false);
            }
        }

        // On first run the system language picks Russian or English once; afterwards the saved
        // choice wins.
        if (!PlayerPrefs.HasKey("Language")) // Если не установлен язык, проверить язык Игрока
        {
            if (Application.systemLanguage.ToString() == "Russian")
            {
                Language = Application.systemLanguage.ToString(); // Если у Игрока Русская версия, присвоить Русский
            }
            else
            {
                Language = "English"; // Иначе Английский
            }
            PlayerPrefs.SetString("Language", Language); // Сохрание языка в ПК
        }

        #region Если в уровнях есть Картинки соответвующие Уровням
        // Each page holds buttons named by global level number, 5 per page: page 1 holds
        // "6".."10".
        for (int y = 1; y <= Levels[Page].transform.childCount; y++) // Проверка на существование уровней больше 5
        {
            if (Levels[Page].transform.Find((y + Page * 5).ToString()) != null) // Если есть Обьекты Управляемые Как Кнопки
            {
                Transform but = Levels[Page].transform.Find((y + Page * 5).ToString()); // Поиск по имени Обьекта
                // Progress is reloaded for each button so Controller.Levels reflects the saved
                // value before the lock check.
                Player.GetComponent<SaveLoad>().Load(); // Вызов Загрузки Файла
                int.TryParse(but.name, out LevelN); // Перевод строки в int
                // A level N is open when N <= Levels + 1: with Levels 3, levels up to 4 are
                // playable.
                if (Controller.Levels + 1 < LevelN) // Если уровень закрыт
                {
                    but.gameObject.GetComponent<Button>().interactable = false; // Отключение кнопки 
                }
                else
                {
                    but.gameObject.GetComponent<Button>().interactable = true; // Включение кнопки
                }

            }
        }
        #endregion

        #region Выключение или Включение стрелочек для смены Уровней
        // The right arrow shows only in level selection and when a further page exists; left only
        // past page 0.
        if (Levels.Length <= Page + 1 || Window != 1)
        {
            ChangeRight.gameObject.SetActive(false);
        }
        if (Levels.Length > Page + 1 && Window == 1)
        {
            ChangeRight.gameObject.SetActive(true);
        }
        if (Page > 0)
        {
            ChangeLeft.gameObject.SetActive(true);
        }
        if (Page <= 0 || Window != 1)
        {
            ChangeLeft.gameObject.SetActive(false);
        }
        #endregion

        #region Управления уровнями без повторений
        // A and D shift saved progress down or up by one level.
        if (Input.GetKeyDown(KeyCode.A)) // Управление откатом уровней
        {
            Controller.Levels--;
            Player.GetComponent<SaveLoad>().Save();
        }
        if (Input.GetKeyDown(KeyCode.D)) // Управление - Пропуск уровня
        {
            Controller.Levels++;
            Player.GetComponent<SaveLoad>().Save();
        }
        #endregion
    }

    public void SelectLevel()
    {
        Window = 1;
        Levels[Page].SetActive(true);
    }

    /// <summary>
    /// Loads the level named by the pressed button only if progress allows it; attempts reset
    /// either way.
    /// </summary>
    public void GoLevel(Button but)
    {
        Player.GetComponent<SaveLoad>().Load();
        int.TryParse(but.name, out LevelN); //(Имя Уровня) -string - Имя Обьекта , перевод Строки в Число
        if (Controller.Levels + 1 >= LevelN)  // + 1 - из за того что проверка идет пере переходом на уровень 
        {
            SceneManager.LoadScene(but.name); // Загрузка Уровня по имени нажатой кнопки
        }
        PlayerPrefs.SetInt("Attempt", 0);   // сбросить попытки 0
    }

    public void BackMenu()
    {
        Window = 0;
    }
    public void QuitGame()
    {
        Application.Quit(); //Квит Игры
    }
    public void ChangeLevelsRight()
    {
        Page++; // Переключение Уровней

        // The new page is activated before the others are switched off.
        Levels[Page].SetActive(true); // Активация выбранного Уровня

        for (int x = 0; x < Levels.Length; x++)
        {
            if (Page != x) // Если уровень Неправильный выключить
            {
                Levels[x].SetActive(false);
            }
        }

    }
    public void ChangeLevelsLeft()
    {
        Page--; // Переключение Уровней

        Levels[Page].SetActive(true); // Активация выбранного Уровня

        for (int x = 0; x < Levels.Length; x++)
        {
            if (Page != x) // Если уровень Неправильный выключить
            {
                Levels[x].SetActive(false);
            }
        }
    }
    public void SettingsGame()
    {
        Window = 2;

        LanguageS.SetActive(true);
    }
    public void ChooseLanguage(Button L)
    {
        // The button name is the stored language value, so it must match "Russian" for the Russian
        // texts.
        Language = L.name;
        PlayerPrefs.SetString("Language", Language); // Сохрание языка в ПК
        Window = 0;
    }
    /// <summary>
    /// Toggles the static flag read by Controller before each step sound.
    /// </summary>
    public void SondGame()
    {
        SoundG = !SoundG;

        if (SoundG == true)
        {
            Sound.gameObject.GetComponent<Image>().sprite = SoundON;
        }
        else
        {
            Sound.gameObject.GetComponent<Image>().sprite = SoundOFF;
        }
    }
}
