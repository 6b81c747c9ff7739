/*
 * Sets the sprite for the current game mode at start, using the adventure sprite for every mode
 * other than time attack, then makes it pixel-perfect.
 */
using UnityEngine;

public class GameModeSprite : MonoBehaviour {

    public string AdventureSprite;
    public string TimeAttackSprite;
    
    private UISprite localSprite;
    
    void Start() {
        localSprite = GetComponent<UISprite>();
        
        switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode) {
            case GameMode.Adventure:
            default:
                localSprite.spriteName = AdventureSprite;
                break;
            case GameMode.TimeAttack:
                localSprite.spriteName = TimeAttackSprite;
                break;
        }
        
        localSprite.MakePixelPerfect();
    }
}
