/*
 * Stops newlines from being typed into the attached UIInput: the validator returns '\0' for them
 * to reject the character, and passes all other characters through.
 */
using UnityEngine;

[RequireComponent (typeof(UIInput))]
public class GUINameInputValidator : MonoBehaviour
{
	private UIInput m_input;

	void Start ()
	{
		m_input = GetComponent<UIInput>();
		m_input.onValidate = OnInputValidate;
	}

	char OnInputValidate (string text, int charIndex, char addedChar)
	{
		foreach (char c in InvalidChars)
		{
			if (addedChar == c)
			{
				return '\0';
			}
		}

		return addedChar;
	}

	static char[] InvalidChars = { '\n' };
}
