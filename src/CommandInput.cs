/*
 * Reads a typed "set map X-Y" command and saves the chosen map and level as zero-based indices in
 * PlayerPrefs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UGUI = UnityEngine.UI;

public class CommandInput : MonoBehaviour
{
    public void OnEndInput(string value)
    {
        // Each \d matches exactly one digit, and the command can appear anywhere in the input.
        // "set map 2-3" yields map 2 and level 3.
        var match = Regex.Match(value, "set map \\d-\\d");
        if (match.Success)
        {
            MatchCollection results = Regex.Matches(match.Value, "\\d");

            int mapIndex = int.Parse(results[0].Value);
            int levelIndex = int.Parse(results[1].Value);

            // Converts from 1-based to 0-based and clamps the result. "set map 9-0" stores map 4
            // and level 0.
            mapIndex = Mathf.Clamp(mapIndex - 1, 0, 4);
            levelIndex = Mathf.Clamp(levelIndex - 1, 0, 2);

            PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, mapIndex);
            PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, levelIndex);
        }
    }
}
