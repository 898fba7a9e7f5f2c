/*
 * Shows a booster icon and progress bar during play, for either the active booster item or the
 * player's limited time to live. Each update moves the bar and tweens it upward so it clears
 * whichever challenge-list or coin-count display is on screen. It hides itself once neither source
 * remains.
 */
using UnityEngine;

public class GUIPiece_GameBooster : GUIPiece {
	public UISprite iconSprite;
	public UISprite barSprite;
	
	public Transform offsetNode;
	
	public float defaultOffset = 200f;
	public float offsetPadding = 60f;
	public float challengeListProgressOffset = 150f;
	public float coinCountOffset = 150f;
	public float pauseOffset = 200f;
	
	private float m_targetOffset;
	
	/// <summary>
	/// True when a booster has progress above zero or the player has time to live.
	/// </summary>
	public bool ShouldShow {
		get {
			if (Item_Booster.Instance && Item_Booster.Instance.CurrentProgress > 0) {
				return true;
			}
			
			if (Player.Instance && Player.Instance.HasTimeToLive) {
				return true;
			}
			
			return false;
		}
	}
	
	public void ShowIfNeeded() {
		if (ShouldShow) {
			Show();
		}
	}
	
	private void UpdateOffset() {
		float targetOffset = defaultOffset;
		
		if (GUIScreen.Get<GUIScreen_GamePause>().IsOpen) {
		}
		
		var challengeList = GUIPiece.Get<GUIPiece_GameChallengeList>();
		if (challengeList.IsShowingList) {
			// Only one of the list, progress or coin offsets is added; for example, a default of
			// 200, padding of 180 and a list 300 high give 680.
			targetOffset += challengeList.listWindow.height + offsetPadding;
		} else if (challengeList.IsShowingProgress) {
			targetOffset += challengeListProgressOffset;
		} else {
            var coinCount = GUIPiece.Get<GUIPiece_GameCoinCount>();
            if (coinCount.IsShowingCoinsOrTokens)
            {
                targetOffset += coinCountOffset;
            }
		}
		
		// Tweens only when the target changes, and first kills any running tween on the node so
		// two moves do not compete.
		if (m_targetOffset != targetOffset) {
			m_targetOffset = targetOffset;
			
			Go.killAllTweensWithTarget(offsetNode);
		
			Go.to(offsetNode, 0.5f, new GoTweenConfig().localPosition(new Vector3(0, m_targetOffset), false).setEaseType(GoEaseType.QuintOut));
		}
	}
	
	protected void UpdateIcon() {
		if (Item_Booster.Instance) {
			iconSprite.spriteName = Item_Booster.Instance.IconName;
		} else if (Player.Instance && Player.Instance.HasTimeToLive) {
			iconSprite.spriteName = Player.Instance.ModelIconName;
		} else {
		}
	}
	
	protected override void OnShowing() {
		UpdateIcon();

		m_targetOffset = defaultOffset;
		offsetNode.localPosition = new Vector3(0, defaultOffset);
        // Overwrites the inspector padding each time the piece is shown.
        offsetPadding = 180f;
        
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		UpdateOffset();
		
		if (Item_Booster.Instance) {
			barSprite.fillAmount = Item_Booster.Instance.CurrentProgress;
			
			iconSprite.spriteName = Item_Booster.Instance.IconName;
			
			UpdateOffset();
		} else if (Player.Instance && Player.Instance.HasTimeToLive) {
			barSprite.fillAmount = Player.Instance.TimeToLiveRatio;
			
			iconSprite.spriteName = Player.Instance.ModelIconName;
			
			UpdateOffset();
		} else {
			// Hide moves the state to Hiding, so OnUpdate stops running until the next Show.
			Hide();
		}
	}
}
