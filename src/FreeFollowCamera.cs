/*
 * Moves an orthographic camera after a stack of targets and zooms it with the UFO's speed, keeping
 * the view inside a galaxy box. Follow pushes a target, its damping and a look-ahead flag onto
 * three parallel stacks, and UnFollow pops all three, so Update chases the top entry. The zoom
 * eases toward a speed-based size, or toward an override size that Follow and UnFollow both clear.
 * For the fly-over, the camera follows a marker that a coroutine slides from its start toward the
 * UFO, then raises OnFlyOverFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeFollowCamera : SingletonMonobehaviour<FreeFollowCamera> {
    public float MinSize = 1024;
    public float MaxSize = 2048;
    public AnimationCurve ZoomSpeedCurve = AnimationCurve.Linear(0,0,1,1);
    public float ZoomDamping = 4;
    public float AheadDistance = 800;
    public AnimationCurve AheadSpeedCurve = AnimationCurve.Linear(0,0,1,1);
    public float MovementDamping = 3;
    public float PlanetDamping = 0.5f;
    public Bounds orthoBounds = new Bounds();
    
    public BoxCollider GalaxyBoundery;
    
    private Transform _localTransform;
    private float z;
    
    // Part of animation
    public float FlyOverDuration = 2; // in seconds
    public AnimationCurve FlyOverCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float FlyOverOrthographicSize = 2000;
    public Transform FlyOverStart;
    
    private UFO _ufo;
    private Camera _camera;
    
    /// <summary>
    /// The three stacks are pushed and popped together, so their tops always describe one target.
    /// UnFollow on empty stacks throws InvalidOperationException.
    /// </summary>
    private Stack<Transform> _targets = new Stack<Transform>();
    private Stack<float> _dampings = new Stack<float>();
    private Stack<bool> _aheads = new Stack<bool>();

    private bool _useCustomOrthoSize;
    private float _customOrthoSize = 1024;
    private float _customOrthoDamping = 6;

    public System.Action OnFlyOverFinished;
    
    void Start() {
        AspectRatio = (float) Screen.width / Screen.height;
        _camera = camera;
        _camera.transparencySortMode = TransparencySortMode.Orthographic;
        _targetSize = MinSize;
        _ufo = SingletonMonobehaviour<UFO>.Instance;
        _localTransform = transform;
        z = _localTransform.position.z;
        
        _camera.orthographicSize = FlyOverOrthographicSize;
        // The camera starts on the fly-over marker at the fly-over size, so the first frame
        // already shows that view.
        _localTransform.position = ClampToGalaxy(FlyOverStart.position);
        OverrideOrthographicSize(FlyOverOrthographicSize);
        
        isWideScreen = GalaxyBoundery.bounds.extents.x < _camera.orthographicSize * AspectRatio;
    }
    
    public bool DebugAhead = false;
    public float DebugDamping = 0;
    public Transform DebugTransform;
    public float DebugAheadDistance = 0; 
    
    void Update() {
        DebugAhead = FollowAhead;
        DebugDamping = Damping;
        DebugTransform = Target;
        
        if (_targets.Count > 0)
        {
            // Without look-ahead, the offset is a 1-unit nudge along the UFO's velocity direction,
            // not zero.
            float aheadDistance = 1;
            if (FollowAhead) {
                aheadDistance = AheadSpeedCurve.Evaluate(_ufo.NormalisedSpeed) * AheadDistance;
            }
            
            DebugAheadDistance = aheadDistance;
            
            Vector3 original = Target.position + _ufo.Velocity.normalized * aheadDistance;
            // Each frame the camera covers a Damping × deltaTime share of the remaining gap: about
            // 5% with damping 3 at 60 fps. FollowDirect's 999999 gives a factor far above 1, which
            // Vector3.Lerp clamps, so the camera snaps to the target.
            Vector3 aheadPos = Vector3.Lerp(_localTransform.position, original, Time.deltaTime * Damping);
            _localTransform.position = ClampToGalaxy(aheadPos);
        }

        if (_useCustomOrthoSize) {
            _targetSize = _customOrthoSize;
        } else {
            _targetSize = Mathf.Lerp(MinSize, MaxSize, ZoomSpeedCurve.Evaluate(_ufo.NormalisedSpeed));
        }
        
        _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, _targetSize, Time.deltaTime * (_useCustomOrthoSize ? _customOrthoDamping : ZoomDamping));
    }
    
    Transform Target {
        get {
            if (_targets.Count > 0) {
                return _targets.Peek();
            }
            return null;
        }
    }
    
    float Damping {
        get {
            if (_dampings.Count > 0) {
                return _dampings.Peek();
            }
            
            return 0;
        }
    }
    
    bool FollowAhead {
        get {
            if (_aheads.Count > 0) {
                return _aheads.Peek();
            }
            
            return false;
        }
    }

    public void BeginLevelFlyOver() {
        StopAllCoroutines();
        StartCoroutine(DoFlyOver());
    }
    
    IEnumerator DoFlyOver() {
        var startPos = FlyOverStart.position;
        FollowDirect(FlyOverStart);
        OverrideOrthographicSize(FlyOverOrthographicSize);
        // The time counter is a field, so SkipLevelFlyOver can jump it to the end; each fly-over
        // starts it at zero.
        _flyOverTime = 0;
        while (_flyOverTime <= FlyOverDuration) {
            _flyOverTime += Time.deltaTime;
            // The end point is the UFO's clamped position taken fresh each frame, so the marker
            // eases toward a moving UFO.
            FlyOverStart.position = Vector3.Lerp(startPos, ClampToGalaxy(_ufo.Position), FlyOverCurve.Evaluate(_flyOverTime / FlyOverDuration));
            yield return null;
        }
        if (OnFlyOverFinished != null) {
            OnFlyOverFinished();
        }
    }
    
    public void SkipLevelFlyOver() {
        // With the counter at the duration, the loop runs one more step past the curve's end and
        // then exits, raising the finished event.
        _flyOverTime = FlyOverDuration;
    }
    
    private float _flyOverTime = 0;
    public bool isWideScreen = false;
    
    float AspectRatio;
    
    private float _targetSize;

    Vector3 ClampToGalaxy(Vector3 pos) {
        // These are half-extents of the view: size 1024 at aspect 1.5 gives 1536 by 1024, so x is
        // kept between min.x+1536 and max.x-1536.
        orthoBounds.extents = new Vector3(_camera.orthographicSize * AspectRatio, _camera.orthographicSize, 0);
        isWideScreen = GalaxyBoundery.bounds.extents.x < orthoBounds.extents.x;
        orthoBounds.center = pos;
        var returnValue = pos;
        if (!isWideScreen)
        returnValue.x = Mathf.Clamp(orthoBounds.center.x, GalaxyBoundery.bounds.min.x + orthoBounds.size.x / 2f, GalaxyBoundery.bounds.max.x - orthoBounds.size.x / 2f);
        // y is clamped every time, x only when the galaxy is wider than the view, and z stays at
        // the camera's starting depth.
        returnValue.y = Mathf.Clamp(orthoBounds.center.y, GalaxyBoundery.bounds.min.y + orthoBounds.size.y / 2f, GalaxyBoundery.bounds.max.y - orthoBounds.size.y / 2f);
        returnValue.z = z;
        
        return returnValue;
    }
    
    public void OverrideOrthographicSize(float size) {
        OverrideOrthographicSize(size, 6);
    }

    public void OverrideOrthographicSize(float size, float damping) {
        _useCustomOrthoSize = true;
        _customOrthoSize = size;
        _customOrthoDamping = damping;
    }
    
    public void RestoreOrthographicSize() {
        _useCustomOrthoSize = false;
    }

    public void Follow(Transform target, float damping, bool ahead) {
        
        // The first target puts the camera on it directly; later pushes let Update ease toward the
        // new top.
        if (_targets.Count == 0) {
            _localTransform.position = ClampToGalaxy(target.position);
        }
        
        _targets.Push(target);
        _dampings.Push(damping);
        _aheads.Push(ahead);
        
        // Any Follow or UnFollow drops an override size, returning the zoom to speed-based.
        RestoreOrthographicSize();
    }
    
    public void Follow(Transform target, bool ahead) {
        Follow(target, MovementDamping, ahead);
    }

    public void Follow(Transform target, float damping) {
        Follow(target, damping, false);
    }
    
    public void Follow(Transform target) {
        Follow(target, MovementDamping, false);
    }

    public void FollowDirect(Transform target, bool ahead) {
        Follow(target, 999999, ahead);
    }
    
    public void FollowDirect(Transform target) {
        FollowDirect(target, false);
    }

    public void UnFollow() {
        _targets.Pop();
        _dampings.Pop();
        _aheads.Pop();
        
        RestoreOrthographicSize();
    }
    
    public Transform LocalTransform {
        get {
            return _localTransform;
        }
    }
}
