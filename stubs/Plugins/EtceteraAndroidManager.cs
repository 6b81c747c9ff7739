// Stand-in for the Etcetera plug-in: the event that reports the button chosen in an alert.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void RaiseAlertButtonClicked(string button)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}

	public static void Reset()
	{
		alertButtonClickedEvent = null;
	}
}
