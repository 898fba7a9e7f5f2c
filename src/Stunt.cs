/*
 * Stunt base: subclasses hook events on enable and score through Manager.
 */
using UnityEngine;

public abstract class Stunt : MonoBehaviour
{
	public StuntManager Manager
	{
		get;
		set;
	}

	public virtual void OnReset()
	{
	}

	protected abstract void OnEnable();
	protected abstract void OnDisable();
}
