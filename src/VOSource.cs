using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's voice: the sounds it says for each voice event.
/// </summary>
public class VOSource : MonoBehaviour
{
	[Serializable]
	public class VOEventData
	{
		public VOEvent voEvent;
		public float chance = 1f;
		public Sound[] sounds = new Sound[0];
	}

	[Serializable]
	public class VOEventDataList
	{
		public List<VOEventData> events = new List<VOEventData>();

		public VOEventData GetVOEventData(VOEvent voEvent)
		{
			return events.Find(e => e.voEvent == voEvent);
		}
	}

	public VOEventDataList voEvents = new VOEventDataList();

	/// <summary>
	/// Says one of the event's sounds, with the event's chance unless the chance is ignored.
	/// </summary>
	public void Say(VOEvent voEvent, bool ignoreChance)
	{
		VOEventData data = voEvents.GetVOEventData(voEvent);
		if (data == null || data.sounds == null || data.sounds.Length == 0 || !SoundManager.Instance)
		{
			return;
		}
		if (!ignoreChance && UnityEngine.Random.value > data.chance)
		{
			return;
		}
		SoundManager.Instance.PlayRandomSound(data.sounds, SoundGroup.UI);
	}
}
