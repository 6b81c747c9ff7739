/*
 * Shows a finger hint while the UFO overlaps a planet atmosphere in the adventure state, and hides
 * it once the single button has been held long enough. Update tests the UFO circle against each
 * atmosphere, counts the real time the button is held, and slows or restores time scale on
 * entering an atmosphere or pressing. Show and hide fade every sprite in coroutines; hiding uses
 * each sprite's override alpha and stops the finger animation at the end. In time-attack mode the
 * whole root object is deactivated instead.
 */
using UnityEngine;
using System.Collections;

public class FingerTutorial : MonoBehaviour {
    
    public Animation FingerAnim;
    
    public WidgetAlpha[] AllSprites;
    
    public FiniteStateMachine _fsm;
    public AnimatedAtmosphere[] _atmospheres;

    public float RequiredHoldingDownTime = 0.7f;
    
    private bool wasInAtmosphereLastFrame = true;
    
    private SphereCollider _ufoCollider;

    private State previousState;
    
    private float timeHoldingDownButton = 0;
    private bool holdingDownButton = false;
    
    private float[] alphas;
    private UFO _ufo;

    void Start() {
        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack) {
            // Returning here skips the crash-event subscription, which is why OnDestroy checks the
            // mode again before unsubscribing.
            transform.root.gameObject.SetActive(false);
            return;
        }
        
        
        _ufoCollider = SingletonMonobehaviour<UFO>.Instance.GetComponent<SphereCollider>();
        _ufo = SingletonMonobehaviour<UFO>.Instance;
        _ufo.BeginCrashEvent += OnUfoCrashed;
        
        alphas = new float[AllSprites.Length];
        
        for (int i = 0; i < AllSprites.Length; i++) {
            AllSprites[i].alpha = 0;
        }
    }
    
    void Update() {
        var isInAtmosphere = false;

        if (_fsm.IsCurrentState<AdventureState>()) {
            for (int i = 0; i < _atmospheres.Length; i++) {
                if (MathUtilities.DoCirclesIntersect(SingletonMonobehaviour<UFO>.Instance.Position, _ufoCollider.radius, _atmospheres[i].Center, _atmospheres[i].Radius)) {
                    isInAtmosphere = true;
                    break;
                }
            }
            
            if (isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButton) {
                // Dividing by timeScale turns scaled deltaTime back into real seconds. At
                // timeScale 0.1, a real 0.02 s frame gives deltaTime 0.002, which counts as 0.02,
                // so the hold threshold is measured in real time.
                timeHoldingDownButton += Time.deltaTime / Time.timeScale;
            }
            
            if (SingletonMonobehaviour<GameManager>.Instance.IsOneButtonUp) {
                timeHoldingDownButton = 0;
                holdingDownButton = false;
            }
            
            // holdingDownButton latches once the hold passes the threshold, so the hide runs once
            // per press; releasing the button clears it.
            if (isInAtmosphere && timeHoldingDownButton > RequiredHoldingDownTime && !holdingDownButton) {
                holdingDownButton = true;
                HideTutorial();
            }
        
            if (_fsm.CurrentState != previousState) {
                ShowTutorial();
            }
            
            // Entering an atmosphere slows time to a tenth and shows the hint. ChangeSpeed raises
            // the finger animation speed by the inverse so the finger keeps its real-time pace.
            if (!wasInAtmosphereLastFrame && isInAtmosphere) {
                ChangeSpeed(0.1f);
                ShowTutorial();
            }
            
            if (!SingletonMonobehaviour<UFO>.Instance.IsLocked && isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButton) {
                ChangeSpeed(1);
            }
            
            // Leaving an atmosphere hides the hint, unless a completed hold has already hidden it.
            if (wasInAtmosphereLastFrame && !isInAtmosphere && !holdingDownButton) {
                HideTutorial();
            }
            
            if (isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButtonUp) {
                ChangeSpeed(1);
            }
            
            wasInAtmosphereLastFrame = isInAtmosphere;
        } else if (_fsm.IsCurrentState<AdventureFinishedState>()) {
            if (previousState != _fsm.CurrentState) {
                HideTutorial();
            }
        }
        
        previousState = _fsm.CurrentState;
    }
    
    void OnDestroy() {
        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack) {
            return;
        }
        _ufo.BeginCrashEvent -= OnUfoCrashed;
    }
    
    private void ChangeSpeed(float to) {
        Time.timeScale = to;
        FingerAnim["TouchMe"].speed = (1 / to);
    }
    
    private bool isTutorialVisible = false;

    private void ShowTutorial() {
        if (!isTutorialVisible) {
            isTutorialVisible = true;
            FingerAnim.Play("TouchMe");
            
            // Stops a running fade-out so it cannot keep writing the override alpha during the
            // fade-in.
            StopAllCoroutines();
            for (int i = 0; i < AllSprites.Length; i++) {
                // A fade-out cut short leaves its override on, which would hide the fade-in.
                AllSprites[i].overrride = false;
            }
            StartCoroutine(ChangeAlpha(0, 1, 0.7f));
        }
    }
    
    private void HideTutorial() {
        if (isTutorialVisible) {
            isTutorialVisible = false;

            StopAllCoroutines();
            StartCoroutine(FadeOutAndStop(0, 0.4f));
        }
    }
    
    private void OnUfoCrashed() {
        HideTutorial();
        // Restores normal time, since a crash can happen while the atmosphere slow-down is on.
        Time.timeScale = 1;
    }
    
    IEnumerator ChangeAlpha(float from, float to, float duration) {
        float time = 0;

        while (time < duration) {
            for (int i = 0; i < AllSprites.Length; i++) {
                AllSprites[i].alpha = Mathf.Lerp(from, to, time / duration);
            }
            
            // Advances by real time, like the hold timer, so the fade lasts its stated seconds at
            // any time scale.
            time += Time.deltaTime * (1 / Time.timeScale);
            yield return null;
        }
        
        for (int i = 0; i < AllSprites.Length; i++) {
            AllSprites[i].alpha = Mathf.Lerp(from, to, 1);
        }
    }
    
    IEnumerator FadeOutAndStop(float to, float duration) {
        for (int i = 0; i < AllSprites.Length; i++) {
            // Starting from each sprite's current alpha means a fade-out that interrupts a partial
            // fade-in does not jump.
            alphas[i] = AllSprites[i].alpha;
            AllSprites[i].overrride = true;
        }
        
        float time = 0;

        while (time < duration) {
            for (int i = 0; i < AllSprites.Length; i++) {
                AllSprites[i].overrideAlpha = Mathf.Lerp(alphas[i], to, time / duration);
            }

            time += Time.deltaTime * (1 / Time.timeScale);
            yield return null;
        }
        
        for (int i = 0; i < AllSprites.Length; i++) {
            AllSprites[i].overrideAlpha = Mathf.Lerp(alphas[i], to, 1);
            // The end value is copied into alpha before the override is turned off, so the sprite
            // does not snap back to its pre-fade alpha.
            AllSprites[i].alpha = AllSprites[i].overrideAlpha;
            AllSprites[i].overrride = false;
        }
        
        FingerAnim.Stop();
    }
}
