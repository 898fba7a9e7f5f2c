/*
 * Requests the server's Unix time into networkTime; a result that is not a boxed double fails the
 * cast and aborts with UnexpectedResponse.
 */
using System;


public class OnlineTask_NetworkTime : OnlineTask
{

	public double networkTime;

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.NetworkTime; } }

	public override string Url { get { return "/getUnixTime"; } }

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			double resultRank = (double)ResultObj;

			networkTime = resultRank;


			Finish();
		}
		catch (Exception)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}
}
