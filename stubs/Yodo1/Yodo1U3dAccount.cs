// Stand-in for the publisher SDK's Yodo1U3dAccount: player reporting and channel sign-in, which always fails here (there is no account service).
using UnityEngine;

public static class Yodo1U3dAccount
{
	public static void SubmitUser(Yodo1U3dUser user)
	{
		Yodo1U3dSDKCallbacks.Log("SubmitUser playerId=" + user.PlayerId);
	}

	/// <summary>
	/// The sign-in answer arrives on a later frame as the device SDK sends it: the message
	/// QQAndWechatLoginCallback with "fail" to the game's objects.
	/// </summary>
	public static void Login(Yodo1U3dConstants.LoginType loginType, string extra)
	{
		Yodo1U3dSDKCallbacks.Log("Login " + loginType + " -> fail");
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			foreach (GameObject go in new System.Collections.Generic.List<GameObject>(EngineLoop.AllGameObjects))
			{
				if (go != null)
				{
					go.SendMessage("QQAndWechatLoginCallback", "fail", SendMessageOptions.DontRequireReceiver);
				}
			}
		});
	}

	public static void Logout()
	{
		Yodo1U3dSDKCallbacks.Log("Logout");
	}
}
