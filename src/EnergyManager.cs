/*
 * Keeps an energy value between 0 and its starting amount. Refill and Consume only add to a
 * per-frame change, and LateUpdate applies the sum once, clamps it, and reports old and new
 * levels, as fractions of the starting amount, to the AdventureState found in Awake and to the UFO
 * singleton. The first quiet frame after a change reports once more with equal values. Start sends
 * the initial level after two end-of-frame waits.
 */
using UnityEngine;
using System.Collections;

public class EnergyManager : SingletonMonobehaviour<EnergyManager>
{
	#region Inspector Variables
	public float			Energy			= 100.0f;
	#endregion
	
	#region Member Variables
	private AdventureState	State			 = null;
	
	private float			_defaultEnergyLevel;
	#endregion
	
	#region Fields
	public float			UsagePerSecond	= 5.0f;
	
	private float			energyChange	= 0;
	
	private float			previousEnergyChange = 0;
	#endregion

	#region Unity Events
	private IEnumerator Start()
	{
		// wait two frames so the UFO can get its original values first
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		FireEvent(_defaultEnergyLevel, Energy);
	}
	
	protected override void Awake()
	{
		base.Awake();
		State = FindObjectOfType(typeof(AdventureState)) as AdventureState;
		_defaultEnergyLevel = Energy;
	}
	
	private void LateUpdate()
	{
		if (!Mathf.Approximately(energyChange, 0))
		{
			float oldEnergy = Energy;
			Energy += energyChange;
			// Example: starting amount 100, energy 98, a refill of 5 gives 103, which clamps to
			// 100 and reports 0.98 then 1.0.
			Energy = Mathf.Clamp(Energy, 0, _defaultEnergyLevel);
			FireEvent(oldEnergy, Energy);
		}
		else if (!Mathf.Approximately(previousEnergyChange, 0))
		{
			FireEvent(Energy, Energy);
		}
		
		previousEnergyChange = energyChange;
		energyChange = 0;
	}
	#endregion

	#region Methods
	public void Refill( float amount )
	{
		energyChange += amount;
	}
	
	public void Consume()
	{
		// Must be called every frame to drain UsagePerSecond per second; at 5 and a 0.02 s frame,
		// the drain is 0.1.
		energyChange -= UsagePerSecond * Time.deltaTime;
	}

	private void FireEvent( float oldEnergy, float newEnergy )
	{
        float oldEnergyInPercent = oldEnergy / _defaultEnergyLevel;
        float newEnergyInPercent = newEnergy / _defaultEnergyLevel;  

        State.OnEnergyChanged(oldEnergyInPercent, newEnergyInPercent);
        SingletonMonobehaviour<UFO>.Instance.OnEnergyLevelChanged(oldEnergyInPercent, newEnergyInPercent);
	}
	#endregion
}
