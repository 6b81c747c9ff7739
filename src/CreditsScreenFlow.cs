/*
 * Scrolls a credits panel vertically from its starting height to EndDistance over ScrollDuration
 * seconds, then waits and leaves for the next scene. Start records the start height, tracks the
 * start in analytics and plays the credits music. Update advances a 0-to-1 fraction each frame,
 * and once it passes 1 the achievement is granted and a coroutine waits before calling Continue.
 * Pressing back calls Continue at once. Continue tracks the end, stops the music and loads the
 * scene that follows the credits.
 */
using UnityEngine;
using System.Collections;

public class CreditsScreenFlow : MonoBehaviour {

    public Transform PanelToScroll;
    public float ScrollDuration = 90;
    public float WaitTimeBeforeGoingToMenu = 5;
    public float EndDistance = 0;
    public bool isScrolling = false;
    
    public AudioClip CreditsMusic;

    private float startY;
    private float time;

    void Start() {
        startY = PanelToScroll.localPosition.y;
        isScrolling = true;
        
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackCreditsStarted();
        
        SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(CreditsMusic);
    }
    
    void OnEnable() {
        // Resumes the scroll fraction from the panel's current height when re-enabled mid-scroll;
        // the first enable comes before Start, so the scroll starts at 0. If EndDistance equals
        // startY this divides by zero.
        if (isScrolling) {
            time = (PanelToScroll.localPosition.y - startY) / (EndDistance - startY);
        }
    }

    void Update() {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown) {
            Skip();
        }
        
        if (PanelToScroll != null && isScrolling) {
            // time is the fraction of the scroll done. With ScrollDuration 90 and a 1/60 s frame
            // it grows by about 0.000185 a frame, so it reaches 1 after 90 seconds.
            time += Time.deltaTime / ScrollDuration;
            var p = PanelToScroll.localPosition;
            p.y = Mathf.Lerp(startY, EndDistance, time);
            PanelToScroll.localPosition = p;
            
            // isScrolling is cleared before OnCreditsEnded, so the waiting coroutine is started
            // only once.
            if (time > 1) {
                isScrolling = false;
                
                OnCreditsEnded();
            }
        }
    }
    
    public void OnCreditsEnded() {
        SingletonMonobehaviour<AchievementManager>.Instance.Watched_The_Credits();

        
        StartCoroutine(WaitAndGoToMenu());
    }
    
    public void Skip() {
        Continue();
    }
    
    IEnumerator WaitAndGoToMenu() {
        yield return new WaitForSeconds(WaitTimeBeforeGoingToMenu);
        Continue();
    }

    void Continue() {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackCreditsEnded();
        
        // continue to main menu
        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
        SingletonMonobehaviour<SceneManager>.Instance.LoadSceneAfterCredits();
    }
}
