// Stand-in for SocialConnector (the phone's share sheet): Share prints
// `[share] TEXT | URL | IMAGEPATH` (newlines in TEXT as spaces), and on the next frame the person has
// shared to Twitter: Callback(true, ActivityType.Twitter, "Twitter").
using System;
using UnityEngine;

public static class SocialConnector
{
	public enum ActivityType
	{
		Twitter,
		Facebook,
		Line,
		Mail,
		Other,
	}

	public static Action<bool, ActivityType, string> Callback;

	public static void Share(string text, string url = null, string imagePath = null)
	{
		string line = (text ?? "").Replace("\r\n", " ").Replace('\n', ' ');
		Engine.Say("[share] " + line + " | " + url + " | " + imagePath);
		Engine.Later(() =>
		{
			if (Callback != null) Callback(true, ActivityType.Twitter, ActivityType.Twitter.ToString());
		});
	}

	internal static void ResetState() { Callback = null; }
}
