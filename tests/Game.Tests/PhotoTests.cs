/*
 * Tests the photo album: taking trick shots, the image and thumbnail files they write, and the
 * index rows read back after a restart. It also covers the order of the album list, swipe
 * navigation with view counts, deletion, and id choice when old files are left on disk. The last
 * test covers share rewards. TakePhoto and OpenAlbum give every test the same way to take a photo
 * and open the album.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PhotoTests
{
	static ScreenshotManager Photos { get { return ScreenshotManager.Instance; } }

	/// <summary>A trick shot of the current view; returns the new photo's id.</summary>
	static int TakePhoto()
	{
		int count = Photos.ScreenshotCount;
		TrickShotManager.Instance.TakeTrickShot(false);
		// A count above the earlier one shows the capture has finished; the recent id is then
		// taken as the new photo's id.
		GameFixture.RunUntil(() => Photos.ScreenshotCount > count, 30);
		return Photos.RecentScreenshotId;
	}

	static GUIScreen_HubPhotos OpenAlbum()
	{
		GUIScreen_HubPhotos album = GUIScreen.Get<GUIScreen_HubPhotos>();
		// The album opens through the hub's transition screen; the wait ends only once the large
		// photo texture has loaded.
		GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(album, "photos");
		GameFixture.RunUntil(() => album.IsOpen && album.photo.mainTexture != null, 300);
		EngineLoop.RunFrames(30);
		return album;
	}

	static int ThumbnailId(GUIScreen_HubPhotos album, int index)
	{
		return album.photoList.GetElementAt<GUIElement_HubPhotoThumbnail>(index).ScreenshotId;
	}

	static Vector2 JpegSize(string path)
	{
		// The 4x4 size is only a start, because LoadImage resizes the texture to the decoded file.
		Texture2D texture = new Texture2D(4, 4);
		Assert.True(texture.LoadImage(File.ReadAllBytes(path)));
		return new Vector2(texture.width, texture.height);
	}

	[Fact]
	public void APhotoOfARunIsSavedWithItsThumbnailAndIndexRowAndTheAlbumListsItAfterARestart()
	{
		GameFixture.Start();
		int id = TakePhoto();
		Assert.Contains(id, Mission.Instance.ScreenshotIds);
		Assert.Equal(new Vector2(1024, 1024), JpegSize(Photos.GetImageFullPath(id)));
		// The full image is 1024 square and the thumbnail is 256 square.
		Assert.Equal(new Vector2(256, 256), JpegSize(Photos.GetThumbnailImageFullPath(id)));
		string mission = Mission.Instance.name;

		// Restarting on the same folder checks that the index row was saved along with the
		// mission, the costume worn and a view count of zero.
		GameFixture.Start(GameFixture.DataPath);
		ScreenshotManager.Screenshot row = Assert.Single(Photos.Screenshots);
		Assert.Equal(id, row.screenshotId);
		Assert.Equal(mission, row.mission);
		Assert.Equal(ItemManager.Instance.GetItemSet("costume").EquippedItem.name, row.costume);
		Assert.Equal(0, row.viewCount);

		GUIScreen_HubPhotos album = OpenAlbum();
		Assert.Equal(1, album.photoList.ElementCount);
		Assert.Equal(id, ThumbnailId(album, 0));
		// Opening the album shows the first photo, which raises its view count from 0 to 1.
		Assert.Equal(1, row.viewCount);
	}

	[Fact]
	public void TheAlbumListsTheNewestFirstAndASwipeShowsTheNext()
	{
		GameFixture.Start();
		int older = TakePhoto();
		int newer = TakePhoto();
		GUIScreen_HubPhotos album = OpenAlbum();
		// The newest photo is listed first, and the first element is selected when the album
		// opens.
		Assert.Equal(newer, ThumbnailId(album, 0));
		Assert.Equal(older, ThumbnailId(album, 1));
		Assert.Equal(0, album.SelectedIndex);

		GameObject photo = album.photoTouchInteraction.gameObject;
		UICamera.Notify(photo, "OnPress", true);
		// A drag of -700 in x is a swipe to the left, which moves to the next photo and counts a
		// view of it.
		UICamera.Notify(photo, "OnDrag", new Vector2(-700f, 0f));
		UICamera.Notify(photo, "OnPress", false);
		GameFixture.RunUntil(() => album.SelectedIndex == 1, 120);
		Assert.Equal(1, Photos.Screenshots.Find(s => s.screenshotId == older).viewCount);
	}

	[Fact]
	public void DeletingAPhotoWithConfirmationRemovesItsFilesAndRow()
	{
		GameFixture.Start();
		int kept = TakePhoto();
		int deleted = TakePhoto();
		string image = Photos.GetImageFullPath(deleted);
		string thumbnail = Photos.GetThumbnailImageFullPath(deleted);
		GUIScreen_HubPhotos album = OpenAlbum();

		// The delete button toggles (its handler reads IsSelected); the start's scene leaves it plain.
		album.deleteButton.toggleMode = GUIButton.ToggleMode.Toggle;
		UICamera.Click(album.deleteButton.gameObject);
		EngineLoop.RunFrames(10);
		Assert.True(album.deletePopup.IsShowing);
		UICamera.Click(album.deleteConfirmButton.gameObject);
		EngineLoop.RunFrames(30);

		Assert.False(File.Exists(image));
		Assert.False(File.Exists(thumbnail));
		Assert.Equal(1, album.photoList.ElementCount);
		Assert.Equal(kept, ThumbnailId(album, 0));
		GameFixture.Start(GameFixture.DataPath);
		Assert.Equal(kept, Assert.Single(Photos.Screenshots).screenshotId);
	}

	[Fact]
	public void DeletingTheNewestMakesTheNewestLeftTheRecentPhoto()
	{
		GameFixture.Start();
		int first = TakePhoto();
		int second = TakePhoto();
		int third = TakePhoto();
		// The index keeps its rows in any order; here the newest comes first.
		Photos.Screenshots.Reverse();

		// With the rows reversed, the recent id has to be found from what is left and not just
		// from the last row.
		Photos.DeleteImage(third);
		Assert.Equal(second, Photos.RecentScreenshotId);
	}

	[Fact]
	public void ANewPhotoSkipsAnIdWhoseFileIsLeftOnDisk()
	{
		GameFixture.Start();
		var orphans = new List<string>();
		int now = TimeUtils.GetCurrentUnixTimestamp();
		for (int id = now; id < now + 5; ++id)
		{
			// The ids are padded to ten digits, in the same pattern as the photo files, so the
			// next five ids from now already have a file on disk.
			string path = Path.Combine(GameFixture.DataPath, "ski_safari_2_screenshot_" + id.ToString("D10") + ".jpg");
			File.WriteAllText(path, "orphan");
			orphans.Add(path);
		}

		int photo = TakePhoto();
		// The new photo's id must be past every occupied id, and the files that were there already
		// must be left unchanged.
		Assert.True(photo >= now + 5);
		Assert.All(orphans, path => Assert.Equal("orphan", File.ReadAllText(path)));
	}

	[Fact]
	public void AShareThatFailsPaysNothingAndTheFirstShareThatSucceedsPaysOnce()
	{
		GameFixture.Start();
		TakePhoto();
		GUIScreen_HubPhotos album = OpenAlbum();
		int tokens = SaveGameManager.Tokens;

		// The SDK reports the QQ share as failed.
		UICamera.Click(album.shareQqButton.gameObject);
		EngineLoop.RunFrames(60);
		Assert.Equal(tokens, SaveGameManager.Tokens);
		Assert.Equal(0, SaveGameManager.IsFristShare);

		// The SDK's answer for a share that went through, twice.
		Yodo1SDKManager.instance.ShareCallback(true);
		EngineLoop.RunFrames(60);
		Yodo1SDKManager.instance.ShareCallback(true);
		EngineLoop.RunFrames(60);
		// Two successful share answers pay 50 tokens only once, and the first-share flag is set to
		// 1.
		Assert.Equal(tokens + 50, SaveGameManager.Tokens);
		Assert.Equal(1, SaveGameManager.IsFristShare);
	}
}
