/*
 * Asset listing scene names in scenesToLoad.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PreloadScenesConfig", menuName = "Game Configs/Map/PreloadScenesConfig", order = 1)]
public class PreloadScenesConfig : ScriptableObject
{
    public string[] scenesToLoad;
}
