using UnityEngine;
using System;

namespace I2.Loc
{
	#region COMMON
	[Serializable]
	
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;
		
		public void Execute( UnityEngine.Object Sender = null)
		{
			#if UNITY_EDITOR
			if (!Target && !Application.isPlaying)
			{
				Debug.LogError("There was an error calling EventCallback.\nReference '"+Target+"' is not a Mono Behaviour");
			}
			else
			#endif
			if (Target && Application.isPlaying)
			{
				Target.SendMessage (MethodName, Sender, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;
		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject ("GoogleTranslation");
					go.hideFlags = HideFlags.HideAndDontSave;
					mInstance = go.AddComponent<CoroutineManager> ();
				}
				return mInstance;
			}
		}
	}
	#endregion

}
