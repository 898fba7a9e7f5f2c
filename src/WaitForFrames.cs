using UnityEngine;

/// <summary>
/// Yield instruction that waits the given number of frames.
/// </summary>
public class WaitForFrames : CustomYieldInstruction
{
	private int m_endFrame;

	public WaitForFrames(int frameCount)
	{
		m_endFrame = Time.frameCount + frameCount;
	}

	public override bool keepWaiting
	{
		get { return Time.frameCount < m_endFrame; }
	}
}
