using UnityEngine;

/// <summary>
/// A screen on its own object: hidden at Init, shown by Open and hidden by Close.
/// </summary>
public class GUIView : MonoBehaviour
{
	protected GameObject _localGO;

	public virtual void Init()
	{
		_localGO = gameObject;
		_localGO.SetActive(false);
	}

	public virtual void Open()
	{
		_localGO.SetActive(true);
	}

	public virtual void Close()
	{
		_localGO.SetActive(false);
	}

	public virtual void Open(State oldState)
	{
		Open();
	}

	public virtual void Close(State newState)
	{
		Close();
	}
}
