/*
 * Shows three frame-rate readings: an average over fixed intervals, the rate of the current frame
 * and a smoothed rate.
 */
using UnityEngine;

public class GUIPiece_DebugProfiling : GUIPiece {
	public UILabel accumulationLabel;
	public UILabel instantLabel;
	public UILabel lowpassLabel;
	
	public float accumulationInterval = 0.5f;
	public float lowpassSamples = 15;
	
	private int m_accumulatedFrameCount;
	private float m_accumulationTimeRemaining;
	private float m_accumulationFPS;
	
	private float m_lowpassFrameDuration;
	
	protected override void OnEnable() {
		base.OnEnable();
		
		m_accumulatedFrameCount = 0;
		m_accumulationTimeRemaining = accumulationInterval;
		m_accumulationFPS = 0;
		
		m_lowpassFrameDuration = 0;
	}
	
	private void LateUpdate() {
		float frameDuration = Time.unscaledDeltaTime;
		// Frames of near-zero length are skipped, which keeps 1/frameDuration finite.
		if (frameDuration > Mathf.Epsilon) {
			m_accumulationTimeRemaining -= frameDuration;
			m_accumulatedFrameCount += 1;
			
			if (m_accumulationTimeRemaining <= 0) {
				// Divides by the real elapsed time, because the remaining time has gone below
				// zero; for example, an interval of 0.5 with 31 frames and -0.02 remaining gives
				// 31 / 0.52 ≈ 59.62.
				m_accumulationFPS = m_accumulatedFrameCount / (accumulationInterval - m_accumulationTimeRemaining);
				
				m_accumulationTimeRemaining = accumulationInterval;
				m_accumulatedFrameCount = 0;
				
				accumulationLabel.text = string.Format("{0:F2}", m_accumulationFPS);
			}
			
			// A moving average that weights each new frame by 1/lowpassSamples. Because it starts
			// from 0 after OnEnable, early readings run high: a first 0.016 s frame gives about
			// 0.00107 s, or roughly 937 FPS.
			m_lowpassFrameDuration = ((m_lowpassFrameDuration * (lowpassSamples - 1)) + frameDuration) / lowpassSamples; 
			
			float instantFPS = 1.0f / frameDuration;
			float averageFPS = m_lowpassFrameDuration > Mathf.Epsilon ? 1.0f / m_lowpassFrameDuration : 0.0f;
			
			instantLabel.text = string.Format("{0:F2}", instantFPS);
			lowpassLabel.text = string.Format("{0:F2}", averageFPS);
		}
	}
}
