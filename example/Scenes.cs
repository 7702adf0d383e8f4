// The game's scenes, built in code as Unity's scene files would hold them, with the scripts' public
// fields and button listeners set as the inspector would.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code: Register maps each scene name to a builder, and SceneManager
/// runs that builder when the scene loads, after the old scene's objects are dropped.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels are scenes "1" to "17"; the menu holds them on (17 + 4) / 5 = 4 pages of five.
    /// </summary>
    public const int LevelCount = 17;
    /// <summary>The sprites' placeholder names, each drawn by the character at its place in Legend,
    /// which the maps below use too.</summary>
    public static readonly string[] Sprites = { "player", "enemy", "key", "door", "end", "wall", "floor" };
    /// <summary>
    /// Index-aligned with Sprites: MakeTile turns a map character into a sprite name through
    /// Legend.IndexOf, so '#' at index 5 gives "wall".
    /// </summary>
    public const string Legend = "@mkD>#.";
    /// <summary>The floor tiles' colour, which EasyEnemy gives back to a tile that it leaves.</summary>
    public static readonly Color Floor = new Vector4(88f / 255, 88f / 255, 0.352f, 1);

    /// <summary>Level n takes map (n - 1) % 3: 1, 4, 7, ... the first.</summary>
    static readonly string[][] Maps =
    {
        new[] { "#######", "#@...>#", "#.###.#", "#.....#", "#######" },
        new[] { "#######", "#@.D.>#", "#.#####", "#k#####", "#######" },
        new[] { "#########", "#@.....##", "######.##", "#m.....>#", "#########" },
    };

    /// <summary>
    /// Level 17, for example, gets Maps[16 % 3], the second map with the key and door.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Menu", BuildMenu);
        for (int n = 1; n <= LevelCount; n++)
        {
            // Taken out here because a for loop's n is one variable for all iterations, so a
            // lambda reading n would see its final value, 18.
            var map = Maps[(n - 1) % Maps.Length];
            SceneManager.AddScene(n.ToString(), () => BuildLevel(map));
        }
    }

    /// <summary>
    /// The menu has its own "Player" object, with SaveLoad only; its Select, Settings, Quit and
    /// Back buttons get a child text from their label.
    /// </summary>
    static void BuildMenu()
    {
        new GameObject("Player").AddComponent<SaveLoad>();
        var menu = new GameObject("Menu").AddComponent<Menu>();
        menu.Select = MakeButton("Select", null, "Game");
        menu.Settings = MakeButton("Settings", null, "Settings");
        menu.Quit = MakeButton("Quit", null, "Quit");
        menu.Back = MakeButton("Back", null, "Back");
        menu.ChangeRight = MakeButton("ChangeRight");
        menu.ChangeLeft = MakeButton("ChangeLeft");
        menu.Sound = MakeButton("Sound");
        menu.SoundON = new Sprite { name = "SoundON" };
        menu.SoundOFF = new Sprite { name = "SoundOFF" };
        menu.Sound.gameObject.AddComponent<Image>().sprite = menu.SoundON;
        menu.Sound.onClick.AddListener(() => menu.SondGame());
        // Pages of five level buttons, named by level number.
        menu.Levels = Enumerable.Range(1, (LevelCount + 4) / 5).Select(p => new GameObject("Levels " + p, typeof(RectTransform))).ToArray();
        // Level n goes on page (n - 1) / 5: levels 1 to 5 on "Levels 1", and level 17 on "Levels
        // 4".
        for (int n = 1; n <= LevelCount; n++)
        {
            var level = MakeButton(n.ToString(), menu.Levels[(n - 1) / 5].transform);
            // level is declared inside the loop, so each listener passes its own button to
            // GoLevel.
            level.onClick.AddListener(() => menu.GoLevel(level));
        }
        var languages = new GameObject("Language Settings", typeof(RectTransform));
        foreach (var name in new[] { "English", "Russian" })
        {
            // Each listener hands the clicked language button to ChooseLanguage.
            var language = MakeButton(name, languages.transform);
            language.onClick.AddListener(() => menu.ChooseLanguage(language));
        }
    }

    /// <summary>
    /// Every non-wall cell gets a floor tile beneath whatever stands on it. Row r, column c sits at
    /// (c, -r), so the map reads downward as printed.
    /// </summary>
    static void BuildLevel(string[] map)
    {
        GameObject player = null, door = null, key = null;
        for (int row = 0; row < map.Length; row++)
            for (int col = 0; col < map[row].Length; col++)
            {
                char c = map[row][col];
                var at = new Vector3(col, -row, 0);
                if (c == '#')
                {
                    // Walls are solid, not triggers, so Physics2D.Raycast, which skips triggers,
                    // meets them.
                    MakeTile("Wall", c, at, false).AddComponent<WallsR>();
                    continue;
                }
                var floor = MakeTile("Floor", '.', at, true);
                floor.tag = "Enviroment";
                // The colour is set explicitly because Screen draws a floor tile of any other
                // colour as ','.
                floor.GetComponent<SpriteRenderer>().color = Floor;
                switch (c)
                {
                    case '@':
                        // With the 3-by-3 box set below, Overlaps needs |dx| * 2 < 3 + 1. A tile
                        // one step away (2 < 4) touches the player, and one two steps away (4 < 4)
                        // does not.
                        player = MakeTile("Player", c, at, true);
                        player.GetComponent<SpriteRenderer>().enabled = true;
                        // The trigger reaches the eight tiles around the player.
                        player.GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
                        player.AddComponent<Controller>();
                        player.AddComponent<SaveLoad>();
                        player.AddComponent<UserInterface>();
                        player.AddComponent<ChangeEnviroment>();
                        player.AddComponent<AudioSource>();
                        break;
                    case '>':
                        MakeTile("End", c, at, true);
                        break;
                    case 'D':
                        // The door is solid, so it blocks raycasts the way walls do.
                        door = MakeTile("Door", c, at, false);
                        door.tag = "Door";
                        break;
                    case 'k':
                        key = MakeTile("Key", c, at, true);
                        key.AddComponent<KeyForDoor>();
                        break;
                    case 'm':
                        MakeTile("Enemy", c, at, true).AddComponent<EasyEnemy>();
                        break;
                }
            }
        // With the key parented to the door, the key is active in the hierarchy only while the
        // door is. A map with a 'k' needs a 'D': otherwise door is null here and this throws.
        if (key != null) key.transform.parent = door.transform;

        var controll = new GameObject("Controll", typeof(RectTransform));
        // These arrow buttons get no listeners here.
        foreach (var name in new[] { "Right", "Left", "Up", "Down" }) MakeButton(name, controll.transform);
        MakeButton("Reset");
        MakeButton("Quit");
        MakeText("Attempt", "", null);
        // The level title is the "Start" object's child text.
        MakeText("Text", "Level ", new GameObject("Start", typeof(RectTransform)).transform);
        var camera = new GameObject("Main Camera");
        // Every level map needs an '@': player is null otherwise and this throws.
        camera.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        camera.AddComponent<CameraMove>().Distance = 2;
    }

    /// <summary>A hidden sprite drawn by that map character, with a box collider.</summary>
    static GameObject MakeTile(string name, char c, Vector3 at, bool trigger)
    {
        var tile = new GameObject(name);
        tile.transform.position = at;
        var sprite = tile.AddComponent<SpriteRenderer>();
        sprite.sprite = new Sprite { name = Sprites[Legend.IndexOf(c)] };
        // Tiles start hidden; only the player is turned on here.
        sprite.enabled = false;
        tile.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return tile;
    }

    static Button MakeButton(string name, Transform parent = null, string label = null)
    {
        var button = new GameObject(name, typeof(RectTransform)).AddComponent<Button>();
        button.transform.parent = parent;
        // The child is named "Text", which is the name the tests' Label looks up with
        // transform.Find.
        if (label != null) MakeText("Text", label, button.transform);
        return button;
    }

    static void MakeText(string name, string text, Transform parent)
    {
        var label = new GameObject(name, typeof(RectTransform));
        label.transform.parent = parent;
        label.AddComponent<Text>().text = text;
    }
}
