/*
 * Animates a ring sprite that grows from MinScale to MaxScale and fades along its curves, looping
 * every Duration seconds. StartAnim waits Delay seconds and then starts the loop. StopAnim lets
 * the current cycle finish, after which the ring is set back to its state at time 0. The S and D
 * keys also start and stop it.
 */
using UnityEngine;
using System.Collections;

public class FingerRingHit : MonoBehaviour {
    public float Duration = 1;

    public float Delay = 0;
    
    public float MinScale = 0;
    public float MaxScale = 3000;

    public AnimationCurve Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    
    public AnimationCurve AlphaCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    private Transform _localTransform;
    private UISprite _sprite;

    void Start() {
        _localTransform = transform;
        _sprite = GetComponent<UISprite>();
        
        Evaluate(0);
    }

    private bool hasStarted = false;
    private float time = 0;
    private bool isStopping = false;

    void Update() {
        if (Input.GetKeyDown(KeyCode.S)) {
            StartAnim();
        }

        if (Input.GetKeyDown(KeyCode.D)) {
            StopAnim();
        }

        if (hasStarted) {
            // Wraps into the range 0 to Duration. With Duration 1, time 0.98 and a 0.05 frame, at
            // becomes 0.03.
            var at = (time + Time.deltaTime) % Duration;

            // A wrap shows up as at falling below time, and a pending stop takes effect only then,
            // so stopping waits for the end of the current cycle.
            if (isStopping && at < time) {
                hasStarted = false;
                isStopping = false;

                at = 0;
            }

            Evaluate(at);
        
            time = at;
        }
    }
    
    void Evaluate(float at) {
        _localTransform.localScale = Vector3.Lerp(Vector3.one * MinScale, Vector3.one * MaxScale, Curve.Evaluate(at / Duration));
        var c = _sprite.color;
        c.a = AlphaCurve.Evaluate(at / Duration);
        _sprite.color = c;
    }
    
    public void StartAnim() {
        StartCoroutine(DoStartAnim());
    }
    
    IEnumerator DoStartAnim() {
        yield return new WaitForSeconds(Delay);
        hasStarted = true;
    }
    
    public void StopAnim() {
        isStopping = true;
    }
}
