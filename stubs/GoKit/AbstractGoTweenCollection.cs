// Stand-in for GoKit's AbstractGoTweenCollection: a tween made of other tweens.
using System.Collections.Generic;

public abstract class AbstractGoTweenCollection : AbstractGoTween
{
	protected readonly List<AbstractGoTween> m_tweens = new List<AbstractGoTween>();

	public override bool isTargeting(object target)
	{
		foreach (AbstractGoTween tween in m_tweens)
		{
			if (tween.isTargeting(target)) return true;
		}
		return false;
	}
}
