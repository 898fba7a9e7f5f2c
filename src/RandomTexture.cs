/*
 * Assigns a random texture to this renderer's material on each enable.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour
{
	public Texture2D[] textures;

	private void OnEnable()
	{
		GetComponent<Renderer>().material.mainTexture = textures[Random.Range(0, textures.Length)];
	}
}
