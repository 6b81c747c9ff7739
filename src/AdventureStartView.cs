/*
 * Shows the level intro. Open writes the level name in upper case, resets both tweens and starts
 * ShowIntro, which waits for the name tween's duration and then calls State.OnLevelNameDone.
 * SkipIntro ends that wait early by jumping the shared time field to the duration, and Close stops
 * the coroutine.
 */
using System.Collections;
using UnityEngine;

public class AdventureStartView : GUIView
{
	public AdventureStartState State;
	
	public UILabel LevelNameLabel;
	public UITweener LevelNameTween;
	public UITweener BGTween;
	
	//we need to store it manually, because SkipIntro changes the coroutine var
	private float time;
	
	public override void Open (State oldState)
	{
		base.Open (oldState);
		
		//Setup and show intro
		LevelNameLabel.text = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name.ToUpperInvariant();
		
		BGTween.Reset();
		LevelNameTween.Reset();
		
		StartCoroutine(ShowIntro());
		
	}
	
	
	private IEnumerator ShowIntro()
	{		
		BGTween.Play();
		LevelNameTween.Play();
		
		time = 0;
	
		while(time < LevelNameTween.duration)
		{
			time += Time.deltaTime;
			yield return null;
		}
		
		State.OnLevelNameDone();
	}
	
	
	public void SkipIntro()
	{
		time = LevelNameTween.duration;
	}
	
	
	public override void Close (State newState)
	{
		StopAllCoroutines();
		
		base.Close (newState);
	}
}
