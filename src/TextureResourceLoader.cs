using UnityEngine;

/// <summary>
/// Loads the texture named by TextureName from the resources into the UITexture on this object;
/// an empty name releases it.
/// </summary>
public class TextureResourceLoader : MonoBehaviour
{
	public string resourcePath = "Textures/";
	public UITexture uiTexture;

	string m_textureName = string.Empty;
	Texture m_texture;

	public string TextureName
	{
		get { return m_textureName; }
		set
		{
			string textureName = value ?? string.Empty;
			if (textureName == m_textureName && (m_texture != null || textureName.Length == 0))
			{
				return;
			}
			m_textureName = textureName;
			m_texture = textureName.Length > 0 ? Resources.Load<Texture>(resourcePath + textureName) : null;
			UITexture target = uiTexture ? uiTexture : GetComponent<UITexture>();
			if (target)
			{
				target.mainTexture = m_texture;
			}
		}
	}

	public bool IsLoaded
	{
		get { return m_texture != null; }
	}
}
