/*
 * Represents one board cell. Its Number property is the only path that changes how it looks: 0
 * hides the image and text, and any other value applies a style from TileHolder and shows them.
 * Manager places the tile by inRow and inCol and sets and clears mergeThisTile during moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour {

    public int inRow;
    public int inCol;

    int number;

    Text TileText;
    Image TileImage;

    public bool mergeThisTile = false;

    public int Number
    {
        get
        {
            return number;
        }
        set
        {
            number = value;

            if(number == 0)
            {
                setEmpty();
            }
            else
            {
                ApplyStyle(number);
                SetVisible();
            }
        }
    }

	void Awake () {
        TileText = GetComponentInChildren<Text>();
        // Expects a child object named NumberCell that carries an Image; the text is the first
        // Text found under the tile.
        TileImage = transform.Find("NumberCell").GetComponent<Image>();
    }
	

    /// <summary>
    /// The displayed text comes from the style entry's Number, not from the tile's value, so the
    /// Style array must be ordered to match the indices used in ApplyStyle.
    /// </summary>
    void ApplyStyleFromHolder(int index)
    {
        TileText.text = TileHolder.ins.Style[index].Number.ToString();
        TileText.color = TileHolder.ins.Style[index].TextColor;
        TileImage.color = TileHolder.ins.Style[index].TileColor;
    }

	/// <summary>
	/// Maps each power of two from 2 to 32768 to the style index one less than its exponent, so 64,
	/// which is 2 to the 6th, uses index 5. Any other value is only logged, yet the setter still
	/// makes the tile visible with its previous style.
	/// </summary>
	void ApplyStyle (int num) {
        if (num == 2)
        {
            ApplyStyleFromHolder(0);
        }
        else if (num == 4)

        {
            ApplyStyleFromHolder(1);
        }
        else if (num == 8)
        {
            ApplyStyleFromHolder(2);
        }
        else if (num == 16)
        {
            ApplyStyleFromHolder(3);
        }
        else if (num == 32)
        {
            ApplyStyleFromHolder(4);
        }
        else if (num == 64)
        {
            ApplyStyleFromHolder(5);
        }
        else if (num == 128)
        {
            ApplyStyleFromHolder(6);
        }
        else if (num == 256)
        {
            ApplyStyleFromHolder(7);
        }
        else if (num == 512)
        {
            ApplyStyleFromHolder(8);
        }
        else if (num == 1024)
        {
            ApplyStyleFromHolder(9);
        }
        else if (num == 2048)
        {
            ApplyStyleFromHolder(10);
        }
        else if (num == 4096)
        {
            ApplyStyleFromHolder(11);
        }
        else if (num == 8192)
        {
            ApplyStyleFromHolder(12);
        }
        else if (num == 16384)
        {
            ApplyStyleFromHolder(13);
        }
        else if (num == 32768)
        {
            ApplyStyleFromHolder(14);
        }
        else
        {
            Debug.Log("Check the number you passsed!");
        }

    }

    void SetVisible()
    {
        TileImage.enabled = true;
        TileText.enabled = true;
    }

    void setEmpty()
    {
        TileImage.enabled = false;
        TileText.enabled = false;
    }



    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
