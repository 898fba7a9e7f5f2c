/*
 * Shows a floating stunt label (name, point value, optional flame icon) and animates its points
 * into the score. Setup stops any running animation and delivers a still-pending callback from the
 * previous use. It then lays out the text and flame and punches the name's scale. AnimateMoveUp
 * shifts the label when another stunt stacks on it. AnimateAddPoints holds, fades the name, shows
 * the combo total, slides and fades the score, then fires the points callback and
 * FinishedAnimating. The callback is cleared after one call, and OnDisable delivers it if still
 * pending.
 */
using UnityEngine;
using System;
using System.Collections;
using I2.Loc;

public class GUIGameScoreStunt : MonoBehaviour
{
	/// <summary>
	/// Scale given to the whole label in Setup; AnimateAddPointsInternal brings it to 1.
	/// </summary>
	public float baseStartScale = 0.75f;
	
	public UILabel nameText;

	public Color nameTextColour = Color.yellow;
	
	public Transform nameTextScalePivot;
		
	public float nameTextStartScale = 0.75f;

	public UILabel scoreText;
	
	public Color scoreTextColour = Color.white;

	public UISprite flameSprite;

	public string[] flameLevelSpriteNames;
	
	/// <summary>
	/// Flame x is this value minus the name's printed width. For example, a 120-wide name with -80
	/// puts the flame at x = -200.
	/// </summary>
	public int flameSpriteNameOffset = -80;
	
	public int Points { get; private set; }
	
	public int Combo { get; private set; }
	
	public bool ShortAndSweet { get; set; }
	
	public PointsAddedCallbackDelgate Callback { get; private set; }
	
	public Action<GUIGameScoreStunt> FinishedAnimating;
	
	private bool m_hasMovedUp = false;

	private string m_stuntName;
	
	public void Setup(int points, int combo, string stuntName, bool ignited, PointsAddedCallbackDelgate callback)
	{
		// Stopping the coroutine and flushing the old callback first means a reused label still
		// reports its previous points before Points, Combo and Callback are overwritten.
		StopAllCoroutines();
		PointsAdded();
		Go.killAllTweensWithTarget(nameText);
		Go.killAllTweensWithTarget(scoreText);
		Go.killAllTweensWithTarget(scoreText.transform);
		transform.localScale = Vector3.one * baseStartScale;
		
		Go.killAllTweensWithTarget(transform);
		
		m_hasMovedUp = false;
		Points = points;
		Combo = combo;
		ShortAndSweet = false;
		Callback = callback;

		nameText.enabled = true;
		nameText.color = nameTextColour;
		GUIUtils.SetTerm(nameText, stuntName);
		m_stuntName = stuntName;

		float offset = flameSpriteNameOffset - nameText.printedSize.x;
		// When the camera is flipped horizontally the offset is mirrored, so the flame stays on
		// the same side of the text.
		if (MainCamera.Instance.FlipHorizontal)
		{
			offset = -offset;
		}
		flameSprite.transform.localPosition = new Vector3(offset, 0.0f);

		nameTextScalePivot.localScale = Vector3.one * nameTextStartScale;
		Go.killAllTweensWithTarget(nameTextScalePivot);

		scoreText.enabled = true;
		scoreText.color = scoreTextColour;
		scoreText.text = string.Format("+{0:N0}", points);
		scoreText.transform.localPosition = Vector3.zero;
		
		if (ignited)
		{
			FlamePowerup.Level ignitionLevel = (Player.Instance && Player.Instance.FlamePowerup) ? Player.Instance.FlamePowerup.IgnitionLevel : FlamePowerup.Level.None;
			// IgnitionLevel minus one, clamped into the array. With three names, a level value
			// below 1 picks the first and one above 3 picks the last.
			flameSprite.spriteName = flameLevelSpriteNames[Mathf.Clamp((int)ignitionLevel - 1, 0, flameLevelSpriteNames.Length - 1)];
			flameSprite.enabled = true;
		}
		else
		{
			flameSprite.enabled = false;
		}

		m_hasMovedUp = false;
		Go.to(nameTextScalePivot, 0.5f, new GoTweenConfig()
			.setEaseType(GoEaseType.ElasticPunch)
			.scale(1.25f));
	}

	public void AnimateMoveUp(int spacing)
	{
		Go.to(transform, 0.4f, new GoTweenConfig()
			.setEaseType(GoEaseType.QuintOut)
			.localPosition(new Vector3(0, spacing), true));
		m_hasMovedUp = true;
	}
	
	public void AnimateAddPoints()
	{
		StartCoroutine(AnimateAddPointsInternal());
	}
	
	public IEnumerator AnimateAddPointsInternal()
	{
		// A label that moved up is tweened back to full scale. Otherwise it snaps to 1 and the
		// name's punch is restarted.
		if (m_hasMovedUp)
		{
			Go.to(transform, 0.5f, new GoTweenConfig()
				.setEaseType(GoEaseType.QuintOut)
				.scale(1));
		}
		else
		{
			transform.localScale = Vector3.one;
			nameTextScalePivot.localScale = Vector3.one;
			Go.killAllTweensWithTarget(nameTextScalePivot);

			Go.to(nameTextScalePivot, 0.5f, new GoTweenConfig()
				.setEaseType(GoEaseType.ElasticPunch)
				.scale(1.25f));
		}
		
		// ShortAndSweet skips the one-second hold. The loop measures Time.time, so the hold
		// follows scaled time.
		float duration = ShortAndSweet ? 0 : 1.0f;
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			yield return null;
		}
		
		Color nameTextEndColour = nameTextColour;
		nameTextEndColour.a = 0.0f;
		Go.to(nameText, 0.5f, new GoTweenConfig()
		    .setEaseType(GoEaseType.QuintOut)
			.colorProp("color", nameTextEndColour));
		
		// With a combo the shown total becomes points times combo, e.g. 250 × 3 shows +750.
		// Otherwise the +points text from Setup stays.
		if (Combo > 1)
		{
			scoreText.text = string.Format("+{0:N0}", Points * Combo);
		}
					
		Color scoreTextEndColour = scoreTextColour;
		scoreTextEndColour.a = 0.0f;
		
		Go.to(scoreText.transform, 0.4f, new GoTweenConfig()
			.setEaseType(GoEaseType.QuintOut)
			.localPosition(new Vector3(0, 80), true));
		Go.to(scoreText, 0.4f, new GoTweenConfig()
			.setEaseType(GoEaseType.QuintOut)
			.colorProp("color", scoreTextEndColour));
		
		// The points callback fires 0.1 s into the 0.4 s fade, then FinishedAnimating follows 0.3
		// s later. FinishedAnimating is invoked without a null check, so it must be assigned
		// before AnimateAddPoints.
		yield return new WaitForSeconds(0.1f);
		
		PointsAdded();
		
		yield return new WaitForSeconds(0.3f);
		
		FinishedAnimating(this);
	}
	
	/// <summary>
	/// Clearing Callback after the call makes later calls no-ops until the next Setup.
	/// </summary>
	private void PointsAdded()
	{
		if (Callback != null)
		{
			Callback(Points, Combo);
			Callback = null;
		}
	}

	private void OnLanguageChanged()
	{
		GUIUtils.SetTerm(nameText, m_stuntName);

		// The flame is hidden rather than repositioned; its x offset was computed from the old
		// printed width.
		if (flameSprite.enabled)
		{
			flameSprite.enabled = false;
		}
	}
	
	private void OnEnable()
	{
		LocManager.LanguageChanged += OnLanguageChanged;
	}
	
	private void OnDisable()
	{
		// Once the application has quit, the pending points are not delivered.
		if (!GameManager.HasApplicationQuit)
		{
			PointsAdded();
		}

		nameText.enabled = false;
		scoreText.enabled = false;
		
		Go.killAllTweensWithTarget(transform);
		Go.killAllTweensWithTarget(nameText);
		Go.killAllTweensWithTarget(nameText.transform);
		Go.killAllTweensWithTarget(scoreText);
		Go.killAllTweensWithTarget(scoreText.transform);
		
		StopAllCoroutines();

		LocManager.LanguageChanged -= OnLanguageChanged;
	}
	
	/// <summary>
	/// Receives the base points and the combo separately, not their product.
	/// </summary>
	public delegate void PointsAddedCallbackDelgate(int points, int combo);
}
