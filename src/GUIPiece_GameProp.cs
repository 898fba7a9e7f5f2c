/*
 * Shows the in-game row of booster buttons built from the mission's starting boosters and lets the
 * player use one or buy more. InstanteUseProp creates the elements, Refresh syncs them with the
 * boosters and picks the one to mark with a guide icon, and ClickBooster either uses a booster
 * through UseBooster and UseProp or opens the buy piece with game time paused. A small state
 * machine ticked from OnUpdate moves between Hidden and Showing based on mission and screen state.
 * TargertUsed and m_hasSelectedBooster are shared by these paths, and m_hasSelectedBooster blocks
 * further clicks until no Item_Booster instance remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GUIPiece_GameProp : GUIPiece
{
public GUIElementList boosterList;
public GUITransition transition;

/// <summary>
/// Set when a booster is used; while true ClickBooster ignores clicks, and the Showing state clears
/// it once Item_Booster.Instance is gone.
/// </summary>
private bool m_hasSelectedBooster;
/// <summary>
/// Becomes true once ShowGuidIcon has run; while false, Refresh keeps re-picking guidBooster.
/// </summary>
private bool showGuidIcon = false;

/// <summary>
/// Element marked by the guide head icon: the one with the largest CurrentCount seen in Refresh.
/// </summary>
private GUIElement_GameBooster guidBooster;

private float m_autoHideTime;
private float duration =0.08f;
private float autoHideDelay =2; 
private Vector3 ShowPos = Vector3.zero;
private Vector3 ShowUpPos = new Vector3(0, -0, 0);
//Has been used
private Dictionary<string, bool> TargertUsed = new Dictionary<string, bool>();

	private SimpleStateMachine<State> m_stateMachine = new SimpleStateMachine<State>();


    private enum State
    {
		Hidden,
		Showing,
		ShowingGameOver,
		ShowingCycle,
		ShowingChallengeList,
        ShowingBooster,
	}

private bool AutoGameStarted
{
	get { return Mission.Instance.StartAutomatically; }
}

/// <summary>
/// True while the pause or death screen is open; the Showing state then falls back to Hidden.
/// </summary>
private bool ShouldCycle
{
	get
	{
		return
            GUIScreen.Get<GUIScreen_GamePause>().IsOpen ||
			GUIScreen.Get<GUIScreen_GameDead>().IsOpen;
	}
}

	public override bool OnBack()
	{
			Hide();
 
		return true;
	}


/// <summary>
/// The dictionary is cleared first, so this booster ends up as the only entry, marked used; then
/// every element is rebuilt and resynced.
/// </summary>
public void UseTarget(Item_Booster booster)
{
	m_hasSelectedBooster = true;
	TargertUsed.Clear();
		//check if the target has been used
		if(TargertUsed.ContainsKey(booster.name))
		{
			TargertUsed[booster.name] =true;
		}
		else
		{
			TargertUsed.Add(booster.name,true);	
		}
		boosterList.ClearElements();
		InstanteUseProp();
		Refresh();
}
/// <summary>
/// Forgets all used flags and rebuilds the booster elements from scratch.
/// </summary>
public void ReSetTargetUesd()
{
	TargertUsed.Clear();
	boosterList.ClearElements();
	InstanteUseProp();
	Refresh();
}
protected override void Awake()
{
	base.Awake();
    
	// OnUpdate ticks the state machine, which reports through this callback.
	m_stateMachine.StateUpdated = OnStateUpdated;
}

protected override void Start()
{
	base.Start();

	m_stateMachine.SetState(State.Hidden, false);
}

protected override void OnUpdate()
{
	base.OnUpdate();
	m_stateMachine.UpdateState();
}
protected override void OnShowing()
{
	base.OnShowing();

	m_autoHideTime = autoHideDelay;
	showGuidIcon = false;

	Refresh();
}
/// <summary>
/// Matches each starting booster to its element by IconName, so a booster with no matching element
/// (such as the skipped coin magnet) is tracked in TargertUsed but gets no guide icon. A booster
/// absent from TargertUsed is added as unused; one marked used is removed, so the next Refresh
/// re-adds it as unused.
/// </summary>
public void Refresh()
{
       List<Item_Booster> boosters = Mission.Instance.startingBoosters;
   if (boosters != null)
   {
	foreach (Item_Booster booster in boosters)
        {

           GUIElement_GameBooster boosterElement = boosterList.FindElement<GUIElement_GameBooster>(
				m => { return (m.BoosterItem.IconName == booster.IconName);});

			
			if (boosterElement != null)
			{
				boosterElement.BoosterItem = booster;
			}
			if(!TargertUsed.ContainsKey(booster.name))
			{
				TargertUsed.Add(booster.name,false);
			}			
			else
			{
				if(TargertUsed[booster.name])
				{
					TargertUsed.Remove(booster.name);
				}
			}

			if (boosterElement == null)
			{
				continue;
			}

			boosterElement.headIcon.SetActive(false);

			// Until the guide icon is shown, guidBooster moves to the element with the higher
			// CurrentCount: with counts 2 then 5, the second wins. Each later comparison schedules
			// ShowGuidIcon 10 seconds ahead through MonoBehaviour.Invoke.
			if (!showGuidIcon)
			{
				if (!guidBooster)
				{
					guidBooster = boosterElement;
				}
				else
				{
					if (boosterElement.BoosterItem.CurrentCount > guidBooster.BoosterItem.CurrentCount)
					{
						guidBooster = boosterElement;
					}

					Invoke("ShowGuidIcon", 10);
				}
			}
 		}
   }
// With no elements left, the dictionary is reset and the piece hides itself.
if( boosterList.ElementCount >0 )
       {
			boosterList.UpdateElementPositions();
   }
else
{
	TargertUsed.Clear();
	Hide();
}
}
void InstanteUseProp()
{
	List<Item_Booster> boosters = Mission.Instance.startingBoosters;
	if (boosters != null)
	{
		foreach (Item_Booster booster in boosters)
		{
			// The coin magnet gets no button; the name comparison ignores case under the current
			// culture.
			if(booster.name.Equals("Item_Booster_CoinMagnet",StringComparison.CurrentCultureIgnoreCase))
			{
				continue;
			}
			GUIElement_GameBooster boosterElement = boosterList.AddElement<GUIElement_GameBooster>();
			boosterElement.transform.localScale = new Vector3(0.7f,0.7f);
			boosterElement.BoosterItem = booster;
			boosterElement.button.Clicked = ClickBooster;

			// Gives the icon a rotation tween that Shake later turns on and off.
			AddRotation(boosterElement.iconSprite.gameObject);
		}
	}
}

public void ResumeGame()
{
        // Restores normal speed under the same key that ClickBooster uses to freeze time when it
        // opens the buy piece.
        TimeScaleManager.SetTimeScale("buyProp_pause", 1);
}
private void ClickBooster(GUIButton button)
{
	if (button == null)	
    {
		return;
	}

       GUIElement_GameBooster booster = boosterList.FindElement<GUIElement_GameBooster>(
        e => e.button == button);

   if (booster == null)
   {
       return;
   }

   // Ignore clicks while a previously used booster is still active.
   if (m_hasSelectedBooster)
   {
       return;
   }


	if (booster.BoosterItem.CurrentCount > 0)
	{
		UseBooster(booster.BoosterItem);
		Yodo1DataAnalytics.TalkingDataOnUse(booster.BoosterItem.name, 1,booster.BoosterItem.CoinCost);
		Refresh();
	}
	else
	{
		// Out of stock: open the buy piece for this booster, pause game time, and hide the pause
		// toggle and score; CallRefresh lets the buy piece resync this row afterwards.
		GUIPiece_BuyProp buyProp = GUIPiece.Get<GUIPiece_BuyProp>();
		if(buyProp!=null)
		{
			buyProp.Show(string.Empty);
			buyProp.Init(booster.BoosterItem);

			buyProp.CallRefreshBack = this.CallRefresh;
            TimeScaleManager.SetTimeScale("buyProp_pause", 0);

			GUIPiece.Get<GUIPiece_GamePauseToggle>().Hide();
			GUIPiece.Get<GUIPiece_GameScore>().Hide();
			// Re-shows the score piece at the end of the current frame.
			StartCoroutine(WaitReShow());
		}
	}
    guidBooster.headIcon.SetActive(false);
}

IEnumerator WaitReShow()
{
	yield return new WaitForEndOfFrame();
	GUIPiece.Get<GUIPiece_GameScore>().Show(string.Empty);
}

void CallRefresh(Item_Booster booster)
{
	Refresh();
}

/// <summary>
/// Locks further clicks, consumes the booster through UseProp, tells the mission which booster was
/// chosen and shows the active-booster piece.
/// </summary>
private void UseBooster(Item_Booster booster)
{
	 m_hasSelectedBooster = true;
	Yodo1SDKManager.EventWithJson("USE_ITEM_PLAYING",booster.DisplayName);
	 UseProp(booster);
	Mission.Instance.SelectStartingBooster(booster);
	GUIPiece.Get<GUIPiece_GameBooster>().Show(string.Empty);
}


/// <summary>
/// Hidden hides the transition and waits for the mission to be running or stopped. Showing hides
/// the piece when the mission ends or the game over or rank screen opens. It drops back to Hidden
/// while any listed overlay is open, and otherwise shows the row.
/// </summary>
private void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
{
	GUIPiece_GameChallengeList challengeList = GUIPiece.Get<GUIPiece_GameChallengeList>();

	switch (state)
	{
		case State.Hidden:

			transition.Hide();

			if (Mission.Instance.IsRunningOrStopped)
			{
				m_stateMachine.SetState(State.Showing, false);
			}

			break;

		case State.Showing:

			if (!Mission.Instance.IsRunningOrStopped ||
				GUIScreen.Get<GUIScreen_GameOver>().IsOpen ||
				GUIScreen.Get<GUIScreen_Rank>().IsOpen)
			{
				Hide();
			}
			else if (!challengeList.IsShowingList && !ShouldCycle &&
                     !GUIPiece.Get<GUIPiece_GameBooster>().IsShowing &&
                     !GUIScreen.Get<GUIScreen_GameRestart>().IsOpen &&
					 !GUIScreen.Get<GUIScreen_Rank>().IsOpen &&
					! GUIScreen.Get<GUIScreen_GamePhoto>().IsOpen &&
					! GUIScreen.Get<GUIScreen_GameLoad>().IsOpen &&
                     !GUIPiece.Get<GUIPiece_GameNetPoints>().IsShowing &&
                     !GUIScreen.Get<GUIScreen_HubShop>().IsOpen&&
                     !GUIScreen.Get<GUIScreen_HubMainMissions>().IsOpen) {
                
				// The used booster has finished, so clicks are allowed again and the elements are
				// resynced.
				if (!Item_Booster.Instance && m_hasSelectedBooster)
				{
					m_hasSelectedBooster = false;
					Refresh();
				}
				transition.showPos = ShowPos;
				// ShowUpPos is used unless the challenge list shows progress while the coin count
				// blocks auto show.
				if (!challengeList.IsShowingProgress || !GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow)
				{
					transition.showPos = ShowUpPos;
				}
			
				// Icons wobble while the threat notification is visible.
				Shake(GUIPiece.Get<GUIPiece_GameNotification>().threatVisibleTransition.IsShowing);
				transition.Show();
			}
			else
			{
				m_stateMachine.SetState(State.Hidden, false);
			}

			break;
	}
}
 /// <summary>
 /// Spawns the booster, removes one from the saved inventory, raises Item_Booster.Used and flags
 /// the booster in TargertUsed if Refresh already tracks it.
 /// </summary>
 private void UseProp(Item_Booster booster)
        {
    	Item_Booster.Instantiate(booster);
        SaveGameManager.ConsumeItem(booster.name, 1);
    
        if (Item_Booster.Used != null)
        {
            Item_Booster.Used(booster);
        }
		//Check if the target used
		if(TargertUsed.ContainsKey(booster.name))
		{
			TargertUsed[booster.name] =true;
		}

    }

void AddRotation(GameObject go)
{
	// Ping-pongs the icon between 15 and 1 degrees around Z, taking 0.08 seconds per swing; a
	// non-positive duration would snap to the end pose and stop.
	TweenRotation tween = UITweener.Begin<TweenRotation>(go, duration );

	tween.from = new Vector3(0,0,15);
	tween.to = new Vector3(0,0,1);
	tween.style = UITweener.Style.PingPong; 
	if (duration <= 0f)
	{
		tween.Sample(1f, true);
		tween.enabled = false;
	}
}

public void Shake(bool act)
{
	if(boosterList.ElementCount >0)
	{
		boosterList.ForEachElement<GUIElement_GameBooster>(e => 
			{

				e.iconSprite.GetComponent<TweenRotation>().enabled = act;

		});
	}
	
}

/// <summary>
/// Called through Invoke from Refresh; after this runs, Refresh stops re-picking the guide element.
/// </summary>
void ShowGuidIcon()
{
	guidBooster.headIcon.SetActive(true);
	showGuidIcon = true;
}

}
