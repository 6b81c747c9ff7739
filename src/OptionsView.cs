/*
 * An options screen: a GUIView that adds only a label for the version text.
 */
using UnityEngine;

public class OptionsView : GUIView
{
	public UILabel VersionLabel;

	public void SetVersion(string version)
	{
		VersionLabel.text = version;
	}
}
