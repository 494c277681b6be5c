using UnityEngine;

/// <summary>
/// One room of a level: the layout textures it may take (one is picked at random), the enemy waves
/// fought in it, and whether it is a shop or loot room hung beside the main path instead.
/// </summary>
[System.Serializable]
public class RoomConfig
{
    public enum ShopType
    {
        None,
        Shop,
        LootRoom
    }

    [HideInInspector] public string name = "room";

    public Texture2D[] layouts;
    public MapConfig_GameDesigner.WaveConfig[] wavesConfig;
    public ShopType shopType = ShopType.None;

    /// <summary>
    /// A random layout, or null when none is set (the room then takes a default size).
    /// </summary>
    public Texture2D RandomLayout()
    {
        if (layouts == null || layouts.Length == 0)
        {
            return null;
        }

        return layouts[Random.Range(0, layouts.Length)];
    }
}
