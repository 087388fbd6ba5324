// The host's part, which Unity plays in the real game: builds the objects the game's scene holds,
// loads it, runs a frame or a button click for each typed line, and prints what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static Manager shown;

    public static void Main()
    {
        Engine.Load(BuildScene);
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            MethodInfo click = typeof(Manager).GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (Enum.TryParse(line, true, out KeyCode key) && Enum.IsDefined(key))
            {
                Engine.Frame(key);
            }
            else if (click != null && click.GetParameters().Length == 0)
            {
                click.Invoke(Object.FindObjectOfType<Manager>(), null);
            }
            else
            {
                Console.WriteLine("Unknown: " + line);
            }
            Show();
        }
    }

    /// <summary>
    /// What the scene holds: the board with its 16 tiles, the tile styles, and one object with
    /// Tracking, Manager and InputManger and the texts, panels and sounds they use.
    /// </summary>
    public static void BuildScene()
    {
        GameObject board = new GameObject("Board");
        AutoGridLayout grid = board.AddComponent<AutoGridLayout>();
        Serialize(grid, "m_IsColumn", true);
        Serialize(grid, "m_Column", 4);
        grid.rectTransform.rect = new Rect { width = 400, height = 400 };
        grid.spacing = new Vector2(10, 10);
        grid.padding = new RectOffset { left = 5, right = 5, top = 5, bottom = 5 };
        for (int i = 0; i < 16; i++)
        {
            Tile tile = Child(board, "Tile").AddComponent<Tile>();
            tile.inRow = i / 4;
            tile.inCol = i % 4;
            GameObject cell = Child(tile.gameObject, "NumberCell");
            cell.AddComponent<Image>();
            Child(cell, "Text").AddComponent<Text>();
        }

        // Placeholder colours, a different one for each number.
        new GameObject("TileHolder").AddComponent<TileHolder>().Style = Enumerable.Range(1, 15).Select(i => new TileStyle
        {
            Number = 1 << i,
            TileColor = new Color32((byte)(16 * i), 128, 128, 255),
            TextColor = new Color32(0, 0, (byte)(16 * i), 255)
        }).ToArray();

        GameObject game = new GameObject("Game");
        Tracking tracking = game.AddComponent<Tracking>();
        tracking.ScoreText = Child(game, "Score").AddComponent<Text>();
        tracking.HighScoreText = Child(game, "HighScore").AddComponent<Text>();
        Manager manager = game.AddComponent<Manager>();
        manager.GameOverPanel = Child(game, "GameOverPanel");
        manager.GameOverText = Child(manager.GameOverPanel, "GameOverText").AddComponent<Text>();
        manager.GameOverText.text = "Game over";
        manager.GameOverScoreText = Child(manager.GameOverPanel, "GameOverScore").AddComponent<Text>();
        manager.loose = Child(game, "Loose").AddComponent<AudioSource>();
        manager.merge = Child(game, "Merge").AddComponent<AudioSource>();
        manager.backgroundMusic = Child(game, "BackgroundMusic").AddComponent<AudioSource>();
        manager.SoundSys = Child(game, "SoundSystem");
        manager.menupanel = Child(game, "MenuPanel");
        manager.GameOverPanel.SetActive(false);
        manager.menupanel.SetActive(false);
        game.AddComponent<InputManger>();
    }

    /// <summary>Sets a [SerializeField] field, as Unity's loader does from the scene file.</summary>
    public static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Reads the screen off the scene's objects, found again after every load.</summary>
    static void Show()
    {
        Manager manager = Object.FindObjectOfType<Manager>();
        if (manager != shown)
        {
            shown = manager;
            Vector2 cell = Object.FindObjectOfType<AutoGridLayout>().cellSize;
            Console.WriteLine($"Cell size: {cell.x} x {cell.y}");
        }
        string[,] cells = new string[4, 4];
        foreach (Tile tile in Object.FindObjectsOfType<Tile>())
        {
            Text text = tile.GetComponentInChildren<Text>();
            cells[tile.inRow, tile.inCol] = text.enabled ? text.text : ".";
        }
        for (int row = 0; row < 4; row++)
        {
            Console.WriteLine(string.Concat(Enumerable.Range(0, 4).Select(col => cells[row, col].PadLeft(6))));
        }
        Tracking tracking = Object.FindObjectOfType<Tracking>();
        Console.WriteLine($"Score: {tracking.ScoreText.text}   High score: {tracking.HighScoreText.text}");
        if (manager.GameOverPanel.activeSelf)
        {
            Console.WriteLine($"{manager.GameOverText.text}, score {manager.GameOverScoreText.text}");
        }
        if (manager.menupanel.activeSelf)
        {
            Console.WriteLine("Menu is open");
        }
        if (manager.SoundSys.activeSelf)
        {
            Console.WriteLine("Sound settings are open");
        }
        Console.WriteLine();
    }
}
