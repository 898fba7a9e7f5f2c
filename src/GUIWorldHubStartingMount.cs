/*
 * Holds references to a model renderer and a button, with no behaviour of its own.
 */
using UnityEngine;

public class GUIWorldHubStartingMount : MonoBehaviour
{
	public ModelRenderer modelRenderer;
	public GUIButton button;
}
