/*
 * Controls a top and a bottom bar, each driven by a size tween and an alpha tween. Start resets
 * all four tweens, Show calls Play(true) on each and Hide calls Play(false) on each.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class CinematicManager : MonoBehaviour {
    public TweenRelativeSize Top;
    public TweenAlpha AlphaTweenTop;
    
    public TweenRelativeSize Bottom;
    public TweenAlpha AlphaTweenBottom;
    
    void Start() {
        Top.Reset();
        AlphaTweenTop.Reset();
        
        Bottom.Reset();
        AlphaTweenBottom.Reset();
    }

    public void Show() {
        Top.Play(true);
        AlphaTweenTop.Play(true);
        
        Bottom.Play(true);
        AlphaTweenBottom.Play(true);
    }

    /// <summary>
    /// Hide uses the same four tweens in the same order as Show, so the two calls mirror each
    /// other.
    /// </summary>
    public void Hide() {
        Top.Play(false);
        AlphaTweenTop.Play(false);
        
        Bottom.Play(false);
        AlphaTweenBottom.Play(false);
    }
}
