using System;
using UnityEngine;

/// <summary>
/// A link received with a notification, opened when the game allows it.
/// </summary>
public class DeepLink
{
	private string m_url;
	private Uri m_uri;

	protected DeepLink(string url)
	{
		m_url = url;
		Uri.TryCreate(url, UriKind.Absolute, out m_uri);
	}

	/// <summary>
	/// Null for an empty url.
	/// </summary>
	public static DeepLink CreateFromUrl(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return null;
		}
		return new DeepLink(url);
	}

	public string Url
	{
		get { return m_url; }
	}

	/// <summary>
	/// The url is a well-formed absolute address.
	/// </summary>
	public bool IsValid
	{
		get { return m_uri != null; }
	}

	public virtual bool CanOpen
	{
		get { return IsValid; }
	}

	public virtual void Open()
	{
		Application.OpenURL(m_url);
	}
}
