/*
 * One frame after the scene starts, scrolls a draggable level-select panel to a relevant level
 * button. In adventure mode it slides from the level that unlocked the newly open level to that
 * level, or else jumps to the last played level. In time-attack mode it jumps to the last played
 * time-attack level. Move runs one eased coroutine at a time, which feeds the panel per-frame
 * deltas.
 */
using UnityEngine;
using System.Collections;

public class FocusOnLastLevel : MonoBehaviour {
    
    UILevelButton[] levelButtons;
    UIDraggablePanel _panel;
    
    public float MoveDuration = 0.7f;
    public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    
    IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        
        levelButtons = UnityEngine.Object.FindObjectsOfType(typeof(UILevelButton)) as UILevelButton[];
        
        _panel = GetComponent<UIDraggablePanel>();

        if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.Adventure) {
            Level newlyUnlocked = null;
            
            for (int i = 0; i < levelButtons.Length; i++) {
                var l = levelButtons[i].Level;
                
                // A newly open level is one that is unlocked but not completed. If no adventure
                // level has been played yet, the first such button found is taken; otherwise only
                // the one recorded as last unlocked is taken.
                if (l.HasBeenUnlocked && !l.HasBeenCompleted) {
                    // new level
                    
                    if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel == null // first time playing this game
                        || SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel == l) { // last unlocked level
                        newlyUnlocked = l;
                        break;
                    }
                }
            }
            
            if (newlyUnlocked != null) {
                // The slide starts from the previous level, or from the parent when there is none;
                // if there is neither, nothing moves.
                var unlockedBy = newlyUnlocked.Previous;
                
                if (unlockedBy == null) {
                    unlockedBy = newlyUnlocked.Parent;
                }
                
                if (unlockedBy != null) {
                    var pos = LevelToButton(unlockedBy).transform.position;
                    var newPos = LevelToButton(newlyUnlocked).transform.position;
                    newPos.z = pos.z;

                    // Targets are negated positions, because the panel content has to move
                    // opposite to a button's offset to bring that button toward the panel's
                    // origin.
                    Move(-pos - transform.position, -newPos - transform.position);
                }
            } else if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel != null) {
                var p = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel).transform.position - transform.position;
                // Passing the same point as from and to makes the lerp constant, so the whole
                // offset is applied on the first frame and later deltas are zero.
                Move(p, p);
            }
        } else if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack) {
            if (SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel != null) {
                var p = -LevelToButton(SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel).transform.position - transform.position;
                Move(p, p);
            }
        }
    }
    
    public void MoveTo(Vector3 to) {
        // Starting from zero makes the panel slide by the full negated offset of to over
        // MoveDuration.
        Move(Vector3.zero, -to);
    }
    
    public void Move(Vector3 from, Vector3 to) {
        // Stopping first keeps only one DoMove feeding deltas; a move cut short keeps whatever it
        // has already applied.
        StopAllCoroutines();
        
        StartCoroutine(DoMove(from, to));
    }
    
    IEnumerator DoMove(Vector3 from, Vector3 to) {
        float time = 0;
        var oldMove = Vector3.zero;
        while (time < MoveDuration) {
            time += Time.deltaTime;
        
            var move = Vector3.Lerp(from, to, MoveCurve.Evaluate(time / MoveDuration));
            move.z = 0;
            // Deltas start from zero, so the first one already includes from, and their sum equals
            // the last eased position.
            _panel.MoveAbsolute(move - oldMove);
            oldMove = move;
            yield return null;
        }
        
    }

    UILevelButton LevelToButton(Level l) {
        for (int i = 0; i < levelButtons.Length; i++) {
            if (levelButtons[i].Level == l) {
                return levelButtons[i];
            }
        }
        
        return null;
    }
}
