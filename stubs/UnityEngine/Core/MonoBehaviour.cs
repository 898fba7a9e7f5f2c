// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, the base of scripts (coroutines, Invoke timers).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// <summary>Starts the coroutine method of this name (taking no argument or one).</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Lifecycle.FindMessageMethod(GetType(), methodName, value);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)Lifecycle.Call(this, method, value);
			if (routine == null)
				return null;
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, routine, null, null); }
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, null, null, methodName); }
		public void StopAllCoroutines() { Coroutine.StopAll(this); }

		// ---- Invoke timers (scaled time) ----

		public void Invoke(string methodName, float time) { Invoker.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invoker.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Invoker.Cancel(this, methodName); }
	}
}
