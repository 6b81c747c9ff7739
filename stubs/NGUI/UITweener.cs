// Stand-in for NGUI: the base of the tweens, moving a factor between 0 and 1 in real time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;

	float factor;
	float direction = 1f;
	bool timing;
	float lastTime;
	float startTime;

	public float tweenFactor { get { return factor; } }

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
		BeginTiming();
	}

	// Back to where the current direction starts (0 forward, 1 backward), applied at once.
	public void Reset()
	{
		factor = direction > 0f ? 0f : 1f;
		OnUpdate(factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Real time counts from Play or from being enabled; the delay waits from there.
	void BeginTiming()
	{
		timing = true;
		lastTime = Time.realtimeSinceStartup;
		startTime = lastTime + delay;
	}

	protected void OnEnable()
	{
		timing = false;
	}

	protected void Update()
	{
		if (!timing) BeginTiming();
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Min(now - lastTime, now - startTime);
		lastTime = now;
		if (delta <= 0f) return;

		factor += duration > 0f ? direction * delta / duration : direction;
		bool finished = false;
		if (style == Style.Loop)
		{
			factor -= (float)System.Math.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			while (factor > 1f || factor < 0f)
			{
				factor = factor > 1f ? 2f - factor : -factor;
				direction = -direction;
			}
		}
		else if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			finished = true;
		}
		OnUpdate(factor, finished);
		if (finished) enabled = false;
	}
}
