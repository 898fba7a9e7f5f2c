// Stand-in for Prime31's EtceteraAndroid plugin: the device's notification cancelling and native share sheet; there is no device here, so calls are only logged.
using System;

public static class EtceteraAndroid
{
	public static void cancelNotification(int notificationId)
	{
		Console.Error.WriteLine("[EtceteraAndroid] cancelNotification " + notificationId);
	}

	public static void cancelAllNotifications()
	{
		Console.Error.WriteLine("[EtceteraAndroid] cancelAllNotifications");
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		Console.Error.WriteLine("[EtceteraAndroid] shareWithNativeShareIntent \"" + subject + "\" " + fullPathToImage);
	}
}
