/*
 * Plays the game through the example's scene builders and Program.Command on the engine's frames,
 * one behaviour per test, and checks positions, scene names, saved prefs and UI state. The
 * constructor resets the shared static state before each test: builders, prefs, the sound flag and
 * the UI culture. Load puts a scene in view and runs its first frames. Do types commands that must
 * each succeed. The helpers look only at objects active in the hierarchy, so a hidden or removed
 * object reads as null.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game through the example's scenes and typed commands, on the stand-in's frames.</summary>
public class GameTests
{
    /// <summary>
    /// Registering again is harmless, since AddScene overwrites each name. The invariant culture
    /// makes Application.systemLanguage English unless a test sets Russian.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Menu.SoundG = true;
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Outside a frame the load happens at once. Step then runs the Starts frame and one more (Wait
    /// rounds frameTime / frameTime to 1).
    /// </summary>
    static GameObject Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Program.Step();
        return GameObject.Find("Player");
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Program.Command(command), command);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static string Label(GameObject ui) => ui.transform.Find("Text").GetComponent<Text>().text;

    /// <summary>
    /// Single throws unless exactly one tile matches. Exact comparison works because tiles sit on
    /// whole coordinates.
    /// </summary>
    static SpriteRenderer Sprite(string name, float x, float y) =>
        Object.FindObjectsOfType<SpriteRenderer>().Single(s => s.name == name && s.transform.position.x == x && s.transform.position.y == y);

    [Fact]
    public void PlayerStepsByKeyAndByOneTouchOnAnArrowAndWallsStopIt()
    {
        // In level 1 the player starts at (1, -1), with a wall above it, so "w" leaves it in
        // place. A click gives no touch and does not move it, but a tap does. Only the two steps
        // sound.
        var player = Load("1");
        int sounds = AudioSource.played;
        Do("w");
        Assert.Equal(new Vector3(1, -1, 0), player.transform.position);
        Do("d", "click Right");
        Assert.Equal(new Vector3(2, -1, 0), player.transform.position);
        Do("tap Right");
        Assert.Equal(new Vector3(3, -1, 0), player.transform.position);
        Assert.Equal(sounds + 2, AudioSource.played);
    }

    [Fact]
    public void EndSavesProgressOnFirstFinishAndLoadsTheNextLevel()
    {
        Load("1");
        PlayerPrefs.SetInt("Attempt", 3);
        // Four steps from x 1 reach the end tile at x 5.
        Do("d", "d", "d", "d");
        Assert.Equal("2", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Levels"));
        Assert.Equal(0, PlayerPrefs.GetInt("Attempt"));
        Load("1");
        Do("d", "d", "d", "d");
        Assert.Equal(1, PlayerPrefs.GetInt("Levels"));
    }

    [Fact]
    public void KeyOpensTheDoorAndTheLastLevelReturnsToTheMenu()
    {
        var player = Load("17");
        // Level 17 uses the second map, where the door at x 3 stops the player at x 2. Going back
        // and down twice reaches the key at (1, -3).
        Do("d", "d");
        Assert.Equal(2, player.transform.position.x);
        Do("a", "s", "s");
        Assert.Null(GameObject.Find("Door"));
        Assert.Null(GameObject.Find("Key"));
        Do("w", "w", "d", "d", "d", "d");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void MenuPagesLevelsAndLocksThoseNotReached()
    {
        Load("Menu");
        Assert.Null(Program.FindButton("1"));
        Do("click Select");
        Assert.True(Program.FindButton("1").interactable);
        Assert.False(Program.FindButton("2").interactable);
        Assert.False(Program.Command("click 2"));
        Do("d");
        Assert.True(Program.FindButton("2").interactable);
        Do("a");
        Assert.False(Program.FindButton("2").interactable);
        Assert.Null(Program.FindButton("ChangeLeft"));
        // Three clicks go from page 1 to page 4 of 4, where level 17 sits, locked.
        Do("click ChangeRight", "click ChangeRight", "click ChangeRight");
        Assert.Null(Program.FindButton("1"));
        Assert.Null(Program.FindButton("ChangeRight"));
        var menu = Object.FindObjectsOfType<Menu>().Single();
        menu.GoLevel(Program.FindButton("17"));
        Assert.Equal("Menu", Scene);
        Do("click ChangeLeft", "click ChangeLeft", "click ChangeLeft", "click 1");
        Assert.Equal("1", Scene);
    }

    [Fact]
    public void LanguageComesFromTheSystemOnFirstRunThenFromTheSavedChoice()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Load("Menu");
        Assert.Equal("Игра", Label(GameObject.Find("Select")));
        Do("click Settings", "click English");
        Load("Menu");
        Assert.Equal("Game", Label(GameObject.Find("Select")));
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void SoundToggleSilencesSteps()
    {
        Load("Menu");
        Do("click Sound");
        Assert.Equal("SoundOFF", Program.FindButton("Sound").GetComponent<Image>().sprite.name);
        Load("1");
        int sounds = AudioSource.played;
        Do("d");
        Assert.Equal(sounds, AudioSource.played);
    }

    [Fact]
    public void HudCountsAttemptsResetsQuitsAndHidesTheTitle()
    {
        Load("1");
        Assert.Equal(" Attempt: 1", GameObject.Find("Attempt").GetComponent<Text>().text);
        Assert.Equal("Level 1", Label(GameObject.Find("Start")));
        Do("d", "click Reset");
        Assert.Equal(" Attempt: 2", GameObject.Find("Attempt").GetComponent<Text>().text);
        Assert.Equal(1, At("Player").x);
        Do("wait 1.4");
        Assert.NotNull(GameObject.Find("Start"));
        Do("wait 0.2");
        Assert.Null(GameObject.Find("Start"));
        Do("click Quit");
        Assert.Equal("Menu", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Attempt"));
    }

    [Fact]
    public void EnemyPatrolsTurnsAtWallsReddensItsTileAndRestartsTheLevelOnTouch()
    {
        Load("3");
        Assert.Equal(2, At("Enemy").x);
        Assert.NotEqual(Scenes.Floor, Sprite("Floor", 2, -3).color);
        Do("wait 5.5");
        Assert.Equal(7, At("Enemy").x);
        Assert.Equal(Scenes.Floor, Sprite("Floor", 2, -3).color);
        Do("wait 1");
        Assert.Equal(6, At("Enemy").x);
        // The player goes right to x 6 and down to row -3, into the enemy's path, then waits for
        // it.
        Do("d", "d", "d", "d", "d", "s", "s", "wait 12");
        Assert.Equal("3", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("Attempt"));
        Assert.Equal(1, At("Player").x);
    }

    [Fact]
    public void CameraSnapsToThePlayerOnceFartherThanItsDistance()
    {
        Load("1");
        // After two steps the player at x 3 is exactly 2 from the camera, so it stays. After the
        // third step it is 3 away and snaps.
        Do("d", "d");
        Assert.Equal(new Vector3(1, -1, -10), At("Main Camera"));
        Do("d");
        Assert.Equal(new Vector3(4, -1, -10), At("Main Camera"));
    }

    [Fact]
    public void WallsAndTilesShowOnlyNearThePlayer()
    {
        Load("1");
        // Shown means within one tile of the player at (1, -1). After three steps to (4, -1), x 0
        // and x 2 are out of range and x 5 is in.
        Assert.True(Sprite("Wall", 0, -1).enabled);
        Assert.False(Sprite("Wall", 6, -1).enabled);
        Assert.True(Sprite("Floor", 2, -1).enabled);
        Assert.False(Sprite("Floor", 4, -1).enabled);
        Assert.False(Sprite("End", 5, -1).enabled);
        Do("d", "d", "d");
        Assert.False(Sprite("Wall", 0, -1).enabled);
        Assert.False(Sprite("Floor", 2, -1).enabled);
        Assert.True(Sprite("End", 5, -1).enabled);
    }

    [Fact]
    public void KeysShiftAndWipeSavedProgress()
    {
        Load("Menu");
        Do("d", "d", "a");
        Assert.Equal(1, PlayerPrefs.GetInt("Levels"));
        Do("t");
        Assert.Equal(2, PlayerPrefs.GetInt("Levels"));
        Do("r");
        Assert.False(PlayerPrefs.HasKey("Levels"));
    }

    [Fact]
    public void StartPlaysTheMenuAndALevelFromTypedCommandsUntilQuit()
    {
        var output = new StringWriter();
        // Five screens are expected: the first, then after Select, level 1, "d" and the first
        // Quit. The second Quit, in the menu, ends the loop before any screen, so the last "d" is
        // never read. In the drawn row the camera stays at x 1 and the player at x 2 lands in
        // column 2 - 1 + 5 = 6.
        Program.Run(new StringReader("click Select\nclick 1\nd\nclick Quit\nclick Quit\nd\n"), output);
        string screens = output.ToString();
        Assert.Contains("buttons: Back ChangeRight Sound 1 2(locked)", screens);
        Assert.Contains("|     .@.   |\n", screens);
        Assert.Contains("(step sound)", screens);
        Assert.Equal(5, Regex.Matches(screens, "^== ", RegexOptions.Multiline).Count);
    }
}
