// Stand-in for NGUI's TweenHeight: tweens the height of the widget on its object between from and to.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	UIWidget m_widget;

	UIWidget cachedWidget
	{
		get
		{
			if (m_widget == null) m_widget = GetComponent<UIWidget>();
			return m_widget;
		}
	}

	public int value
	{
		get { return cachedWidget != null ? cachedWidget.height : 0; }
		set { if (cachedWidget != null) cachedWidget.height = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}
}
