/*
 * Keeps the tile style table set in the inspector and publishes it to tiles through the static
 * ins, assigned in Awake.
 */
using UnityEngine;
using System;

[Serializable]
public class TileStyle {
    public int Number;
    public Color32 TileColor;
    public Color32 TextColor;
}

public class TileHolder : MonoBehaviour {

    public static TileHolder ins;

    public TileStyle[] Style;

    void Awake () {
        ins = this;
	}
}
