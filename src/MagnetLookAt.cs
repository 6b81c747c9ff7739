/*
 * Aims the arm and magnet at an atmosphere that allows it and clears both targets otherwise;
 * LockArm turns only the arm toward a fixed transform.
 */
using UnityEngine;

public class MagnetLookAt : MonoBehaviour {

    public LookAtTarget Arm, Magnet;
    public Transform ArmLockLookAt;

	// Use this for initialization
	void Start () 
    {
	
	}

    public void LookAt(Atmosphere a)
    {
        if (a.CanBeLookedAt)
        {
            Magnet.Target = a.transform;
            Arm.Target = a.transform;
        }
        else
        {
            Magnet.Target = null;
            Arm.Target = null;
        }
    }

    public void LockArm()
    {
        Arm.Target = ArmLockLookAt;
    }
}
