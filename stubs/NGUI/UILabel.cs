// Stand-in for NGUI's UILabel: a text widget holding its text, font settings and overflow mode.
using UnityEngine;
using System;
using System.Text;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string m_text = string.Empty;
	[SerializeField] int m_fontSize = 16;
	[SerializeField] Overflow m_overflow = Overflow.ShrinkContent;

	public UIFont bitmapFont;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public int spacingX;
	public int spacingY;

	public string text
	{
		get { return m_text; }
		set
		{
			m_text = value ?? string.Empty;
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return m_fontSize; }
		set
		{
			m_fontSize = Mathf.Max(value, 1);
			ProcessText();
		}
	}

	public Overflow overflowMethod
	{
		get { return m_overflow; }
		set
		{
			m_overflow = value;
			ProcessText();
		}
	}

	/// <summary>
	/// Size the text takes when printed: colour tags such as [ff0000] and [-] take no room, a
	/// wide (CJK) character takes a full font size and any other character half of it.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = StripTags(m_text).Split('\n');
			float maxWidth = 0f;
			foreach (string line in lines)
			{
				float lineWidth = 0f;
				foreach (char c in line)
				{
					lineWidth += (c >= 0x2E80 ? m_fontSize : m_fontSize * 0.5f) + spacingX;
				}
				maxWidth = Mathf.Max(maxWidth, lineWidth);
			}
			float printedHeight = lines.Length * m_fontSize + (lines.Length - 1) * spacingY;
			return new Vector2(maxWidth, printedHeight);
		}
	}

	/// <summary>
	/// The resizing overflow modes make the widget follow the printed text.
	/// </summary>
	void ProcessText()
	{
		if (m_overflow == Overflow.ResizeFreely)
		{
			Vector2 size = printedSize;
			width = Mathf.CeilToInt(size.x);
			height = Mathf.CeilToInt(size.y);
		}
		else if (m_overflow == Overflow.ResizeHeight)
		{
			height = Mathf.CeilToInt(printedSize.y);
		}
	}

	static string StripTags(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i);
				if (close > i && IsTag(text.Substring(i + 1, close - i - 1)))
				{
					i = close + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	static bool IsTag(string inner)
	{
		if (inner == "-" || inner == "b" || inner == "/b" || inner == "i" || inner == "/i" || inner == "u" || inner == "/u" || inner == "s" || inner == "/s" || inner == "c" || inner == "/c")
		{
			return true;
		}
		if (inner.Length != 6 && inner.Length != 8)
		{
			return false;
		}
		foreach (char c in inner)
		{
			if (!Uri.IsHexDigit(c)) return false;
		}
		return true;
	}
}
