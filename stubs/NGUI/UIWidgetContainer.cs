// Stand-in for NGUI's UIWidgetContainer: the base of the layout containers (UIGrid, UITable).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
