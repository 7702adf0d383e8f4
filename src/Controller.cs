/*
 * Moves the player one grid step per key press or on-screen arrow button, stops the step when a
 * raycast finds a collider in that direction, and plays a step sound when Menu.SoundG is set.
 * Start loads saved progress into the static Levels and wires the arrow buttons. Update caches the
 * position that the button handlers reuse. Reaching End advances to the scene named by the next
 * number and saves progress when it grows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{
    GameObject End;
    GameObject Controll;

    float ScaleX, ScaleY, PosX, PosY;

    /// <summary>
    /// DistX and DistY are reciprocals of the scale, so ScaleX * DistX is 1: for a scale of 0.5,
    /// DistX is 2 and each step is one world unit.
    /// </summary>
    float DistX, DistY;
    // Статик переменная для Уровней - static - Делает переменную статик, чтебы она была доступна в любом месте 
    public static int Levels;

    void Start()
    {
        // Load runs first so that Levels holds saved progress before the level-end check compares
        // against it.
        GetComponent<SaveLoad>().Load();
        #region Определение и создание Переменных и Обьектов
        ScaleX = gameObject.transform.localScale.x;
        // Размер X

        ScaleY = gameObject.transform.localScale.y;
        // Размер Y

        DistY = 1 / ScaleY;
        DistX = 1 / ScaleX;

        // Присвоения обьекта End по имени
        End = GameObject.Find("End");
        Controll = GameObject.Find("Controll");
        #endregion

        #region Определение Управление и Его действий (Левая, Правая ... Стрелки)
        // The arrows are found by child name under the object named Controll and call the same
        // step methods the keys use.
        Controll.transform.Find("Right").GetComponent<Button>().onClick.AddListener(() => Right());

        Controll.transform.Find("Left").GetComponent<Button>().onClick.AddListener(() => Left());

        Controll.transform.Find("Up").GetComponent<Button>().onClick.AddListener(() => Up());

        Controll.transform.Find("Down").GetComponent<Button>().onClick.AddListener(() => Down());
        #endregion

    }

    void Update()
    {
        #region Перемещение на 1 шаг вправо, влево, вверх, вниз
        // PosX and PosY are cached every frame, and the button handlers build their new position
        // from these values instead of reading the transform.
        PosX = transform.position.x;
        PosY = transform.position.y;

        #region Вверх - W
        // Keyboard moves are taken only while no touch is active, and the ray is one step long, so
        // a collider within one step blocks the move.
        if (Physics2D.Raycast(transform.position, Vector2.up, ScaleY * DistY) == false
            && Input.GetKeyDown(KeyCode.W) && Input.touchCount == 0)
        {
            gameObject.transform.position = new Vector2(PosX, PosY + ScaleY * DistY);

            if(Menu.SoundG== true)
            {
                GetComponent<AudioSource>().Play();
            }
            
        }
        #endregion

        #region Назад - S
        if (Physics2D.Raycast(transform.position, Vector2.down, ScaleY * DistY) == false
            && Input.GetKeyDown(KeyCode.S) && Input.touchCount == 0)
        {
            gameObject.transform.position = new Vector2(PosX, PosY - ScaleY * DistY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        #endregion

        #region Вправо - D
        if (Physics2D.Raycast(transform.position, Vector2.right, ScaleX * DistX) == false
            && Input.GetKeyDown(KeyCode.D) && Input.touchCount == 0)
        {
            gameObject.transform.position = new Vector2(PosX + ScaleX * DistX, PosY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        #endregion

        #region Влево - A
        if (Physics2D.Raycast(transform.position, Vector2.left, ScaleX * DistX) == false
            && Input.GetKeyDown(KeyCode.A) && Input.touchCount == 0)
        {
            gameObject.transform.position = new Vector2(PosX - ScaleX * DistX, PosY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        #endregion
        #endregion

        #region Направальное место
        // Arrival means being within 0.1 of End, checked after any key move made this frame.
        if (Vector2.Distance(transform.position, End.transform.position) < 0.1f) // Определения направления куда идти дальше
        {

            string level = SceneManager.GetActiveScene().name;  // Определение имени текущего уровня

            int k;
            // Scene names are level numbers; a name that does not parse leaves k at 0, so the next
            // scene becomes "1".
            int.TryParse(level, out k);

            k++; // Увелечение на 1 - для установленния следующего уровня

            // Example: finishing scene "3" with Levels at 1 gives k = 4; 4 - 2 = 2 >= 1, so Levels
            // becomes 2 and is saved before scene "4" loads.
            if (k - 2 >= Levels) // Определение прогресса уровней включая последний уровень
            {
                Levels++; // Сохранение последнего уровня
                GetComponent<SaveLoad>().Save(); // Сохранение в Файл
            }
            level = k.ToString(); // Перевод Числа в Строку

            // Finishing scene "17" makes k 18 and returns to the Menu scene instead.
            if(k < 18)
            {
                SceneManager.LoadScene(level); // Загрузка уровня по имени
            }
            else
            {
                SceneManager.LoadScene("Menu"); // Загрузка уровня по имени
            }
            
            // LoadScene takes effect later, so this reset of the attempt counter still runs and
            // the next level starts from attempt 0.
            PlayerPrefs.SetInt("Attempt", 0);
        }
        #endregion
    }

    #region Методы для Управления
    public void Right()
    {
        // Button steps need exactly one active touch, so a click with no touch active does
        // nothing.
        if (Physics2D.Raycast(transform.position, Vector2.right, ScaleX * DistX) == false
            && Input.touchCount == 1) // Проверка нажатия одной кнопки
        {
            // The target comes from the PosX and PosY cached in the latest Update.
            gameObject.transform.position = new Vector2(PosX + ScaleX * DistX, PosY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }
    public void Left()
    {
        if (Physics2D.Raycast(transform.position, Vector2.left, ScaleX * DistX) == false
            && Input.touchCount == 1) // Проверка нажатия одной кнопки
        {
            gameObject.transform.position = new Vector2(PosX - ScaleX * DistX, PosY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }
    public void Up()
    {
        if (Physics2D.Raycast(transform.position, Vector2.up, ScaleY * DistY) == false
            && Input.touchCount == 1) // Проверка нажатия одной кнопки
        {
            gameObject.transform.position = new Vector2(PosX, PosY + ScaleY * DistY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }

        }
    }
    public void Down()
    {
        if (Physics2D.Raycast(transform.position, Vector2.down, ScaleY * DistY) == false
            && Input.touchCount == 1) // Проверка нажатия одной кнопки
        {
            gameObject.transform.position = new Vector2(PosX, PosY - ScaleY * DistY);

            if (Menu.SoundG == true)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }
    #endregion
}
