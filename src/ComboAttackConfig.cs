/*
 * Asset mapping accumulated combo damage to combo levels. Each level sets a damage threshold, a
 * gold multiplier and a popup message with its colour. The lookups expect thresholds in ascending
 * order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ComboAttackConfig", menuName = "Game Configs/ComboAttackConfig", order = 1)]
public class ComboAttackConfig : ScriptableObject
{
    [System.Serializable]
    public class ComboLevel
    {
        public int     damageThreshold;
        public float   goldsMultiplier;
        public string  popupMessage;
        public Color messageColor = Color.white;
    }
    
    public ComboLevel[] levels;
    public float cooldownSpeed;

    public int ReachedLevel(int dam)
    {
        // Scans from the highest level down, so the first threshold met is the highest one
        // reached; -1 when dam is below every threshold.
        int levelComboReached = -1;
        for(int i = levels.Length-1; i >= 0; i--)
        {
            if (dam >= levels[i].damageThreshold)
            {
                levelComboReached = i;
                break;
            }
        }
        return levelComboReached;
    }
    
    /// <summary>
    /// Returns a continuous value: 0..1 below level 0, then i + 1 plus the fraction toward the next
    /// threshold. Thresholds 100, 300, 600 and dam 350: level 1, 2 + 50/300 ≈ 2.17.
    /// </summary>
    public float ReachedLevelProgress(int dam)
    {
        int levelComboReached = ReachedLevel(dam);
        
        if(levelComboReached < 0)
        {
            return (float)dam / levels[0].damageThreshold;
        }
        
        // Past the last level the value is 2 plus dam over the third level's threshold; with three
        // levels dam 600 gives 3.
        if(levelComboReached >= levels.Length - 1)
        {
            return 2 + (float)dam / levels[2].damageThreshold;
        }

        int nextLevel = levelComboReached + 1;
        return (float)levelComboReached + 1 + (float) (dam - levels[levelComboReached].damageThreshold) / (levels[nextLevel].damageThreshold - levels[levelComboReached].damageThreshold);
    }
}
