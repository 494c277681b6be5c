/*
 * Fills a dropdown with one "map i-j" label per level in the map config. When a label is picked,
 * it parses it back into zero-based map and level indices and saves them in PlayerPrefs. This is
 * the same storage CommandInput writes to.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour
{
    public MapConfig_GameDesigner _map;
    public Dropdown _dropdown;

    // Use this for initialization
    void Start()
    {
        List<string> options = new List<string>();

        for (int i = 0; i < _map.mapsConfig.Length; ++i)
            for (int j = 0; j < _map.mapsConfig[i].levelsConfig.Length; ++j)
                options.Add(string.Format("map {0}-{1}", i + 1, j + 1));

        _dropdown.AddOptions(options);
    }

    public void OnDropdownValueChanged(int index)
    {
        string str = _dropdown.options[index].text;
        // The pattern reads one digit on each side. "map 1-2" stores map 0 and level 1, with no
        // clamping.
        var match = Regex.Match(str, "map \\d-\\d");
        if (match.Success)
        {
            MatchCollection results = Regex.Matches(match.Value, "\\d");

            int mapIndex = int.Parse(results[0].Value) - 1;
            int levelIndex = int.Parse(results[1].Value) - 1;

            PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_MAP, mapIndex);
            PlayerPrefs.SetInt(GameStorage.KEY_CURRENT_LEVEL, levelIndex);
        }
    }
}
