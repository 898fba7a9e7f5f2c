using UnityEngine;

/// <summary>
/// The test FinderByIteration applies to each node it walks.
/// </summary>
public interface IFinderByIteration
{
	bool isVaild(Transform node);
}
