/*
 * Runs a four-by-four sliding-number game and its menus. Start places the scene's tiles in a grid
 * by their own row and column, builds row and column views of that grid, and spawns two tiles.
 * Each Move clears merge flags and repeats one-step slides or merges on every line until none
 * apply. If anything changed, it then rebuilds the empty-cell list, spawns a tile and checks for
 * game over. Merges add to the score held by Tracking, and two flags, toggled by menu handlers,
 * gate the music and the sound effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Audio;

public enum MoveDirection {
    Left, Right, Up, Down
}

public class Manager : MonoBehaviour {

    public Text GameOverText;
    public Text GameOverScoreText;
    public GameObject GameOverPanel;

    public AudioSource loose;
    public AudioSource merge;
    public AudioSource backgroundMusic;

    public GameObject SoundSys;
    public GameObject menupanel;

    /// <summary>
    /// Indexed as [row, column]. Start fills it from each tile's inRow and inCol, so the scene
    /// needs one Tile for every cell from 0 to 3.
    /// </summary>
    Tile[,] AllTiles = new Tile[4, 4];
    /// <summary>
    /// Holds the cells whose Number is 0, which is the pool Genarate picks from. Genarate removes
    /// each cell it fills, and UpdateEmptyTiles rebuilds the list after each move.
    /// </summary>
    List<Tile> EmptyTile = new List<Tile>();
    List<Tile[]> column = new List<Tile[]>();
    List<Tile[]> row = new List<Tile[]>();

    public bool esMusic = true;
    public bool bgMusic = true;

    public void playMusic()
    {
        backgroundMusic.Play();
    }

    void Start () {
        defaultSoundSystem();
        Tile[] taluslmao = FindObjectsOfType<Tile>();

        foreach (Tile t in taluslmao)
        {
            t.Number = 0;
            AllTiles[t.inRow, t.inCol] = t;
            EmptyTile.Add(t);
        }

        if (bgMusic)
        {
            playMusic();
        }

        // column[i] lists column i from row 0 to row 3, and row[i] lists row i from column 0 to
        // column 3. Index 0 of each line is the end that MakeOneMoveDownIndex packs toward.
        column.Add(new Tile[] { AllTiles[0, 0], AllTiles[1, 0], AllTiles[2, 0], AllTiles[3, 0] });
        column.Add(new Tile[] { AllTiles[0, 1], AllTiles[1, 1], AllTiles[2, 1], AllTiles[3, 1] });
        column.Add(new Tile[] { AllTiles[0, 2], AllTiles[1, 2], AllTiles[2, 2], AllTiles[3, 2] });
        column.Add(new Tile[] { AllTiles[0, 3], AllTiles[1, 3], AllTiles[2, 3], AllTiles[3, 3] });

        row.Add(new Tile[] { AllTiles[0, 0], AllTiles[0, 1], AllTiles[0, 2], AllTiles[0, 3] });
        row.Add(new Tile[] { AllTiles[1, 0], AllTiles[1, 1], AllTiles[1, 2], AllTiles[1, 3]}) ;
        row.Add(new Tile[] { AllTiles[2, 0], AllTiles[2, 1], AllTiles[2, 2], AllTiles[2, 3] });
        row.Add(new Tile[] { AllTiles[3, 0], AllTiles[3, 1], AllTiles[3, 2], AllTiles[3, 3] });

        // Both starting tiles are 2s: EmptyTile holds 16 and then 15 cells, never fewer than 9, so
        // the branch in Genarate that places a 4 cannot fire.
        Genarate();
        Genarate();
    }

    /// <summary>
    /// Performs the first single step found when scanning from index 0, either sliding a number
    /// into the empty cell just before it or merging an equal, unmerged pair, and then returns
    /// true; Move keeps calling it until it returns false. For example, [0,2,2,0] becomes
    /// [2,0,2,0], then [2,2,0,0], then merges to [4,0,0,0] and adds 4 to the score, and the next
    /// call returns false. [2,2,4,0] ends as [4,4,0,0], because the new 4 is flagged and cannot
    /// merge again.
    /// </summary>
    bool MakeOneMoveDownIndex(Tile[] LineOfTiles)
    {
        for (int i = 0; i < LineOfTiles.Length - 1; i++)
        {
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;
                return true;
            }
            else if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i + 1].Number && !LineOfTiles[i].mergeThisTile && !LineOfTiles[i + 1].mergeThisTile)
            {
                if (esMusic)
                {
                    merge.Play();
                }

                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;
                LineOfTiles[i].mergeThisTile = true;
                Tracking.ins.Score += LineOfTiles[i].Number;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirrors MakeOneMoveDownIndex but scans from the last index down, so numbers pack and merge
    /// toward the end of the line.
    /// </summary>
    bool MakeOneMoveUpIndex(Tile[] LineOfTiles)
    {
        for (int i = LineOfTiles.Length - 1; i > 0; i--)
        {
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i - 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i - 1].Number;
                LineOfTiles[i - 1].Number = 0;
                return true;
            }
            else if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i - 1].Number && !LineOfTiles[i].mergeThisTile && !LineOfTiles[i - 1].mergeThisTile)
            {
                if (esMusic)
                {
                    merge.Play();
                }

                LineOfTiles[i].Number *= 2;
                LineOfTiles[i - 1].Number = 0;
                LineOfTiles[i].mergeThisTile = true;
                Tracking.ins.Score += LineOfTiles[i].Number;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the flags left by the previous move; without this, tiles merged earlier could never
    /// merge again.
    /// </summary>
    void resetMerge()
    {
        foreach (Tile tile in AllTiles)
        {
            tile.mergeThisTile = false;
        }
    }

    void Genarate()
    {
        if (EmptyTile.Count > 0)
        {
            // Random.Range with ints excludes its maximum, so index covers every empty cell and
            // highNumber runs from 0 to 7. That gives a one-in-eight chance of a 4, but only once
            // fewer than 9 cells are empty, and removing the filled cell afterwards keeps a second
            // call from picking it again.
            int index = UnityEngine.Random.Range(0, EmptyTile.Count);
            int highNumber = UnityEngine.Random.Range(0, 8);
            if (EmptyTile.Count < 9 &&highNumber == 0)
            {
                EmptyTile[index].Number = 4;
            }
            else
            {
                EmptyTile[index].Number = 2;
            }
            EmptyTile.RemoveAt(index);
        }
        if (bgMusic && !backgroundMusic.isPlaying)
        {
            playMusic();
        }
    }

    public void newGameButton()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    void UpdateEmptyTiles()
    {
        EmptyTile.Clear();
        foreach (Tile t in AllTiles)
        {
            if (t.Number == 0)
            {
                EmptyTile.Add(t);
            }
        }

    }

    /// <summary>
    /// Up and Left pack toward index 0, which is row 0 for columns and column 0 for rows; Down and
    /// Right pack toward index 3. One loop counter serves both lists because each holds four lines.
    /// </summary>
    public void Move(MoveDirection md)
    {
        bool isMoveHappen = false;

        Debug.Log(md.ToString() + " move. ");

        resetMerge();

        for (int i = 0; i < row.Count; i++)
        {

            switch (md)
            {
                case MoveDirection.Up:
                    while (MakeOneMoveDownIndex(column[i]))
                    {
                        isMoveHappen = true;
                    }
                    break;
                case MoveDirection.Down:
                    while (MakeOneMoveUpIndex(column[i]))
                    {
                        isMoveHappen = true;
                    }
                    break;
                case MoveDirection.Left:
                    while (MakeOneMoveDownIndex(row[i]))
                    {
                        isMoveHappen = true;
                    }
                    break;
                case MoveDirection.Right:
                    while (MakeOneMoveUpIndex(row[i]))
                    {
                        isMoveHappen = true;
                    }
                    break;
                default:
                    break;
            }

        }

        // A key press that changes nothing spawns no tile and cannot end the game.
        if(isMoveHappen)
        {
            UpdateEmptyTiles();
            Genarate();

            // CanMove is checked after the spawn because the new tile may have filled the last
            // empty cell.
            if(CanMove() == false)
            {
                GameOver();
            }
        }

    }

    public void GameOver()
    {
        if (esMusic)
        {
            loose.Play();
        }
        
        GameOverPanel.SetActive(true);
        GameOverScoreText.text = Tracking.ins.Score.ToString();
    }

    public void SoundstemOpen()
    {
        SoundSys.SetActive(true);
        menupanel.SetActive(false);
    }

    public void defaultSoundSystem()
    {
        bgMusicOn();
        esMusicOn();
        
        SoundSys.SetActive(false);
    }

    public void resetsound()
    {
        bgMusicOn();
        esMusicOn();
        SoundSys.SetActive(false);
        menupanel.SetActive(true);
    }

    /// <summary>
    /// The music switches start or stop playback at once, while esMusic is read only when a merge
    /// or loss sound is about to play.
    /// </summary>
    public void bgMusicOn()
    {
        bgMusic = true;
        playMusic();
    }

    public void bgMusicOff()
    {
        bgMusic = false;
        stopbgmusic();
    }

    public void esMusicOn()
    {
        esMusic = true;
    }

    public void esMusicOff()
    {
        esMusic = false;
    }

    /// <summary>
    /// Only closes the sound panel, since the toggles already took effect when they were pressed.
    /// </summary>
    public void save()
    {
        SoundSys.SetActive(false);
        menupanel.SetActive(true);
    }

    public void stopbgmusic()
    {
        backgroundMusic.Stop();
    }

    public void exitGame()
    {
        Application.Quit();
    }

    public void resumeGame()
    {
        menupanel.SetActive(false);
    }

    public void openMenu()
    {
        menupanel.SetActive(true);
    }

    /// <summary>
    /// Any empty cell allows a move. On a full board it then looks for an equal pair of vertical
    /// neighbours, then horizontal ones, and a full board with no such pair returns false, which
    /// ends the game.
    /// </summary>
    bool CanMove()
    {
        if (EmptyTile.Count > 0)
        {
            return true;
        }
        else
        {
            for(int c = 0; c < column.Count;c++)
            {
                for(int r = 0; r < row.Count -1;r++)
                {
                    if(AllTiles[r,c].Number == AllTiles[r+1,c].Number)
                    {
                        return true;
                    }
                }
            }
            for (int r = 0; r < row.Count; r++)
            {
                for (int c = 0; c < column.Count -1; c++)
                {
                    if (AllTiles[r, c].Number == AllTiles[r, c + 1].Number)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
