/*
 * Art asset for one map's look. It holds weighted floor and wall tile prefabs, typed obstacle
 * prefabs, width-tagged underground decorations and a gate prefab. It also sets sizes for the
 * start, portal, shop and loot rooms and for corridors, plus prefabs for spawn effects, chests,
 * the hero cage, the shop, pickups and misc effects, and the theme music. Each nested entry
 * rewrites its hidden name from its prefab before serialization, so inspector array elements are
 * labelled by prefab, or "unassigned" when the slot is empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MapConfig_Art", menuName = "Game Configs/Map/MapConfig_Art", order = 1)]
public class MapConfig_Art : ScriptableObject
{
	[System.Serializable]
	public class MapTile : ISerializationCallbackReceiver
	{
		/// <summary>
		/// Hidden and overwritten on every save, so any value typed into it is replaced.
		/// </summary>
		[HideInInspector]
		public string name;
		public GameObject prefab;
		/// <summary>
		/// The inspector limits weight to 0–50.
		/// </summary>
		[Range(0, 50)]
		public int weight;

		/// <summary>
		/// These are auto-properties, so Unity does not serialize them and they start null after
		/// load.
		/// </summary>
		public UnityEngine.Tilemaps.TileBase tileCache { get; set; }
		public UnityEngine.Tilemaps.TileBase tileFootCache { get; set; }
		public UnityEngine.Tilemaps.TileBase tileShadowCache { get; set; }

        /// <summary>
        /// Loading keeps the stored name as it is.
        /// </summary>
        public void OnAfterDeserialize()
		{
		}

		public void OnBeforeSerialize()
		{
			name = !prefab ? "unassigned" : prefab.name;
		}
	}

	[System.Serializable]
	public class MapObstacle : ISerializationCallbackReceiver
	{
		[HideInInspector]
		public string name;
		/// <summary>
		/// The type lets one prefab list hold obstacles of different object kinds.
		/// </summary>
		public MapObjectType type;
		public GameObject prefab;

		public void OnAfterDeserialize()
		{
		}

		public void OnBeforeSerialize()
		{
			name = !prefab ? "unassigned" : prefab.name;
		}
	}

	public class UndergroundDecoComparer : IComparer<UndergroundDeco>
	{
		public int Compare(UndergroundDeco x, UndergroundDeco y)
		{
		    // Orders decorations by ascending width; a negative result puts x first.
		    return x.width - y.width;
		}
	}

	[System.Serializable]
	public class UndergroundDeco : ISerializationCallbackReceiver
	{
		[HideInInspector]
		public string name;
		public GameObject prefab;
		/// <summary>
		/// Width is the only key UndergroundDecoComparer sorts by.
		/// </summary>
		public int width;

		public void OnAfterDeserialize()
		{
		}

		public void OnBeforeSerialize()
		{
			name = !prefab ? "unassigned" : prefab.name;
		}
	}


	/// <summary>
	/// Tile and obstacle arrays hold the per-room building blocks; the gate prefab is separate.
	/// </summary>
	[Header("Room Modules")]
	public MapTile[]			floorTiles;
	public MapTile[]			wallTiles;
	public MapObstacle[]		obstacleTiles;
	public UndergroundDeco[]	undergroundDecos;
	public GameObject 			gatePrefab;

	/// <summary>
	/// Each room type and the corridor has its own width and height as integer pairs.
	/// </summary>
	public Vector2Int 			startRoomSize;
	public Vector2Int 			portalRoomSize;
	public Vector2Int 			shopRoomSize;
	public Vector2Int 			lootRoomSize;
	public Vector2Int 			corridorSize;

	[Header("Spawning Effects")]
	public GameObject			enemySpawnEffect;
	public GameObject			playerSpawnEffect;
	public GameObject			playerUnspawnEffect;
	public GameObject			chestSpawnEffect;

	[Header("Interactive Objects")]
	public GameObject			stoneChestPrefab;
	public GameObject			silverChestPrefab;
	public GameObject			goldChestPrefab;
	public GameObject			heroCagePrefab;
	public GameObject			shopPrefab;
	
	[Header("Pickups")]
	public GameObject 			manaPickup;
	public GameObject 			goldPickup;
	public GameObject 			silverPickup;
	public GameObject 			copperPickup;
	public GameObject 			mpPortionPickup;
	public GameObject 			hpPortionPickup;

	[Header("Misc Effects")]
	public GameObject			portalEffect;
	public GameObject			dizzyEffect;
	public GameObject			upgradeWeaponEffect;
	public GameObject			pickManaEffect;
	public GameObject			pickHealthEffect;
	public GameObject			pickGoldEffect;
	
	[Header("Audio")]
	public AudioClip			themeMusic;
}
