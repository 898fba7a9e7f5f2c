using UnityEngine;

/// <summary>
/// The makeup variant a model mesh currently wears.
/// </summary>
public class ModelMakeup : MonoBehaviour
{
	public string[] variantNames = new string[0];
	public int currentVariant = 0;

	public string CurrentVariantName
	{
		get
		{
			if (variantNames == null || currentVariant < 0 || currentVariant >= variantNames.Length)
			{
				return string.Empty;
			}
			return variantNames[currentVariant];
		}
	}
}
