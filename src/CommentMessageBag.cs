using UnityEngine;

/// <summary>
/// A set of commentator lines of which one, picked at random, is spoken; unless the chance is
/// ignored, it speaks only with the given chance.
/// </summary>
public class CommentMessageBag : MonoBehaviour
{
	public CommentMessage[] messages = new CommentMessage[0];
	public float chance = 1f;

	public void Speak(bool ignoreChance = true)
	{
		if (messages == null || messages.Length == 0 || !CommentManager.Instance)
		{
			return;
		}
		if (!ignoreChance && Random.value > chance)
		{
			return;
		}
		CommentManager.Instance.ShowMessage(messages[Random.Range(0, messages.Length)]);
	}
}
