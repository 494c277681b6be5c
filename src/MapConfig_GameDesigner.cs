/*
 * Designer asset listing maps. Each map has a theme art config, a boss room and levels of rooms
 * with a gem reward. Waves weight enemy prefabs. The nested classes use OnBeforeSerialize only to
 * rebuild their hidden name field, which the Inspector shows as the array element label.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MapConfig_GameDesigner", menuName = "Game Configs/Map/MapConfig_GameDesigner", order = 1)]
public class MapConfig_GameDesigner : ScriptableObject
{
    public MapLevelConfig[] mapsConfig;

    [System.Serializable]
    public class EnemyConfig : ISerializationCallbackReceiver
    {
        [HideInInspector] public string name;

        public GameObject prefab;
        /// <summary>
        /// Relative spawn weight, limited to 0..10 in the Inspector.
        /// </summary>
        [Range(0, 10)] public int weight = 1;

        /// <summary>
        /// Hidden in the Inspector but still serialized.
        /// </summary>
        [HideInInspector]
        [Range(1, 20)]
        public int minNumber = 1;

        [HideInInspector]
        [Range(1, 20)]
        public int maxNumber = 1;

        public void OnAfterDeserialize()
        {

        }

        public void OnBeforeSerialize()
        {
            // A missing prefab gives a label such as "unasigned: 1".
            name = prefab ? prefab.name : "unasigned: " + weight;
        }
    }

    [System.Serializable]
    public class WaveConfig : ISerializationCallbackReceiver
    {
        [HideInInspector] public string name = "wave";
        [Range(1, 10)] public int min = 1;
        [Range(1, 10)] public int max = 1;

        public EnemyConfig[] enemiesConfig;

        public void OnAfterDeserialize()
        {

        }

        public void OnBeforeSerialize()
        {
            // Rebuilt from scratch each time, so entries never pile up. min 2, max 4 and one enemy
            // Goblin of weight 3 give "2-> 4:[Goblin:3]".
            this.name = string.Format("{0}-> {1}:", min, max);
            foreach (EnemyConfig enemyConfig in enemiesConfig)
            {
                name = name + string.Format("[{0}:{1}]", enemyConfig.name, enemyConfig.weight);
            }
        }
    }

    [System.Serializable]
    public class LevelConfig
    {
        [HideInInspector] public string name = "level";

        public RoomConfig[] roomsConfig;
        public int gemsReward;
    }

    [System.Serializable]
    public class MapLevelConfig : ISerializationCallbackReceiver
    {
        [HideInInspector] public string name = "map";
        /// <summary>
        /// Keeps data saved under the old field name loading into this field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("mapConfigArt")]
        public MapConfig_Art themeConfig;

        public RoomConfig bossRoomConfig;
        public LevelConfig[] levelsConfig;

        public string Name
        {
            get { return themeConfig ? themeConfig.name : "unasigned"; }
        }

        public void OnAfterDeserialize()
        {

        }

        public void OnBeforeSerialize()
        {
            name = Name;
        }
    }

}
