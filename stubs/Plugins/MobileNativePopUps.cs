// Stand-in for the mobile native pop-ups plug-in (MNP, MobileNativeMessage): each pop-up is printed
// and kept while open; the host presses a message's button, which raises OnComplete.
using System;
using UnityEngine;

public static class MNP
{
	/// <summary>The preloader's title and text while it shows, else null.</summary>
	public static string preloader;

	public static void ShowPreloader(string title, string message)
	{
		preloader = title + ": " + message;
		Debug.Log("[popup] preloader " + preloader);
	}

	public static void HidePreloader()
	{
		preloader = null;
		Debug.Log("[popup] preloader hidden");
	}
}

public class MobileNativeMessage
{
	public static List<MobileNativeMessage> open = new List<MobileNativeMessage>();
	public string title, message, button;
	public event Action OnComplete;

	public MobileNativeMessage(string title, string message, string ok)
	{
		this.title = title;
		this.message = message;
		button = ok;
		open.Add(this);
		Debug.Log("[popup] " + title + ": " + message + " [" + ok + "]");
	}

	/// <summary>Presses the button of the oldest open message; false if none is open.</summary>
	public static bool PressButton()
	{
		if (open.Count == 0) return false;
		MobileNativeMessage m = open[0];
		open.RemoveAt(0);
		Debug.Log("[popup] pressed " + m.button);
		if (m.OnComplete != null) m.OnComplete();
		return true;
	}
}
