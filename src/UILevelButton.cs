using UnityEngine;

/// <summary>
/// A level on the level-select map: a click on an unlocked level selects it, a second click enters it.
/// </summary>
public class UILevelButton : MonoBehaviour
{
	public Level Level;
	public LevelSelectView View;
	public UIWidget LockedIcon;

	private static UILevelButton _selected;

	private void Start()
	{
		if (Level.HasBeenUnlocked)
		{
			Unlock();
		}
	}

	public void Unlock()
	{
		LockedIcon.alpha = 0;
	}

	private void OnClick()
	{
		if (!Level.HasBeenUnlocked)
		{
			return;
		}

		if (_selected == this)
		{
			View.OnLevelEnter(this);
		}
		else
		{
			_selected = this;
			View.OnLevelSelect(this);
		}
	}
}
