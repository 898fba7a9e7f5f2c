// Stand-in for NGUI's UIInput: a text field; typed characters pass onValidate, changes run onChange, submitting runs onSubmit.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public int characterLimit = 0;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string m_value = string.Empty;

	/// <summary>
	/// Setting a different text shows it on the label and runs onChange.
	/// </summary>
	public string value
	{
		get { return m_value; }
		set
		{
			string newValue = value ?? string.Empty;
			if (newValue == m_value) return;
			m_value = newValue;
			if (label != null) label.text = m_value;
			ExecuteOnChange();
		}
	}

	/// <summary>
	/// Selecting the field makes it the UI's selected object (OnSelect messages follow).
	/// </summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
			{
				if (UICamera.selectedObject == gameObject)
				{
					OnSelect(true);
				}
				else
				{
					UICamera.selectedObject = gameObject;
				}
			}
			else if (selection == this)
			{
				UICamera.selectedObject = null;
			}
		}
	}

	void OnSelect(bool isSelected)
	{
		if (isSelected)
		{
			selection = this;
		}
		else if (selection == this)
		{
			selection = null;
		}
	}

	void OnDisable()
	{
		if (selection == this)
		{
			UICamera.selectedObject = null;
		}
	}

	/// <summary>
	/// Types text at the end: each character goes through onValidate ('\0' drops it) and the
	/// character limit.
	/// </summary>
	public void Insert(string text)
	{
		StringBuilder sb = new StringBuilder(m_value);
		foreach (char typed in text)
		{
			if (characterLimit > 0 && sb.Length >= characterLimit) break;
			char c = typed;
			if (onValidate != null)
			{
				c = onValidate(sb.ToString(), sb.Length, c);
			}
			if (c != '\0')
			{
				sb.Append(c);
			}
		}
		value = sb.ToString();
	}

	public void Submit()
	{
		UIInput previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = previous;
		}
	}

	void ExecuteOnChange()
	{
		UIInput previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}
}
