/*
 * When GameManager reports the one button down and the craft is neither locked nor finished, it
 * holds the first atmosphere whose circle overlaps its collider and aims the magnet at it; button
 * up drops the hold and locks the arm. Each frame with a hold consumes energy if the level enables
 * it. Velocity comes from the movement measured in LateUpdate, and Crash raises BeginCrashEvent
 * before reporting to analytics and achievements.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's craft: its speed is measured from its movement; the one button grabs the atmosphere it is
/// in with the magnet and lets go; a crash is raised, tracked and counted.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class UFO : SingletonMonobehaviour<UFO>
{
	#region Inspector Variables
	public float MaxSpeed = 1500;

	public AudioClip EnergyChargingSound;

	public bool IsLocked;

	public bool HasFinished;
	#endregion

	#region Events
	public event Action BeginCrashEvent;
	#endregion

	#region Member Variables
	private Vector3 _lastPosition;

	private bool _isCharging;

	private MagnetLookAt _magnet;

	private Atmosphere _heldAtmosphere;
	#endregion

	#region Properties
	public Vector2 Position
	{
		get { return transform.position; }
	}

	public Vector3 Velocity { get; private set; }

	public float NormalisedSpeed
	{
		get { return Mathf.Clamp01(Velocity.magnitude / MaxSpeed); }
	}
	#endregion

	#region Unity Events
	private void Start()
	{
		_lastPosition = transform.position;
		// At least one MagnetLookAt must sit under the craft; inactive ones count.
		_magnet = GetComponentsInChildren<MagnetLookAt>(true)[0];
	}

	private void Update()
	{
		GameManager game = SingletonMonobehaviour<GameManager>.Instance;
		if (game.IsOneButtonDown && !IsLocked && !HasFinished)
		{
			float radius = GetComponent<SphereCollider>().radius;
			foreach (Atmosphere atmosphere in FindObjectsOfType(typeof(Atmosphere)))
			{
				// Each Atmosphere needs an AnimatedAtmosphere on its object to supply the circle.
				AnimatedAtmosphere circle = atmosphere.GetComponent<AnimatedAtmosphere>();
				if (MathUtilities.DoCirclesIntersect(Position, radius, circle.Center, circle.Radius))
				{
					_heldAtmosphere = atmosphere;
					_magnet.LookAt(atmosphere);
					break;
				}
			}
		}
		// This is checked after the grab, so a press and release in one frame leave nothing held.
		if (game.IsOneButtonUp)
		{
			_heldAtmosphere = null;
			_magnet.LockArm();
		}
		if (_heldAtmosphere != null && SingletonMonobehaviour<LevelSettings>.Instance.EnergyEnabled)
		{
			SingletonMonobehaviour<EnergyManager>.Instance.Consume();
		}
	}

	private void LateUpdate()
	{
		// A zero delta, as at time scale 0, keeps the last velocity.
		if (Time.deltaTime > 0)
		{
			// E.g. moving 30 units in 0.02 s gives 1500, the default MaxSpeed, so NormalisedSpeed
			// is 1.
			Velocity = (transform.position - _lastPosition) / Time.deltaTime;
			_lastPosition = transform.position;
		}
	}
	#endregion

	#region Methods
	public void Crash(CrashType type)
	{
		if (BeginCrashEvent != null)
		{
			BeginCrashEvent();
		}

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelFailed(Position, type);

		SingletonMonobehaviour<AchievementManager>.Instance.Dumb_Ways_To_Die(type);
		SingletonMonobehaviour<AchievementManager>.Instance.Grimms_Friend();
	}

	/// <summary>
	/// The energy sound loops while the energy rises and stops when it doesn't.
	/// </summary>
	public void OnEnergyLevelChanged(float oldEnergy, float newEnergy)
	{
		bool charging = newEnergy > oldEnergy;
		// Equal energies count as not charging.
		if (charging == _isCharging)
		{
			return;
		}
		_isCharging = charging;

		if (charging)
		{
			SingletonMonobehaviour<AudioManager>.Instance.PlayEnergyFX(EnergyChargingSound, SingletonMonobehaviour<AudioManager>.Instance.SoundVolume);
		}
		else
		{
			SingletonMonobehaviour<AudioManager>.Instance.StopEnergyFX();
		}
	}
	#endregion
}
