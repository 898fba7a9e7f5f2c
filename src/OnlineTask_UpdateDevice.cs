/*
 * Posts the current localization language code together with whatever
 * NotificationManager.AppendDeviceData adds to the same table.
 */
using System.Collections;


public class OnlineTask_UpdateDevice : OnlineTask
{

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.UpdateDevice; } }

	public override string Url { get { return "/device/update"; } }

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		postData["language"] = I2.Loc.LocalizationManager.CurrentLanguageCode;
		NotificationManager.AppendDeviceData(postData);
		return postData;
	}
}
