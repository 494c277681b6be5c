/*
 * Maps a map-image pixel colour to a map object type from a designer-edited list. Each entry's
 * hidden name follows its type so the Inspector labels entries readably.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MapObjectTypeToColorMapping", menuName = "Game Configs/Map/MapObjectTypeToColorMapping", order = 1)]
public class MapObjectTypeToColorMaping : ScriptableObject
{
    public List<ObjectToColor> mapping;

    public MapObjectType GetMapObjectType(Color32 color)
    {
        // Linear search on an exact Color32 match, alpha included; with duplicate colours the
        // first entry wins.
        ObjectToColor mapObjectTypeToColor = mapping.Find(c => c.color.Equals(color));

        if (mapObjectTypeToColor != null)
        {
            return mapObjectTypeToColor.type;
        }

        // Unmatched colours map to None instead of failing.
        return MapObjectType.None;
    }

    [System.Serializable]
    public class ObjectToColor : ISerializationCallbackReceiver
    {
        [HideInInspector] public string name;
        public MapObjectType type;
        public Color32 color32;

        public Color32 color
        {
            get { return color32; }
        }

        public void OnAfterDeserialize()
        {

        }

        public void OnBeforeSerialize()
        {
            name = type.ToString();
        }
    }
}
