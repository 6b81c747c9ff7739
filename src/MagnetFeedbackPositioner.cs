using UnityEngine;

/// <summary>
/// Keeps this object at the offset from Target it had at Start.
/// </summary>
public class MagnetFeedbackPositioner : MonoBehaviour
{

    public Transform Target;
    private Transform _localTransform;
    private Vector3 _defaultDistance;

    // Use this for initialization
    void Start ()
    {
	   _localTransform = transform;
       // The offset is a world-space difference captured once, so later changes to Target's
       // rotation or scale do not change it.
       _defaultDistance = _localTransform.position - Target.position;
    }



    // Update is called once per frame
    void Update ()
    {
        _localTransform.position = Target.position;
        // This adds a world offset to localPosition, which lines up only when the object has no
        // parent or its parent has an identity transform.
        _localTransform.localPosition += _defaultDistance;
	}
}
