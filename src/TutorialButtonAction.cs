/// <summary>
/// What the button on a tutorial page leads to.
/// </summary>
public enum TutorialButtonAction
{
	None,
	ShowWorldMap,
	ShowProfile,
	ShowShopBoosters,
	ShowPhotos
}
