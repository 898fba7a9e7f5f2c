/*
 * Declares a GUI piece that adds no members to its GUIPiece base.
 */
using ArabicSupport;
using UnityEngine;

public class GUIPiece_Yodo1Loading : GUIPiece
{
}
