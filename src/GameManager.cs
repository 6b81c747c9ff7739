/*
 * Keeps pause state in Time.timeScale, measures real time per frame so code can run while paused,
 * and exposes one-button input from the left mouse button, Space and RightControl, plus a back
 * input from Escape and Backspace. Mouse presses count only after NGUI sends OnPress to this
 * object, which is registered as its fall-through receiver. The flag clears in the LateUpdate
 * after release.
 */
using UnityEngine;

public class GameManager : SingletonMonobehaviour<GameManager>
{
	#region Fields
	private float	oldTime;
	
	private bool	changeBack;
	#endregion

	#region Properties
	public bool IsGamePaused
	{
		get { return Time.timeScale == 0; }
		set { Time.timeScale = value ? 0 : 1; }
	}
	
	public float		PausedDeltaTime			{ get; private set; }
	
	public bool			IsOneButtonDown			{ get { return (Input.GetMouseButtonDown(0) && IsMouseNOTOverGUI) || (Input.GetKeyDown(KeyCode.RightControl)) || (Input.GetKeyDown(KeyCode.Space)); } }
	
	public bool			IsOneButton				{ get { return (Input.GetMouseButton(0) && IsMouseNOTOverGUI) || (Input.GetKey(KeyCode.RightControl)) || (Input.GetKey(KeyCode.Space)); } }
	
	public bool			IsOneButtonUp			{ get { return (Input.GetMouseButtonUp(0)) || (Input.GetKeyUp(KeyCode.RightControl)) || (Input.GetKeyUp(KeyCode.Space)); } }
	
	public bool			IsBackButtonDown		{ get { return (Input.GetKeyDown(KeyCode.Escape)) || (Input.GetKeyDown(KeyCode.Backspace)); } }

	/// <summary>
	/// Always Adventure, whatever level is loaded.
	/// </summary>
	public GameMode Mode
	{
		get { return GameMode.Adventure; }
	}
	
	public bool IsMouseNOTOverGUI { get; private set; }
	#endregion

	#region Unity Events
	private void Start()
	{
		IsGamePaused = false;
		oldTime = Time.realtimeSinceStartup;
		IsMouseNOTOverGUI = false;
		
		UICamera.fallThrough = gameObject;
	}
	
	private void Update()
	{
		// store the last delta time in case the game has been paused.
		PausedDeltaTime = Time.realtimeSinceStartup - oldTime;
		oldTime = Time.realtimeSinceStartup;
	}
	
	private void OnPress( bool selected )
	{
		if (selected)
		{
			IsMouseNOTOverGUI = true;
		}
		else
		{
			changeBack = true;
		}
	}
	
	/// <summary>
	/// Clearing waits until LateUpdate, so code that reads the flag on the release frame still sees
	/// it set.
	/// </summary>
	private void LateUpdate()
	{
		if (changeBack)
		{
			IsMouseNOTOverGUI = false;
			changeBack = false;
		}
	}
	#endregion
}
