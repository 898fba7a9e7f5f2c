/*
 * Captures gameplay screenshots by rendering the sky and main cameras into an off-screen texture,
 * cropping that to a fixed aspect, making a square thumbnail, writing both as JPEG files under
 * persistent storage and recording each one in a CSV index. Code that displays screenshots
 * registers a Material or UITexture per screenshot id through the Load/Unload pairs, and each
 * registration is stored in a ScreenshotReference. A Loader coroutine started in Awake loops
 * forever over those references, loading image files for references that have users and destroying
 * textures that have none. The index in m_screenshots decides which ids and file names exist, so
 * references can only be created for ids listed there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScreenshotManager : Singleton<ScreenshotManager> {

	public delegate CameraTarget CameraTargetCallback();

	/// <summary>
	/// Bundles the capture arguments into one value, because starting a coroutine by name passes a
	/// single parameter.
	/// </summary>
	private struct CoroutineData {
		public Action<int> screenshotTakenCallback;
		/// <summary>
		/// Fraction of the render width by which the crop window moves away from center before it
		/// is clamped to the render.
		/// </summary>
		public float xOffsetPercentage;
		public bool useQualityThumbnail;
		public CameraTargetCallback mainCameraTargetCallback;
	}

	[Serializable]
	public class QualitySettings {
		/// <summary>
		/// Height in pixels of the off-screen render. The crop is this tall, and the thumbnail
		/// sampling stride is derived from it.
		/// </summary>
		public int imageHight = 1024;
		public int antiAliasing = 1;
		public int jpgEncodeQuality = 90;
	}

	public QualitySettings defaultQualitySettings;
	public QualitySettings highQualitySettings;

	/// <summary>
	/// Target width over height of saved images. Both the capture crop and the material
	/// AssignTexture use it.
	/// </summary>
	public float aspectRatio = 1.0f;
	/// <summary>
	/// Edge length in pixels of the square thumbnail.
	/// </summary>
	public int thumbnailImageSize = 256;

	/// <summary>
	/// Translation terms that ShareScreenshot passes through GUIUtils.GetTermTranslation.
	/// </summary>
	[Header("Share")]
	public string shareText = "SHARE_PHOTO_TEXT";
	public string shareTitle = "SHARE_PHOTO_TITLE";
	public string shareNativePromptText = "SHARE_PHOTO_NATIVEPROMPT";

	public bool HighQualityPhotosEnabled {
		// Stored in PlayerPrefs. A missing key reads as 0, so the default quality settings apply
		// until this is set.
		get { return PlayerPrefs.GetInt("high_quality_photos") == 1; }
		set { PlayerPrefs.SetInt("high_quality_photos", value ? 1 : 0); }
	}

	public List<Screenshot> Screenshots {
		get { return m_screenshots; }
	}

	public int ScreenshotCount {
		get { return m_screenshots.Count; }
	}

	public int RecentScreenshotId {
		get { return m_recentScreenshotId; }
	}

	public class Screenshot {
		public int screenshotId;
		public string imageName;
		public int imageWidth;
		public int imageHeight;
		public string thumbnailName;
		public int thumbnailWidth;
		public int thumbnailHeight;
		public string mission;
		public string costume;
		public int score;
		public int viewCount;
	}

	/// <summary>
	/// For one screenshot id, tracks the materials and UI textures that want its full image or its
	/// thumbnail, along with any loaded textures. Loader loads or frees the textures according to
	/// these lists.
	/// </summary>
	public class ScreenshotReference {
		public int screenshotId;
		public Screenshot screenshot;

		public Texture2D image;
		public Texture2D thumbnail;

		public List<Material> materials = new List<Material>();
		public List<Material> thumbnailMaterials = new List<Material>();

		public List<UITexture> uiTextures = new List<UITexture>();
		public List<UITexture> thumbnailUITextures = new List<UITexture>();

		public ScreenshotReference(Screenshot screenshot) {
			this.screenshotId = screenshot.screenshotId;
			this.screenshot = screenshot;
		}
	}

	private List<Screenshot> m_screenshots = new List<Screenshot>();
	/// <summary>
	/// Entries are created on demand by the Load methods or by a capture. Loader removes an entry
	/// once it holds no textures and has no users.
	/// </summary>
	private List<ScreenshotReference> m_screenshotReferences = new List<ScreenshotReference>();
	/// <summary>
	/// Largest id in the index, or 0 when the index is empty. Ids start from the current Unix time,
	/// so this follows the latest capture.
	/// </summary>
	private int m_recentScreenshotId;

	private static string BaseScreenshotPath {
		get { return Application.persistentDataPath + "/"; }
	}

	private static string GetImageName(int screenshotId) {
		// Pads the id to ten digits, so an id of 42 gives ski_safari_2_screenshot_0000000042.jpg.
		return "ski_safari_2_screenshot_" + screenshotId.ToString("D" + 10) + ".jpg";
	}

	private static string GetThumbnailImageName(int screenshotId) {
		return "ski_safari_2_screenshot_" + screenshotId.ToString("D" + 10) + "_thumb.jpg";
	}

	private static string GetMetadataPath() {
		return Application.persistentDataPath + "/index.dat";
	}

	/// <summary>
	/// The index is loaded before Loader starts, so Load calls made during startup can find their
	/// screenshot records.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		LoadMetadata();

		StartCoroutine(Loader());
	}

	private void Start() {

	}

	/// <summary>
	/// Unknown ids are ignored. A matching record is saved to the index immediately.
	/// </summary>
	public void AddScreenshotViewCount(int screenshotId) {
		Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
		if (screenshot != null) {
			++screenshot.viewCount;
			SaveMetadata();
		}
	}

	public void MarkAllScreenshotsViewed() {
		// Tracks whether any count changed, so the index is rewritten only when something was
		// updated.
		bool saved = false;
		for (int i = 0; i < m_screenshots.Count; ++i) {
			if (m_screenshots[i].viewCount == 0) {
				m_screenshots[i].viewCount = 1;
				saved = true;
			}
		}
		if (saved) {
			SaveMetadata();
		}
	}

	public void TakeScreenshot(Action<int> screenshotTakenCallback, float xOffsetPercentage, CameraTargetCallback mainCameraTargetCallback) {
		CoroutineData coroutineData = new CoroutineData {
			screenshotTakenCallback = screenshotTakenCallback,
			xOffsetPercentage = xOffsetPercentage,
			useQualityThumbnail = false,
			mainCameraTargetCallback = mainCameraTargetCallback,
		};

		// The capture runs over several frames, so the caller receives the new id only through the
		// callback.
		StartCoroutine("ScreenshotCoroutineRenderTexture", coroutineData);
	}

	/// <summary>
	/// Registers the material as a user of the full image. A repeated registration is ignored, and
	/// an id that is not in the index does nothing. If the texture is already loaded it is assigned
	/// now; otherwise Loader assigns it once the file has been read.
	/// </summary>
	public void LoadImage(Material material, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			if (reference.materials.Contains(material)) {
				return;
			}
		} else {
			reference = CreateReference(screenshotId);
			if (reference == null) {
				return;
			}
		}

		reference.materials.Add(material);

		if (reference.image) {
			AssignTexture(material, reference.image);
		}
	}

	/// <summary>
	/// Removes the material's claim and clears its texture even when the id is unknown. Once no
	/// users remain, Loader destroys the image.
	/// </summary>
	public void UnloadImage(Material material, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			reference.materials.Remove(material);
		}

		material.mainTexture = null;
	}

	/// <summary>
	/// Follows the same flow as LoadImage, but uses the thumbnail lists and texture.
	/// </summary>
	public void LoadThumbnailImage(Material material, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			if (reference.thumbnailMaterials.Contains(material)) {
				return;
			}
		} else {
			reference = CreateReference(screenshotId);
			if (reference == null) {
				return;
			}
		}

		reference.thumbnailMaterials.Add(material);

		if (reference.thumbnail) {
			AssignTexture(material, reference.thumbnail);
		}
	}

	public void UnloadThumbnailImage(Material material, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			reference.thumbnailMaterials.Remove(material);
		}

		material.mainTexture = null;
	}

	/// <summary>
	/// UI variant of the material overload. The texture is assigned without the aspect cropping
	/// that materials get.
	/// </summary>
	public void LoadImage(UITexture uiTexture, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			if (reference.uiTextures.Contains(uiTexture)) {
				return;
			}
		} else {
			reference = CreateReference(screenshotId);
			if (reference == null) {
				return;
			}
		}

		reference.uiTextures.Add(uiTexture);

		if (reference.image) {
			AssignTexture(uiTexture, reference.image);
		}
	}

	public void UnloadImage(UITexture uiTexture, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			reference.uiTextures.Remove(uiTexture);
		}

		uiTexture.mainTexture = null;
	}

	public void LoadThumbnailImage(UITexture uiTexture, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			if (reference.thumbnailUITextures.Contains(uiTexture)) {
				return;
			}
		} else {
			reference = CreateReference(screenshotId);
			if (reference == null) {
				return;
			}
		}

		reference.thumbnailUITextures.Add(uiTexture);

		if (reference.thumbnail) {
			AssignTexture(uiTexture, reference.thumbnail);
		}
	}

	public void UnloadThumbnailImage(UITexture uiTexture, int screenshotId) {
		ScreenshotReference reference = FindReference(screenshotId);
		if (reference != null) {
			reference.thumbnailUITextures.Remove(uiTexture);
		}

		uiTexture.mainTexture = null;
	}

	/// <summary>
	/// The files are deleted before the record is removed from m_screenshots, because the path
	/// helpers look up the file names there. In the opposite order, the helpers would return empty
	/// paths and the files would stay on disk.
	/// </summary>
	public void DeleteImage(int screenshotId) {
		Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
		if (screenshot != null) {
			string imagePath = GetImageFullPath(screenshotId);
			if (File.Exists(imagePath)) {
				File.Delete(imagePath);
			}
			string thumbnailImagePath = GetThumbnailImageFullPath(screenshotId);
			if (File.Exists(thumbnailImagePath)) {
				File.Delete(thumbnailImagePath);
			}
			m_screenshots.Remove(screenshot);
			SaveMetadata();
			// Recomputes the largest remaining id, which is 0 when no screenshots are left.
			if (screenshotId == m_recentScreenshotId) {
				m_recentScreenshotId = 0;
				foreach (Screenshot s in m_screenshots) {
					m_recentScreenshotId = Mathf.Max(m_recentScreenshotId, s.screenshotId);
				}
			}
		}
	}

	/// <summary>
	/// Returns an empty string for unknown ids or for records without a name. ShareScreenshot
	/// treats an empty result as nothing to share.
	/// </summary>
	public string GetImageFullPath(int screenshotId) {
		Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
		if (screenshot != null && !string.IsNullOrEmpty(screenshot.imageName)) {
			return BaseScreenshotPath + screenshot.imageName;
		}
		return string.Empty;
	}

	public string GetThumbnailImageFullPath(int screenshotId) {
		Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
		if (screenshot != null && !string.IsNullOrEmpty(screenshot.thumbnailName)) {
			return BaseScreenshotPath + screenshot.thumbnailName;
		}
		return string.Empty;
	}

	public static bool IsSharingAvailable() {
        return false;
    }

	public void ShareScreenshot(int screenshotId) {
        try
        {
            string screenshotToBeShare = ScreenshotManager.Instance.GetImageFullPath(screenshotId);
            if (string.IsNullOrEmpty(screenshotToBeShare))
            {
                return;
            }

            // Hands the translated texts and the file path to the Android share intent. Exceptions
            // are swallowed, so a failed share produces no error.
            EtceteraAndroid.shareWithNativeShareIntent(GUIUtils.GetTermTranslation(this.shareText), GUIUtils.GetTermTranslation(this.shareTitle), GUIUtils.GetTermTranslation(this.shareNativePromptText), screenshotToBeShare);
        }
        catch (Exception)
        {
        }
    }

	/// <summary>
	/// Checks only the in-memory index, not the files on disk.
	/// </summary>
	public bool IsScreenshotReady(int screenshotId) {
		Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
		return screenshot != null;
	}


	private Screenshot FindScreenshot(int screenshotId) {
		for (int i = 0; i < m_screenshots.Count; ++i) {
			if (m_screenshots[i].screenshotId == screenshotId) {
				return m_screenshots[i];
			}
		}
		return null;
	}

	private ScreenshotReference FindReference(int screenshotId) {
		for (int i = 0; i < m_screenshotReferences.Count; ++i) {
			if (m_screenshotReferences[i].screenshotId == screenshotId) {
				return m_screenshotReferences[i];
			}
		}
		return null;
	}

	private ScreenshotReference CreateReference(int screenshotId) {
		Screenshot screenshot = FindScreenshot(screenshotId);
		if (screenshot == null) {
			return null;
		}

		ScreenshotReference reference = new ScreenshotReference(screenshot);
		m_screenshotReferences.Add(reference);
		return reference;
	}

	/// <summary>
	/// Starts from the current Unix time and counts up by one until the id is neither in the index
	/// nor used by an existing image file. Two captures in the same second therefore get
	/// consecutive ids.
	/// </summary>
	private int GetNextScreenshotId() {
		int screenshotId = TimeUtils.GetCurrentUnixTimestamp();
		while (true) {
			string path = BaseScreenshotPath + GetImageName(screenshotId);
			Screenshot screenshot = m_screenshots.Find(s => s.screenshotId == screenshotId);
			if (screenshot == null && !File.Exists(path)) {
				break;
			}
			++screenshotId;
		}

		return screenshotId;
	}

	private IEnumerator ScreenshotCoroutineRenderTexture(CoroutineData coroutineData) {

		CameraTarget target = null;
		if (coroutineData.mainCameraTargetCallback != null) {
			// The camera snaps to the caller's target before the waits and again after them, so
			// the render uses the target pose.
			target = coroutineData.mainCameraTargetCallback();
			MainCamera.Instance.SnapToTemporaryTarget(target);
		}

		yield return 0;

		yield return new WaitForEndOfFrame();

		if (target != null) {
			MainCamera.Instance.SnapToTemporaryTarget(target);
		}

		QualitySettings qualitySettings = HighQualityPhotosEnabled ? highQualitySettings : defaultQualitySettings;
		int captureImageHeight = qualitySettings.imageHight;
		// Keeps the screen's aspect at the chosen height. For example, a 1920x1080 screen with
		// height 1024 gives 1966080/1080 = 1820 by integer division.
		int aspectWidth = (Screen.width * captureImageHeight / Screen.height);

		RenderTexture renderTex = new RenderTexture(aspectWidth, captureImageHeight, 24);
		if (PlatformUtils.IsAntiAliasingSupported()) {
			renderTex.antiAliasing = qualitySettings.antiAliasing;
		}

		RenderTexture oldRenderTex = RenderTexture.active;
		RenderTexture.active = renderTex;

		// The sky camera renders into the texture first, then the main camera renders into the
		// same texture. Each camera's own target is restored afterwards.
		Camera[] cams = new Camera[] {
			SkyDome.Instance.skyCamera,
			MainCamera.Instance.GetComponent<Camera>(),
		};

		foreach (Camera cam in cams) {
			RenderTexture oldTargetTex = cam.targetTexture;
			cam.targetTexture = renderTex;
			cam.Render();
			cam.targetTexture = oldTargetTex;
		}

		// The crop width is aspectRatio times the render height, so height 1024 with ratio 1 gives
		// a width of 1024.
		int imageWidth = Mathf.FloorToInt(renderTex.height * aspectRatio);
		int imageHeight = renderTex.height;
		float xOffset = coroutineData.xOffsetPercentage * renderTex.width;
		Texture2D image = new Texture2D(imageWidth, imageHeight, TextureFormat.RGB24, false);
		// Centers the crop, then shifts it by xOffset. Continuing the example, 1820/2 - 512 = 398
		// with no offset, and the clamp keeps x within 0..796 so the read stays inside the render.
		Rect readRect = new Rect(renderTex.width / 2.0f - imageWidth / 2 + xOffset, 0.0f, imageWidth, imageHeight);
		readRect.x = Mathf.Clamp(readRect.x, 0, renderTex.width - imageWidth);
		image.ReadPixels(readRect, 0, 0);
		image.Apply();

		// The previous render target is restored only after ReadPixels, because ReadPixels reads
		// from the active render texture.
		RenderTexture.active = oldRenderTex;

		if (coroutineData.mainCameraTargetCallback != null) {
			MainCamera.Instance.RevertFromTemporaryTarget();
		}

		Texture2D thumbnail;
		if (coroutineData.useQualityThumbnail) {
			thumbnail = Instantiate(image) as Texture2D;
			TextureScale.Bilinear(thumbnail, thumbnailImageSize, thumbnailImageSize);
		} else {
			// Integer stride between sampled pixels, for example 1024/256 = 4. Each thumbnail
			// pixel copies image pixel (x*4, y*4), so the 256 samples cover positions 0..1020 of
			// the image.
			int thumbnailScaleFactor = Mathf.FloorToInt(qualitySettings.imageHight / thumbnailImageSize);
			thumbnail = new Texture2D(thumbnailImageSize, thumbnailImageSize, TextureFormat.RGB24, false);
			for (int y = 0; y < thumbnail.height; ++y) {
				for (int x = 0; x < thumbnail.width; ++x) {
					thumbnail.SetPixel(x, y, image.GetPixel(x * thumbnailScaleFactor, y * thumbnailScaleFactor));
				}
			}
			thumbnail.Apply();
		}

		int screenshotId = GetNextScreenshotId();
		string imageName = GetImageName(screenshotId);
		string thumbnailName = GetThumbnailImageName(screenshotId);

		// Without a mission instance, the mission name falls back to empty and the score to 0.
		Screenshot screenshot = new Screenshot {
			screenshotId = screenshotId,
			imageName = imageName,
			imageWidth = image.width,
			imageHeight = image.height,
			thumbnailName = thumbnailName,
			thumbnailWidth = thumbnail.width,
			thumbnailHeight = thumbnail.height,
			mission = Mission.Instance ? Mission.Instance.name : string.Empty,
			costume = ItemManager.Instance.GetItemSet("costume").EquippedItem.name,
			score = Mission.Instance ? Mission.Instance.Score : 0,
			viewCount = 0,
		};

		m_screenshots.Add(screenshot);
		// Adds a reference that already holds both textures, so Loader does not read them back
		// from disk while they have users. If they have no users, Loader destroys them on its next
		// pass.
		m_screenshotReferences.Add(new ScreenshotReference(screenshot) {
			image = image,
			thumbnail = thumbnail,
		});

		// Both files are encoded with the JPEG quality from the chosen settings.
		byte[] imageBytes = image.EncodeToJPG(qualitySettings.jpgEncodeQuality);
		byte[] thumbnailBytes = thumbnail.EncodeToJPG(qualitySettings.jpgEncodeQuality);

		File.WriteAllBytes(BaseScreenshotPath + imageName, imageBytes);
		File.WriteAllBytes(BaseScreenshotPath + thumbnailName, thumbnailBytes);

		SaveMetadata();

		Destroy(renderTex);

		// Set after the files and the index have been written, just before the callback receives
		// the same id.
		m_recentScreenshotId = screenshotId;

		if (coroutineData.screenshotTakenCallback != null) {
			coroutineData.screenshotTakenCallback(screenshotId);
		}
	}

	/// <summary>
	/// Replaces the in-memory list only when the index file exists. Rows with id 0 are skipped, and
	/// any exception stops loading silently while keeping the rows already read.
	/// </summary>
	private void LoadMetadata() {
		try {
			string path = GetMetadataPath();
			if (File.Exists(path)) {
				m_screenshots.Clear();

				using (CSVReader reader = new CSVReader(path, false)) {
					while (reader.NextRow()) {
						// The fields must be read in the same column order that SaveMetadata
						// writes.
						Screenshot screenshot = new Screenshot {
							screenshotId = reader.ReadInt(),
							imageName = reader.ReadString(),
							imageWidth = reader.ReadInt(),
							imageHeight = reader.ReadInt(),
							thumbnailName = reader.ReadString(),
							thumbnailWidth = reader.ReadInt(),
							thumbnailHeight = reader.ReadInt(),
							mission = reader.ReadString(),
							costume = reader.ReadString(),
							score = reader.ReadInt(),
							viewCount = reader.ReadInt(),
						};

						if (screenshot.screenshotId != 0) {
							m_screenshots.Add(screenshot);
							m_recentScreenshotId = Mathf.Max(m_recentScreenshotId, screenshot.screenshotId);
						}
					}
				}
			}
		} catch (System.Exception) {
		}
	}

	/// <summary>
	/// Rewrites the whole index from m_screenshots on every call. Write errors are swallowed.
	/// </summary>
	private void SaveMetadata() {
		try {
			string path = GetMetadataPath();
			using (CSVWriter writer = new CSVWriter(path, new string[] {
				"screenshot_id",
				"image_name",
				"image_width",
				"image_height",
				"thumbnail_name",
				"thumbnail_width",
				"thumbnail_height",
				"mission",
				"costume",
				"score",
				"view_count",
			})) {
				foreach (Screenshot screenshot in m_screenshots) {
					writer.WriteInt(screenshot.screenshotId);
					writer.WriteString(screenshot.imageName);
					writer.WriteInt(screenshot.imageWidth);
					writer.WriteInt(screenshot.imageHeight);
					writer.WriteString(screenshot.thumbnailName);
					writer.WriteInt(screenshot.thumbnailWidth);
					writer.WriteInt(screenshot.thumbnailHeight);
					writer.WriteString(screenshot.mission);
					writer.WriteString(screenshot.costume);
					writer.WriteInt(screenshot.score);
					writer.WriteInt(screenshot.viewCount);
					writer.EndRow();
				}
			}
		} catch (System.Exception) {
		}
	}

	/// <summary>
	/// Scales and centers the texture horizontally so that an aspectRatio-wide window shows. For
	/// example, a 2048x1024 texture with ratio 1 gives scale 0.5 and offset 0.25, which shows the
	/// middle half.
	/// </summary>
	private void AssignTexture(Material material, Texture2D texture) {
		material.mainTexture = texture;

		float textureAspect = texture.width / (float)texture.height;
		float textureScaleX = aspectRatio / textureAspect;
		material.mainTextureOffset = new Vector2((1.0f - textureScaleX) * 0.5f, 0.0f);
		material.mainTextureScale = new Vector2(textureScaleX, 1.0f);
	}

	private void AssignTexture(UITexture uiTexture, Texture2D texture) {
		uiTexture.mainTexture = texture;
	}

	/// <summary>
	/// Reads one file through WWW, then stores the texture in the reference and assigns it to every
	/// current user of that kind.
	/// </summary>
	private IEnumerator LoadImage(ScreenshotReference reference, bool isThumbnail) {
		string path = "file://" + BaseScreenshotPath + (isThumbnail ? reference.screenshot.thumbnailName : reference.screenshot.imageName);
		path = "file:///" + BaseScreenshotPath + "/" + (isThumbnail ? reference.screenshot.thumbnailName : reference.screenshot.imageName);
		WWW www = null;
		try {
			 www = new WWW(path);
		}catch (System.Exception) {
		}
		yield return www;

		// LoadImageIntoTexture resizes this texture to match the decoded image.
		Texture2D texture = new Texture2D(4, 4);
		www.LoadImageIntoTexture(texture);
		texture.mipMapBias = -1.0f;

		if (isThumbnail) {
			reference.thumbnail = texture;
		} else {
			reference.image = texture;
		}

		List<Material> materials = isThumbnail ? reference.thumbnailMaterials : reference.materials;
		foreach (Material material in materials) {
			AssignTexture(material, texture);
		}

		List<UITexture> uiTextures = isThumbnail ? reference.thumbnailUITextures : reference.uiTextures;
		foreach (UITexture uiTexture in uiTextures) {
			AssignTexture(uiTexture, texture);
		}
	}

	/// <summary>
	/// Runs every frame for the object's lifetime. Each pass waits for a needed file to finish
	/// loading before moving on, so files load one at a time.
	/// </summary>
	private IEnumerator Loader() {
		while (true) {
			// Check thumbnails first to reduce memory usage.

			for (int i = 0; i < m_screenshotReferences.Count; ++i) {
				ScreenshotReference reference = m_screenshotReferences[i];
				if (reference.thumbnailMaterials.Count > 0 || reference.thumbnailUITextures.Count > 0) {
					if (reference.thumbnail == null) {
						yield return StartCoroutine(LoadImage(reference, true));
					}
				} else if (reference.thumbnail != null) {
					Destroy(reference.thumbnail);
					reference.thumbnail = null;
				}
			}

			// Full images are handled after all thumbnails in the same pass.
			for (int i = 0; i < m_screenshotReferences.Count; ++i) {
				ScreenshotReference reference = m_screenshotReferences[i];
				if (reference.materials.Count > 0 || reference.uiTextures.Count > 0) {
					if (reference.image == null) {
						yield return StartCoroutine(LoadImage(reference, false));
					}
				} else if (reference.image != null) {
					Destroy(reference.image);
					reference.image = null;
				}
			}

			// Removes references that have no textures and no users. The index advances only when
			// nothing is removed, so no entry is skipped.
			for (int i = 0; i < m_screenshotReferences.Count; ) {
				ScreenshotReference reference = m_screenshotReferences[i];
				if (!reference.image && !reference.thumbnail &&	
					reference.materials.Count == 0 && reference.thumbnailMaterials.Count == 0 &&
					reference.uiTextures.Count == 0 && reference.thumbnailUITextures.Count == 0) {
					m_screenshotReferences.RemoveAt(i);
				} else {
					++i;
				}
			}

			yield return null;
		}
	}
}
