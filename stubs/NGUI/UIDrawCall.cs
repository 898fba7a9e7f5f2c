// Stand-in for NGUI's UIDrawCall: only its Clipping modes, which panels hold.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}
}
