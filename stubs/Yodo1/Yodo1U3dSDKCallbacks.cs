// Stand-in for the publisher SDK's callback object: answers from the (absent) device SDK reach the game on a later frame, as they do from the device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Yodo1U3dSDKCallbacks : MonoBehaviour
{
	static Yodo1U3dSDKCallbacks s_instance;

	readonly Queue<Action> m_pending = new Queue<Action>();

	/// <summary>
	/// Queues an answer; it runs during the next frame's update.
	/// </summary>
	public static void Post(Action answer)
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("Yodo1U3dSDK");
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<Yodo1U3dSDKCallbacks>();
		}
		s_instance.m_pending.Enqueue(answer);
	}

	void Update()
	{
		int count = m_pending.Count;
		for (int i = 0; i < count; i++)
		{
			m_pending.Dequeue()();
		}
	}

	public static void Log(string message)
	{
		Console.Error.WriteLine("[Yodo1] " + message);
	}
}
