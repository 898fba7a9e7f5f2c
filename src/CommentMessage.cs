using System;
using UnityEngine;

/// <summary>
/// One line of the commentator: the term of its text, how long it stays up, and an optional
/// sound played with it.
/// </summary>
[Serializable]
public class CommentMessage
{
	public string term;
	public float duration = 3f;
	public Sound sound;
}
