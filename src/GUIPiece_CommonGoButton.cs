/*
 * A piece that only holds a go button for other code to use.
 */
using UnityEngine;

public class GUIPiece_CommonGoButton : GUIPiece {
    public GUIButton button;
}
