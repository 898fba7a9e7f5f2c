/*
 * Shows the coin and token balances, each easing toward the saved count at a per-second rate set
 * by the last rain or increase call. Rain calls start the shown count above the saved one, so it
 * counts down over the given duration. Increase calls start it below, so it counts up over
 * increaseDuration while a "+amount" label shows. OnShowing snaps both counts, and OnUpdate moves
 * them each frame.
 */
using UnityEngine;

/// <summary>
/// The hub's coin and token counters. The shown counts run toward the saved ones: a purchase's
/// coin rain counts down from the old balance, a bought pack counts up to the new one.
/// </summary>
public class GUIPiece_HubCoinCount : GUIPiece
{
	public UILabel coinCountLabel;
	public UILabel tokenCountLabel;
	public UILabel coinIncreaseLabel;
	public UILabel tokenIncreaseLabel;
	public GameObject outOfCoinsObject;

	[Tooltip("Seconds a rained coin takes to reach the counter")]
	public float coinRainTravelTime = 0.5f;
	public float increaseDuration = 1.0f;
	public float outOfCoinsDuration = 1.5f;

	private float m_shownCoins;
	private float m_shownTokens;
	/// <summary>
	/// Counts per second; it keeps its last value, so later saved-balance changes also move at this
	/// rate.
	/// </summary>
	private float m_coinRate;
	private float m_tokenRate;
	private float m_outOfCoinsTimer;

	public void RainCoins(int count, float duration)
	{
		m_shownCoins = SaveGameManager.Coins + count;
		// The 0.01 floor avoids dividing by zero; RainCoins(100, 0.5) gives 200 per second.
		m_coinRate = count / Mathf.Max(0.01f, duration);
	}

	public void RainTokens(int count, float duration)
	{
		m_shownTokens = SaveGameManager.Tokens + count;
		m_tokenRate = count / Mathf.Max(0.01f, duration);
	}

	public void ShowCoinIncrease(int amount)
	{
		// Saved 500, amount 50: the shown count starts at 450 and reaches 500 after one second at
		// the default duration.
		m_shownCoins = SaveGameManager.Coins - amount;
		m_coinRate = amount / Mathf.Max(0.01f, increaseDuration);
		SetIncreaseLabel(coinIncreaseLabel, amount);
	}

	public void ShowTokenIncrease(int amount)
	{
		m_shownTokens = SaveGameManager.Tokens - amount;
		m_tokenRate = amount / Mathf.Max(0.01f, increaseDuration);
		SetIncreaseLabel(tokenIncreaseLabel, amount);
	}

	public void ShowOutOfCoins()
	{
		m_outOfCoinsTimer = outOfCoinsDuration;
		if (outOfCoinsObject)
		{
			outOfCoinsObject.SetActive(true);
		}
	}

	private void SetIncreaseLabel(UILabel label, int amount)
	{
		if (label)
		{
			label.text = "+" + amount.ToString("N0");
			label.gameObject.SetActive(true);
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		m_shownCoins = SaveGameManager.Coins;
		m_shownTokens = SaveGameManager.Tokens;
		UpdateLabels();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Unscaled time keeps the counters and timer running while timeScale is zero.
		float deltaTime = Time.unscaledDeltaTime;
		m_shownCoins = MoveToward(m_shownCoins, SaveGameManager.Coins, m_coinRate * deltaTime);
		m_shownTokens = MoveToward(m_shownTokens, SaveGameManager.Tokens, m_tokenRate * deltaTime);
		// Exact equality holds because Mathf.MoveTowards returns the target itself once within one
		// step.
		if (m_shownCoins == SaveGameManager.Coins && coinIncreaseLabel)
		{
			coinIncreaseLabel.gameObject.SetActive(false);
		}
		if (m_shownTokens == SaveGameManager.Tokens && tokenIncreaseLabel)
		{
			tokenIncreaseLabel.gameObject.SetActive(false);
		}
		if (m_outOfCoinsTimer > 0f)
		{
			m_outOfCoinsTimer -= deltaTime;
			if (m_outOfCoinsTimer <= 0f && outOfCoinsObject)
			{
				outOfCoinsObject.SetActive(false);
			}
		}
		UpdateLabels();
	}

	/// <summary>
	/// A counter with no running change snaps to the saved count.
	/// </summary>
	private static float MoveToward(float shown, int target, float step)
	{
		// A rate of zero (no call yet) or below zero, as from a negative count, lands here.
		if (step <= 0f)
		{
			return target;
		}
		return Mathf.MoveTowards(shown, target, step);
	}

	private void UpdateLabels()
	{
		if (coinCountLabel)
		{
			// Shown counts are fractional mid-animation, so they are rounded for display.
			coinCountLabel.text = Mathf.RoundToInt(m_shownCoins).ToString("N0");
		}
		if (tokenCountLabel)
		{
			tokenCountLabel.text = Mathf.RoundToInt(m_shownTokens).ToString("N0");
		}
	}
}
