/*
 * Shows a diamond-priced lock on the level-select path between two level buttons and opens it on
 * click. At start the path and lock are hidden; the path then appears for an unlocked level, or
 * fades in with the lock when the required level is completed. In adventure mode, clicking a
 * reachable closed lock spends diamonds. On success it unlocks and records the level, scrolls the
 * panel to it, grants achievements and hides the lock after its clip; otherwise it shakes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class LevelLock : MonoBehaviour {
    public UILevelButton RequiredCompletedLevel;
    public UILevelButton LevelToUnlock;
    public int CostsDiamonds;

    public UILabel Label;

    public UISprite LockTop;
    public UISprite LockBottom;
    
    public UISprite DiamondIcon;
    public UISprite LabelBG;

    public Animation Animations;
    
    public UISprite NewIcon;
    
    public UITweener NewComeInAnim;
    public UITweener NewBounceAnim;
    
    
    public GameObject DotsLine;
    
    public AudioClip UnlockSound;
    public AudioClip LockSound;
    
    
    private UITweener[] dots;

    void Start() {
        if (SettingsManager.IsSlowDevice) {
            // On slow devices the new-icon tweens play a single time.
            NewComeInAnim.style = UITweener.Style.Once;
            NewBounceAnim.style = UITweener.Style.Once;
        }

        if (DotsLine != null) {
            // dots is set only when DotsLine exists, and every later use checks DotsLine first.
            dots = DotsLine.GetComponentsInChildren<UITweener>();
        }
        
        // Everything starts hidden. The lock of an already unlocked level stays hidden, and so
        // does one whose required level is not completed.
        HidePath();
        HideLock();
        
        if (LevelToUnlock.Level.HasBeenUnlocked) {
            ShowPath();
        } else if (RequiredCompletedLevel.Level.HasBeenCompleted) {
            AnimatePath();
            NewComeInAnim.Play(true);
            NewBounceAnim.Play(true);
        }
        
        // For CostsDiamonds 5 the label reads "X 5".
        Label.text = "X " + CostsDiamonds.ToString();
        
        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack && LevelToUnlock.Level.HasBeenUnlocked) {
            HideLock();
        }
    }
    
    void OnClick() {
        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure) {
            if (!LevelToUnlock.Level.HasBeenUnlocked && RequiredCompletedLevel.Level.HasBeenCompleted) {
                // The wallet call's boolean chooses the branch: true unlocks, false plays the
                // shake and the lock sound.
                if (SingletonMonobehaviour<ScoreManager>.Instance.RemoveDiamondsFromWallet(CostsDiamonds)) {
                    Animations.Play("LevelLock_Unlock");

                    StartCoroutine(DoFadeOutDiamonds());

                    LevelToUnlock.Level.HasBeenUnlocked = true;
                    LevelToUnlock.Unlock();
                    // FocusOnLastLevel compares levels against this value when choosing which
                    // level to slide to.
                    SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel = LevelToUnlock.Level;

                    FocusOnLastLevel focusOnLast = FindObjectOfType(typeof(FocusOnLastLevel)) as FocusOnLastLevel;
                    // MoveTo slides the level-select panel by the negated world position of the
                    // new level button.
                    focusOnLast.MoveTo(LevelToUnlock.transform.position);

                    SingletonMonobehaviour<AchievementManager>.Instance.The_Curious_One();
                    SingletonMonobehaviour<AchievementManager>.Instance.All_Locks_Unlocked();

                    SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLockOpened(LevelToUnlock.Level.Name);

                    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(UnlockSound);

                    // Hiding waits for the unlock clip's length so the animation plays out first.
                    StartCoroutine(WaitAndHide(Animations["LevelLock_Unlock"].length));
                } else {
                    Animations.Play("LevelLock_Shake");

                    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(LockSound);
                }
            }
        }
    }
    
    IEnumerator WaitAndHide(float duration) {
        yield return new WaitForSeconds(duration);
        HideLock();
    }

    void HideLock() {
        NewIcon.alpha = 0;
        
        LabelBG.alpha = 0;
        Label.alpha = 0;
        DiamondIcon.alpha = 0;
        
        LockTop.GetComponent<WidgetAlpha>().alpha = 0;
        LockBottom.GetComponent<WidgetAlpha>().alpha = 0;
    }
    
    void AnimatePath() {
        StartCoroutine(DoAnimatePath());
    }
    
    IEnumerator DoAnimatePath() {
        if (DotsLine != null) {
            float waitTime = 0;

            for (int i = 0; i < dots.Length; i++) {
                // The wait is the longest duration plus delay among the dots: dots of 0.3+0.2 and
                // 0.1+0.5 give 0.6 seconds.
                var animLength = dots[i].duration + dots[i].delay;

                if (animLength > waitTime) {
                    waitTime = animLength;
                }

                dots[i].Play(true);
            }

            yield return new WaitForSeconds(waitTime);
        }
        
        // After the dots, the lock halves, icons and price fade in together over 0.4 seconds on an
        // ease-in-out curve.
        float time = 0;
        float duration = 0.4f;
        
        var lockBottomAlpha = LockBottom.GetComponent<WidgetAlpha>();
        var lockTopAlpha = LockTop.GetComponent<WidgetAlpha>();

        var alphaCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        
        while (time < duration) {
            time += Time.deltaTime;
            var alpha = alphaCurve.Evaluate(time / duration);
        
            NewIcon.alpha = alpha;
            LabelBG.alpha = alpha;
            Label.alpha = alpha;
            DiamondIcon.alpha = alpha;

            lockBottomAlpha.alpha = alpha;
            lockTopAlpha.alpha = alpha;
            
            yield return null;
        }
    }
    
    IEnumerator DoFadeOutDiamonds() {
        float time = 0;
        float duration = 0.5f;
        
        while (time < duration) {
            time += Time.deltaTime;
        
            // Fades the price and new-icon linearly from 1 to 0 over 0.5 seconds while the unlock
            // clip plays.
            var alpha = Mathf.Lerp(1, 0, time / duration);
            
            NewIcon.alpha = alpha;
            DiamondIcon.alpha = alpha;
        
            Label.alpha = alpha;
            LabelBG.alpha = alpha;
            
            yield return null;
        }
    }

    void ShowPath() {
        if (DotsLine != null) {
            for (int i = 0; i < dots.Length; i++) {
                // For unlocked paths, each dot is reset to its sprite's pixel-perfect size,
                // undoing the zero scale set by HidePath.
                dots[i].GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }
    
    void HidePath() {
        if (DotsLine != null) {
            for (int i = 0; i < dots.Length; i++) {
                dots[i].transform.localScale = Vector3.zero;
            }
        }
    }
}
