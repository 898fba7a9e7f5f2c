using UnityEngine;

/// <summary>
/// One photo in the photo list: its thumbnail, a sticker while it has not been viewed, and a
/// button that is selected while the photo is the one shown.
/// </summary>
public class GUIElement_HubPhotoThumbnail : GUIElement_Base
{
	public GUIButton button;
	public UITexture thumbnailTexture;
	public GameObject newSticker;

	int m_screenshotId = -1;
	bool m_isNew;

	public int ScreenshotId
	{
		get { return m_screenshotId; }
		set
		{
			if (m_screenshotId == value)
			{
				return;
			}
			UnloadThumbnail();
			m_screenshotId = value;
			if (gameObject.activeInHierarchy)
			{
				LoadThumbnail();
			}
		}
	}

	public bool IsNew
	{
		get { return m_isNew; }
		set
		{
			m_isNew = value;
			if (newSticker)
			{
				newSticker.SetActive(value);
			}
		}
	}

	public bool IsSelected
	{
		get { return button.IsSelected; }
		set { button.IsSelected = value; }
	}

	void LoadThumbnail()
	{
		if (m_screenshotId >= 0 && thumbnailTexture)
		{
			Singleton<ScreenshotManager>.Instance.LoadThumbnailImage(thumbnailTexture, m_screenshotId);
		}
	}

	void UnloadThumbnail()
	{
		if (m_screenshotId >= 0 && thumbnailTexture)
		{
			Singleton<ScreenshotManager>.Instance.UnloadThumbnailImage(thumbnailTexture, m_screenshotId);
		}
	}

	void Awake()
	{
		// A thumbnail made without its prefab is its own button, so it can still be clicked.
		if (!button)
		{
			button = GetComponent<GUIButton>();
			if (!button)
			{
				button = gameObject.AddComponent<GUIButton>();
			}
		}
	}

	void OnEnable()
	{
		LoadThumbnail();
	}

	void OnDisable()
	{
		UnloadThumbnail();
	}
}
