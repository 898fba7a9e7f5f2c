/*
 * On enable, shows StuntManager's max combo and enables one fill renderer chosen by its fill
 * ratio. That renderer is textured for the current difficulty, and the addon object shows only on
 * Hard.
 */
using UnityEngine;

public class GUIMaxCombo : MonoBehaviour
{
	public UILabel comboMaxLabel;

	public Renderer[] comboFillRenderers;

	public Texture easyComboFillTexture;

	public Texture hardComboFillTexture;

	public GameObject hardComboAddonObject;

	public void Refresh()
	{
		int maxCombo = Singleton<StuntManager>.Instance.MaxCombo;
		comboMaxLabel.text = maxCombo.ToString();

		float fillRatio = Singleton<StuntManager>.Instance.MaxComboFillRatio;
		// Expects a ratio in 0..1. With 5 renderers, 0.6 gives floor(0.6 × 4) = 2, and 1 gives the
		// last index.
		int rendererIndex = Mathf.FloorToInt(fillRatio * (comboFillRenderers.Length - 1));
		for (int rendererIdx = 0; rendererIdx < comboFillRenderers.Length; rendererIdx++)
		{
			comboFillRenderers[rendererIdx].enabled = (rendererIdx == rendererIndex);
		}

		Difficulty difficulty = Singleton<RankManager>.Instance.CurrentDifficulty;
		// Any difficulty other than Easy gets the hard texture.
		comboFillRenderers[rendererIndex].material.mainTexture = (difficulty == Difficulty.Easy ? easyComboFillTexture : hardComboFillTexture);

		hardComboAddonObject.SetActive(difficulty == Difficulty.Hard);
	}

	private void OnEnable()
	{
		Refresh();
	}
}
