// Stand-in for NGUI's UIFont: a bitmap font reference that labels and label themes hold.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
