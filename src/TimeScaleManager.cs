/*
 * Combines named time-scale requests. Each id keeps its latest value clamped to 0..1, and
 * Time.timeScale becomes the lowest value, or 1 when there are no requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeScaleManager : Singleton<TimeScaleManager> {

	public Dictionary<string, float> m_requests = new Dictionary<string, float>();

	public static void SetTimeScale(string requestId, float timeScale) {
		Singleton<TimeScaleManager>.Instance.m_requests[requestId] = Mathf.Clamp01(timeScale);
		Singleton<TimeScaleManager>.Instance.UpdateTimeScale();
	}

	private void Start() {

	}

	public static void Reset() {
		Singleton<TimeScaleManager>.Instance.m_requests.Clear();
		Singleton<TimeScaleManager>.Instance.UpdateTimeScale();
	}

	/// <summary>
	/// For example, requests of 0.5 and 0.2 give a scale of 0.2. Reset empties the map, so the
	/// scale returns to 1.
	/// </summary>
	private void UpdateTimeScale() {
		float targetTimeScale = 1.0f;
		foreach (KeyValuePair<string, float> pair in m_requests) {
			targetTimeScale = Mathf.Min(pair.Value, targetTimeScale);
		}
		Time.timeScale = targetTimeScale;
	}

	protected override void Awake() {
		base.Awake();
	}
}
