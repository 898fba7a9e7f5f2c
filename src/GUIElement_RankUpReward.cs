/*
 * A rank-up reward card that starts face down and flips to reveal its title, subtitle and optional
 * 3D model. Setup resets it to the Back state, with the pivot turned 180° on Y and the back
 * container showing, and snaps the appear transition hidden. BeginAppear plays the appear effect
 * and transition, BeginHover starts the idle hover, and BeginFlip (also triggered by flipButton)
 * starts the flip. Update animates the flip in real time through FlipToFrontStart, FlipToFrontEnd
 * and Front, and swaps to the front face at 90°. OnDisable despawns the spawned effects and
 * destroys the model.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIElement_RankUpReward : GUIElement_Base
{
	public GameObject frontContainer;
	public GameObject backContainer;
	public UIWidget background;
	public UIWidget modelNode;
	public UILabel titleLabel;
	public UILabel subtitleLabel;
	public UIWidget appearEffectNode;
	public GameObject appearEffect;
	public GUITransition appearTransition;
	public GameObject flipEffectBackground;
	public UIWidget flipEffectBackgroundNode;
	public GameObject flipEffectForeground;
	public UIWidget flipEffectForegroundNode;
	public Transform flipPivot;
	public Hover hoverNode;
	public GUIButton flipButton;
	public float flipDuration = 0.35f;

	//Private
	private State m_state;
	/// <summary>
	/// The model instance is created by Setup and destroyed in OnDisable.
	/// </summary>
	private GUIModel m_modelInstance;

	private bool m_isFlipComplete;
	private float m_flipStartTime;

	/// <summary>
	/// True only once the flip has fully reached Front.
	/// </summary>
	public bool IsFlipComplete
	{
		get { return m_state == State.Front; }
	}

	/// <summary>
	/// Effect instances spawned by this card, returned to Pool in OnDisable.
	/// </summary>
	List<GameObject> m_activeEffects = new List<GameObject>();

	public void Setup(string title, string subtitle, GUIModel modelPrefab)
	{

		titleLabel.text = title;

		if (!string.IsNullOrEmpty(subtitle))
		{
			subtitleLabel.text = subtitle;
			subtitleLabel.enabled = true;
		}
		else
		{
			subtitleLabel.enabled = false;
		}

		if (modelPrefab)
		{
			// The model stays instantiated under modelNode with effects and look-at off until the
			// flip reveals it.
			m_modelInstance = modelPrefab.Instantiate(modelNode, true);
			m_modelInstance.SetEffectsEnabled(false);
			m_modelInstance.SetLookAtEnabled(false);
		}

		if (hoverNode)
		{
			hoverNode.enabled = false;
		   // Killing the hover tweens leaves the hover node still after Setup.
		   Go.killAllTweensWithTarget(hoverNode.transform);
		}
		
		// A 180° turn on Y shows the back face.
		flipPivot.localRotation = Quaternion.Euler(new Vector3(0, 180));
		frontContainer.SetActive(false);
		backContainer.SetActive(true);
		m_state = State.Back;
		
		appearTransition.SnapHide();
	}

	public void BeginHover()
	{
		if (hoverNode)
		{
			hoverNode.enabled = true;
			Go.killAllTweensWithTarget(hoverNode.transform);
		}
	}

	public void BeginAppear()
	{
		if (appearEffect && appearEffectNode)
		{
			m_activeEffects.Add(GUIUtils.Instantiate(appearEffect, appearEffectNode, true, false));
		}

		appearTransition.Show();
	}
	
	/// <summary>
	/// A flip starts only from Back, so repeated calls during a flip or after it do nothing.
	/// </summary>
	public void BeginFlip()
	{
		if (m_state == State.Back)
		{
			// Enable the effects
			if (flipEffectBackground && flipEffectBackgroundNode)
			{
				m_activeEffects.Add(GUIUtils.Instantiate(flipEffectBackground, flipEffectBackgroundNode, false, false));
			}

			if (flipEffectForeground && flipEffectForegroundNode)
			{
				m_activeEffects.Add(GUIUtils.Instantiate(flipEffectForeground, flipEffectForegroundNode, true, false));
			}

			if (hoverNode)
			{
				hoverNode.enabled = false;
			   Go.killAllTweensWithTarget(hoverNode.transform);

				// Eases the hover node back to its rest position over the length of the flip.
				Go.to(hoverNode.transform, flipDuration, new GoTweenConfig().localPosition(Vector3.zero));
			}

			// Real time is used, so the flip runs at the same speed whatever the time scale.
			m_flipStartTime = Time.realtimeSinceStartup;
			m_state = State.FlipToFrontStart;
		}
	}

	void Update()
	{
		if (m_state == State.Back || m_state == State.Front)
		{
			return;
		}

		// Progress is clamped to 1. Example: 0.175 s into a 0.35 s flip gives a ratio of 0.5 and
		// an angle of 90°.
		float flipRatio = Mathf.Min(1.0f, (Time.realtimeSinceStartup - m_flipStartTime) / flipDuration);
		float angle = CalculateFlipAngle(flipRatio);

		switch (m_state)
		{
			case State.FlipToFrontStart:
			{
				// At 90° the card is edge-on, so swapping containers here hides the change of
				// face. The model's rotation is reset and its effects are turned on.
				if (angle >= 90f)
				{
					m_state = State.FlipToFrontEnd;
					frontContainer.SetActive(true);
					backContainer.SetActive(false);

					if (m_modelInstance)
					{
						m_modelInstance.transform.localRotation = Quaternion.identity;
						m_modelInstance.SetEffectsEnabled(true);
					}

					flipPivot.localRotation = Quaternion.Euler(0.0f, 180.0f + angle, 0.0f);
				}
				else
				{
					flipPivot.localRotation = Quaternion.Euler(0.0f, 180.0f + angle, 0.0f);
				}

				break;
			}

			case State.FlipToFrontEnd:
			{
				// At 180° the rotation reaches 360°, which is set as identity; the card is then in
				// Front and Update stops animating.
				if (angle >= 180f)
				{
					m_state = State.Front;
					flipPivot.localRotation = Quaternion.identity;
				}
				else
				{
					flipPivot.localRotation = Quaternion.Euler(0.0f, 180.0f + angle, 0.0f);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Quadratic ease-in-out from 0° to 180°. Ratio 0.25 gives 0.5, squared 0.25, halved 0.125, so
	/// 22.5°. Ratio 0.5 gives 90°. Ratio 0.75 gives 1 - 0.5 = 0.5, squared 0.25, then 0.5 + 0.75 ×
	/// 0.5 = 0.875, so 157.5°. Ratio 1 gives 180°.
	/// </summary>
	static float CalculateFlipAngle(float flipRatio)
	{
		if (flipRatio < 0.5f)
		{
			flipRatio *= 2;
			flipRatio *= flipRatio;
			flipRatio *= 0.5f;
		}
		else
		{
			flipRatio = 1 - ((flipRatio - 0.5f) * 2f);
			flipRatio *= flipRatio;
			flipRatio = 0.5f + (1 - flipRatio) * 0.5f;
		}

		return flipRatio * 180f;
	}

	private void OnFlipButtonClicked(GUIButton button)
	{
		BeginFlip();
	}
	
	private enum State
	{
		Back,
		FlipToFrontStart,
		FlipToFrontEnd,
		Front,
	}

	void Awake()
	{
		flipButton.Clicked += OnFlipButtonClicked;
	}

	void OnDisable()
	{
		// The card has no model after being disabled until Setup runs again.
		m_activeEffects.ForEach(e => Pool.Despawn(e));
		m_activeEffects.Clear();

		if (m_modelInstance)
		{
			Destroy(m_modelInstance.gameObject);
			m_modelInstance = null;
		}
	}
}
