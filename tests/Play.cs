using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as a player would and reads what it shows.</summary>
static class Play
{
    /// <summary>Row 0 pushed right merges 4+4 and leaves a full board with no move.</summary>
    public static readonly int[,] LastMove =
    {
        { 4, 4, 16, 8 },
        { 16, 32, 64, 32 },
        { 8, 16, 8, 16 },
        { 16, 8, 16, 8 },
    };

    /// <summary>Loads the scene from an empty PlayerPrefs file, or one holding highScore.</summary>
    public static void Load(int highScore = 0)
    {
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        if (highScore > 0)
        {
            PlayerPrefs.SetInt("HighScore", highScore);
        }
        Engine.Load(Program.BuildScene);
    }

    public static Manager Manager => Object.FindObjectOfType<Manager>();

    public static Tile[,] Tiles()
    {
        Tile[,] tiles = new Tile[4, 4];
        foreach (Tile tile in Object.FindObjectsOfType<Tile>())
        {
            tiles[tile.inRow, tile.inCol] = tile;
        }
        return tiles;
    }

    public static void Arrange(int[,] numbers)
    {
        foreach (Tile tile in Tiles())
        {
            tile.Number = numbers[tile.inRow, tile.inCol];
        }
    }

    /// <summary>The numbers the tiles' Texts show, 0 where hidden.</summary>
    public static int[,] Board()
    {
        int[,] board = new int[4, 4];
        foreach (Tile tile in Tiles())
        {
            Text text = tile.GetComponentInChildren<Text>();
            board[tile.inRow, tile.inCol] = text.enabled ? int.Parse(text.text) : 0;
        }
        return board;
    }

    /// <summary>What the action prints, such as the sound stand-in's lines.</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
