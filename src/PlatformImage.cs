/*
 * Loads a named texture into a material's main texture when the component is enabled, and unloads
 * the material's texture when it is disabled.
 */
using UnityEngine;

public class PlatformImage : MonoBehaviour 
{
	public Material material;
	public string testImageName;
	public string iOSImageName;
	public string googlePlayImageName; 
	public string amazonImageName;
	public string nookImageName;

	private string GetImageName()
	{
		return testImageName;
	}

	private void OnEnable()
	{
		string textureName = GetImageName();
		// A null or empty name skips loading and leaves the material's current texture in place.
		if (!string.IsNullOrEmpty(textureName))
		{
			material.mainTexture = AssetManager.LoadAsset<Texture>(textureName, true);
		}
	}

	private void OnDisable()
	{
		AssetManager.UnloadTexture(material);
	}
}
