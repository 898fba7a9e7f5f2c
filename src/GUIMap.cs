/*
 * Cross-fades a map material between location textures. SetLocation finds a location by name and
 * puts the previous texture in _MainTex and the new one in _OtherTex. It then snaps _Ratio to 1 or
 * restarts a timer that Update eases from 0 to 1 in unscaled time. A location sharing the current
 * texture changes nothing but still returns its config; an unknown name returns null.
 */
using System;
using UnityEngine;

public class GUIMap : MonoBehaviour
{
	[Serializable]
	public class LocationConfig
	{
		public string name;
		public string labelNodeName;
		public string cameraNodeName;
		public string cameraZoomNodeName;
		public Texture mapTexture;
	}
		
	public LocationConfig[] locations;
	
	public Material mapMaterial;
	
	public GoEaseType mapTextureTransitionEaseType = GoEaseType.SineInOut;
	
	public float mapTextureTransitionDuration = 0.5f;

	private Texture m_lastMapTexture;
	
	private Texture m_currentMapTexture;
	
	private float m_transitionTimer;
	
	private float m_transitionDuration;

	public LocationConfig SetLocation(string locationName, bool snap)
	{		
		LocationConfig location = ListUtils.Find(locations, l => l.name == locationName);
		if (location == null)
		{
			return null;
		}
		
		if (location.mapTexture != m_currentMapTexture)
		{
			m_lastMapTexture = m_currentMapTexture;
			m_currentMapTexture = location.mapTexture;
			
			mapMaterial.SetTexture("_MainTex", m_lastMapTexture);
			mapMaterial.SetTexture("_OtherTex", m_currentMapTexture);

			if (snap)
			{
				// A zero duration also stops Update from driving a transition that was still
				// running.
				m_transitionDuration = 0;
				mapMaterial.SetFloat("_Ratio", 1);
			}
			else
			{
				mapMaterial.SetFloat("_Ratio", 0);
				m_transitionTimer = 0;
				m_transitionDuration = mapTextureTransitionDuration;
			}
		}

		return location;
	}
	
	private void Update()
	{
		if (m_transitionTimer < m_transitionDuration)
		{
			// Min clamps the timer so the last step sets the ratio to exactly 1 and the loop
			// stops.
			m_transitionTimer = Mathf.Min(m_transitionDuration, m_transitionTimer + Time.unscaledDeltaTime);
			
			float ratio = MathUtils.Ease(0.0f, 1.0f, mapTextureTransitionEaseType, m_transitionTimer, m_transitionDuration);
			mapMaterial.SetFloat("_Ratio", ratio);
		}
	}

	private void Awake()
	{
		// Needs at least one location; the map starts on the first one's texture.
		m_currentMapTexture = locations[0].mapTexture;
		mapMaterial.SetTexture("_MainTex", m_currentMapTexture);
		mapMaterial.SetFloat("_Ratio", 0);
	}
}	
