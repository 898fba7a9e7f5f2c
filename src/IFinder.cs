using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A search under a root transform that appends what it finds to findResult.
/// </summary>
public interface IFinder
{
	void Find(Transform root, List<Transform> findResult);
}
