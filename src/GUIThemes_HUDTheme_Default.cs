/*
 * Styles buttons and labels from ScriptableObject assets. GUIButtonTheme.ApplyToButton takes a
 * button's state plus its disabled and focused flags and picks a sprite name, a content offset, a
 * content scale, a tint colour and a GUILabelTheme. It then passes that label theme to each
 * content label through the ApplyTheme extension. GUILabelTheme holds ten label appearance values
 * that can be captured from, written to or compared with a UILabel.
 */
using UnityEngine;

public class GUIButtonTheme : ScriptableObject
{
	[Header("Normal")]
	public string normalSpriteName;
	public GUILabelTheme normalContentLabelTheme;

	[Header("Pressed")]
	public string pressedSpriteName;
	public GUILabelTheme selectedContentLabelTheme;

	[Header("Normal + Focused")]
	public string normalFocusedSpriteName;
	public GUILabelTheme normalFocusedContentLabelTheme;

	[Header("Pressed + Focused")]
	public string pressedFocusedSpriteName;

	[Header("Normal + Disabled")]
	public string normalDisabledSpriteName;
	[Header("Pressed + Disabled")]
	public string pressedDisabledSpriteName;
	public GUILabelTheme normalDisabledContentLabelTheme;

	[Header("Size and offset")]
	public Vector2 defaultSpriteSize = new Vector2(512, 512);
	public Vector2 pressedContentOffset = new Vector2(0, -15);
	public float pressedScale = 1;
	public float selectedScale = 1;
	public Color normalContentTintColour = Color.white;

	[Header("Selected")]
	public Color selectedContentTintColour = Color.white;
	public Color normalFocusedContentTintColour = Color.white;
	public Color normalDisabledContentTintColour = Color.white;

	/// <summary>
	/// Under touch control, focus is replaced by whether the state is Selected, so a Selected
	/// button gets the focused sprite and Normal or Pressed never do.
	/// </summary>
	public void ApplyToButton(GUIButton button, GUIButton.State state, bool isDisabled, bool isFocused)
	{
		// For touch, we want to skip control scheme
		if (UICamera.currentScheme == UICamera.ControlScheme.Touch)
			isFocused = state == GUIButton.State.Selected;

		// apply highlight?
		if (button.sprite)
		{
			switch (state)
			{
				case GUIButton.State.Normal:
					{
						// Focus wins over disabled, so a focused disabled Normal button shows
						// normalFocusedSpriteName.
						button.sprite.spriteName = isFocused ? normalFocusedSpriteName : isDisabled ? normalDisabledSpriteName : normalSpriteName;
						break;
					}

				case GUIButton.State.Pressed:
					{
						button.sprite.spriteName = isFocused ? pressedFocusedSpriteName : isDisabled ? pressedDisabledSpriteName : pressedSpriteName;
						break;
					}

				case GUIButton.State.Selected:
					{
						// Selected ignores isDisabled and reuses the pressed sprites.
						button.sprite.spriteName = isFocused ? pressedFocusedSpriteName : pressedSpriteName;
						break;
					}
			}

			if (button.content)
			{
				// calculate offset from custom value and sprite dimensions

				Vector3 offset = state == GUIButton.State.Normal ? Vector3.zero : CalculatePressedContentOffset(button.sprite);

				button.content.localPosition = offset;
			}
		}

		// calculate scale from custom value
		if (pressedScale != 1 || selectedScale != 1)
		{
			// This block is skipped when both scale factors are 1, leaving the transform's scale
			// as it was. When the button has content, only the content is scaled; otherwise the
			// whole button is.
			var transform = (button.content ? button.content : button.transform);

			switch (state)
			{
				case GUIButton.State.Normal:
					{
						// Each state sets the scale from InitialLocalScale rather than multiplying
						// the current scale, so repeated state changes do not compound.
						transform.localScale = button.InitialLocalScale;
                        break;
					}
				case GUIButton.State.Pressed:
					{
						transform.localScale = button.InitialLocalScale * pressedScale;
                        break;
					}
				case GUIButton.State.Selected:
					{
						transform.localScale = button.InitialLocalScale * selectedScale;
						break;
					}
			}
		}

		if (button.contentTintWidgets.Length > 0)
		{
			Color contentTintColour = Color.white;

			// Selected always uses its own tint; for other states focus beats disabled, which
			// beats normal.
			if (state == GUIButton.State.Selected)
			{
				contentTintColour = selectedContentTintColour;
			}
			else
			{
				if (isFocused)
				{
					contentTintColour = normalFocusedContentTintColour;
				}
				else if (isDisabled)
				{
					contentTintColour = normalDisabledContentTintColour;
				}
				else
				{
					contentTintColour = normalContentTintColour;
				}
			}

			foreach (var widget in button.contentTintWidgets)
				widget.color = contentTintColour;
		}

		// apply label theme
		if (button.contentLabels.Length > 0)
		{
			GUILabelTheme labelTheme = null;

			// Uses the same precedence as the tint colour above.
			if (state == GUIButton.State.Selected)
			{
				labelTheme = selectedContentLabelTheme;
			}
			else
			{
				if (isFocused)
				{
					labelTheme = normalFocusedContentLabelTheme;
				}
				else if (isDisabled)
				{
					labelTheme = normalDisabledContentLabelTheme;
				}
				else
				{
					labelTheme = normalContentLabelTheme;
				}
			}

			foreach (var label in button.contentLabels)
				label.ApplyTheme(labelTheme);
		}
	}

	/// <summary>
	/// Scales pressedContentOffset by the sprite's size relative to defaultSpriteSize. For example,
	/// a 256x128 sprite with the defaults (512x512 size, offset (0,-15)) gives (0, 128/512 * -15) =
	/// (0, -3.75). Z is always 0.
	/// </summary>
	public Vector3 CalculatePressedContentOffset(UISprite sprite)
	{
		return new Vector3(
			(float)sprite.width / defaultSpriteSize.x * pressedContentOffset.x,
			(float)sprite.height / defaultSpriteSize.y * pressedContentOffset.y);
	}
}

public class GUILabelTheme : ScriptableObject
{
	public UIFont bitmapFont;
	public bool applyGradient;
	public UILabel.Effect effectStyle;
	public int spacingX;
	public int spacingY;

	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.grey;

	public Vector2 effectDistance = new Vector2(2, 2);

	public Color effectColor = Color.black;

	public Color color = Color.white;

	/// <summary>
	/// Captures the same ten fields that ApplyToLabel writes and MatchesLabel compares, so a theme
	/// captured from a label matches that label afterwards.
	/// </summary>
	public void CopyFromLabel(UILabel label)
	{
		bitmapFont = label.bitmapFont;
		applyGradient = label.applyGradient;
		gradientTop = label.gradientTop;
		gradientBottom = label.gradientBottom;
		effectStyle = label.effectStyle;
		effectDistance = label.effectDistance;
		effectColor = label.effectColor;
		color = label.color;
		spacingX = label.spacingX;
		spacingY = label.spacingY;
	}

	public void ApplyToLabel(UILabel label)
	{
		label.bitmapFont = bitmapFont;
		label.applyGradient = applyGradient;
		label.gradientTop = gradientTop;
		label.gradientBottom = gradientBottom;
		label.effectStyle = effectStyle;
		label.effectDistance = effectDistance;
		label.effectColor = effectColor;
		label.color = color;
		label.spacingX = spacingX;
		label.spacingY = spacingY;
	}

	/// <summary>
	/// Uses exact equality on every field, including colours and the effect distance, so any
	/// difference returns false.
	/// </summary>
	public bool MatchesLabel(UILabel label)
	{
		return bitmapFont == label.bitmapFont &&
			applyGradient == label.applyGradient &&
			gradientTop == label.gradientTop &&
			gradientBottom == label.gradientBottom &&
			effectStyle == label.effectStyle &&
			effectDistance == label.effectDistance &&
			effectColor == label.effectColor &&
			color == label.color &&
			spacingX == label.spacingX &&
			spacingY == label.spacingY;
	}


}
