// Stand-in for the Android host's platform and billing bridge: records every event sent and answers callbacks at once with Answer.
using System.Collections.Generic;
using UnityEngine;

public class MegaAPIBridge : MonoBehaviour
{
	public delegate void MegaAPIEventResponse(string eventID, string response);

	// Every event sent, in order.
	public static List<string> SentEvents = new List<string>();

	// What callbacks get. Purchases stay unpaid: only a test's own call may set "success".
	public static string Answer = "failure";

	public static void sendAndroidEvent(string eventID)
	{
		sendAndroidEvent(eventID, null);
	}

	public static void sendAndroidEvent(string eventID, MegaAPIEventResponse cb)
	{
		SentEvents.Add(eventID);
		if (cb != null)
		{
			cb(eventID, Answer);
		}
	}

	public static void Reset()
	{
		SentEvents.Clear();
		Answer = "failure";
	}
}
