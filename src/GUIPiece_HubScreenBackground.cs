/*
 * Manages the hub's full-screen backgrounds, each a named entry with its own transition, optional
 * overlay widget and particle systems. ShowBackground swaps the current entry and raises
 * BackgroundHiding and BackgroundShowing with the entry names. OnUpdate turns off world rendering
 * on MainCamera once the current transition is fully shown. EnableWorldRenderingAndHide turns
 * world drawing back on, then waits a few frames before hiding the piece.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIPiece_HubScreenBackground : GUIPiece
{
	[Serializable]
	public class Background
	{
		public string name;
		public GUITransition transition;
		public UIWidget screenOverlay;
		public ParticleSystem[] particles;
	}

	public Renderer crossFadeBackground;
	public List<Background> backgrounds = new List<Background>();

	public Action<string> BackgroundShowing;
	public Action<string> BackgroundHiding;

	private Background m_currentBackground;
	/// <summary>
	/// Frames left before OnUpdate calls Hide; 0 means no hide is pending.
	/// </summary>
	private int m_hideDelayFrameCount;
	private int HideWaitFrameCount = 3;

	public bool IsTransitioning
	{
		// Reports a transition while a hide countdown is running or while the current background's
		// transition is still animating.
		get
		{
			if (m_hideDelayFrameCount > 0)
			{
				return true;
			}

			if (m_currentBackground != null)
			{
				return m_currentBackground.transition.IsTransitioning;
			}
			return false;
		}
	}

	public void EnableWorldRenderingAndHide()
	{
		MainCamera.Instance.IsDrawingEnabled = true;
		// With HideWaitFrameCount at 3, the count drops to 2, 1 and 0 on the next three updates,
		// and Hide runs on the third.
		m_hideDelayFrameCount = HideWaitFrameCount;
	}

	private void EnableParticles(ParticleSystem particles)
	{
		particles.enableEmission = true;
	}

	private void ClearParticles(ParticleSystem particles)
	{
		particles.enableEmission = false;
		particles.Clear();
	}

	public void ShowBackground( string backgroundName, bool snap)
	{
		Background background = backgrounds.Find(delegate(Background b)
		{
			return b.name == backgroundName;
		});

		if (background == null)
		{
			// An unknown name falls back to the first entry; with an empty list this index throws.
			background = backgrounds[0];
		}

		// Asking for the background already shown does nothing, so the snap flag is ignored in
		// that case.
		if (background != m_currentBackground)
		{
			if (!IsShowing)
			{
				Show();
			}

			if (m_currentBackground != null)
			{
				if (BackgroundHiding != null)
				{
					BackgroundHiding(m_currentBackground.name);
				}

				if (snap)
				{
					m_currentBackground.transition.SnapHide();
				}
				else
				{
					// The animated hide enables the cross-fade renderer, and OnUpdate disables it
					// again once the new background is fully shown.
					m_currentBackground.transition.Hide();

					//Some scenes do not support MRT (Such as some android phones), 
					//then this crossFadeBackground will be used for fake MRT blend effect
					crossFadeBackground.enabled = true;
				}

				ListUtils.ForEach(m_currentBackground.particles, ClearParticles);
			}

			m_currentBackground = background;

			if (snap)
			{
				m_currentBackground.transition.SnapShow();
				// A snap shows the new background at once, so world drawing can stop immediately
				// instead of waiting for OnUpdate.
				MainCamera.Instance.IsDrawingEnabled = false;
			}
			else
			{
				m_currentBackground.transition.Show();
			}

			if (m_currentBackground.screenOverlay)
			{
				// Killing running tweens first stops an earlier fade from HideCurrentScreenOverlay
				// from overriding the alpha reset to 1.
				Go.killAllTweensWithTarget(m_currentBackground.screenOverlay);
				m_currentBackground.screenOverlay.alpha = 1;
			}

			ListUtils.ForEach(m_currentBackground.particles, EnableParticles);

			if (BackgroundShowing != null)
			{
				BackgroundShowing(m_currentBackground.name);
			}
		}
	}

	public void HideCurrentScreenOverlay(float duration)
	{
		if (m_currentBackground != null 
		    && m_currentBackground.screenOverlay)
		{
			Go.killAllTweensWithTarget(m_currentBackground.screenOverlay);
			// Fades the overlay alpha to 0 over the given duration with a QuintOut ease, after
			// cancelling any fade already running on it.
			Go.to(m_currentBackground.screenOverlay, duration, new GoTweenConfig().floatProp("alpha", 0) .setEaseType(GoEaseType.QuintOut));	
		}
	}
	
	public void ShowCurrentScreenOverlay(float duration)
 	{
		if (m_currentBackground != null 
		    && m_currentBackground.screenOverlay)
		{
			Go.killAllTweensWithTarget(m_currentBackground.screenOverlay);
			Go.to(m_currentBackground.screenOverlay, duration, new GoTweenConfig().floatProp("alpha", 1) .setEaseType(GoEaseType.QuintOut));
			
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		// Showing cancels any hide countdown still pending from EnableWorldRenderingAndHide.
		m_hideDelayFrameCount = 0;
	}

	protected override void OnHiding()
	{
		base.OnHiding();

		if (m_currentBackground != null)
		{
			ListUtils.ForEach(m_currentBackground.particles, ClearParticles);

			if (BackgroundHiding != null)
			{
				BackgroundHiding(m_currentBackground.name);
			}

			// Particles are cleared and the hiding event is raised before the current background
			// is dropped, so listeners still receive its name.
			m_currentBackground = null;
		}

		//Ensure world is being rendered when hiding background
		//Since fade background may not be ready yet.
		MainCamera.Instance.IsDrawingEnabled = true;
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		m_currentBackground = null;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (m_hideDelayFrameCount > 0)
		{
			// The pre-decrement makes Hide run on the update where the count reaches zero.
			if (--m_hideDelayFrameCount == 0)
			{
				Hide();
			}
		}
		else if (m_currentBackground != null
		         && m_currentBackground.transition.IsShown)
		{
			// This runs on every frame while the background is fully shown, keeping world drawing
			// and the cross-fade renderer switched off.
			MainCamera.Instance.IsDrawingEnabled = false;

			//Some scenes do not support MRT (Such as some android phones), 
			//then this crossFadeBackground will be used for fake MRT blend effect
			crossFadeBackground.enabled = false;
		}
	}
}
