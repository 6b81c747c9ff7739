// Stand-in for the Etcetera plug-in: native alerts, the review prompt and sharing.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	// The alert on screen, null when none.
	public static (string Title, string Message, string Positive, string Negative)? OpenAlert;
	public static readonly List<(string Subject, string Text)> Shares = new List<(string Subject, string Text)>();
	public static int ReviewRequests;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		OpenAlert = (title, message, positiveButton, negativeButton);
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void askForReview(string title, string message)
	{
		ReviewRequests++;
		Console.WriteLine("[alert] review prompt: " + title + " " + message);
	}

	public static void share(string subject, string text)
	{
		Shares.Add((subject, text));
		Console.WriteLine("[share] " + subject + ": " + text);
	}

	// Host: presses one of the open alert's buttons; false when there is no alert or no such button.
	public static bool AnswerAlert(string button)
	{
		if (OpenAlert == null || (button != OpenAlert.Value.Positive && button != OpenAlert.Value.Negative))
		{
			Console.WriteLine("[alert] no button " + button + " on screen");
			return false;
		}
		OpenAlert = null;
		Console.WriteLine("[alert] pressed " + button);
		EtceteraAndroidManager.RaiseAlertButtonClicked(button);
		return true;
	}

	public static void Reset()
	{
		OpenAlert = null;
		Shares.Clear();
		ReviewRequests = 0;
	}
}
