using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace DynamicMap
{
	/// <summary>
	/// Ordered sequence of room IDs; the constructor seeds two entries, so Second is valid on a
	/// freshly built path.
	/// </summary>
	public class MapLayoutPath
	{
		public List<int> roomIDs;

		public MapLayoutPath(int fromID, int toID)
		{
			roomIDs = new List<int>();
			roomIDs.Add(fromID);
			roomIDs.Add(toID);
		}

		public int Count
		{
			get
			{
				return roomIDs.Count;
			}
		}

		public int First
		{
			get
			{
				return roomIDs.FirstOrDefault();
			}
		}

		public int Second
		{
			get
			{
				return roomIDs[1];
			}
		}

		public int Last
		{
			get
			{
				return roomIDs.LastOrDefault();
			}
		}

		public void Add(int id)
		{
			roomIDs.Add(id);
		}

		/// <summary>
		/// Appends the other path but skips its first entry, so joining at a shared room doesn't
		/// repeat it: [2,5] followed by [5,7] gives [2,5,7].
		/// </summary>
		public void AddPath(MapLayoutPath path)
		{
			for (int i = 1; i < path.Count; ++i)
			{
				Add(path.roomIDs[i]);
			}
		}

		/// <summary>
		/// Prints each ID one-based with a dash in front, e.g. [0,3] becomes "-1-4".
		/// </summary>
		public override string ToString()
		{
			string str = string.Empty;
			foreach (int id in roomIDs)
			{
				str = str + "-" + (id + 1);
			}

			return str;
		}
	}

	public class MapLayoutStruct
	{
		private const int kLeftGate = 0x1000;
		private const int kRightGate = 0x100;
		private const int kTopGate = 0x10;
		private const int kBottomGate = 0x1;

		private RoomLayoutStruct[,] m_data = null;
		public Vector2Int start, end;
		public List<Vector2Int> generatedPositions;
		public List<MapLayoutPath> mapPaths;

		public MapLayoutStruct(int width, int height)
		{
			m_data = new RoomLayoutStruct[height, width];
			for (int i = 0; i < width; ++i)
			{
				for (int j = 0; j < height; ++j)
				{
					m_data[j, i] = new RoomLayoutStruct();
				}
			}
			Width = width;
			Height = height;
		}

		public int Width { get; set; }

		public int Height { get; set; }

		public bool SetLeftGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				// Besides the gate flag, this ORs Normal into the type bits, so a cell with a gate
				// counts as a room for HasRoom.
				m_data[iH, iW].roomType |= kLeftGate | ((int)(RoomTypes.Normal) << 16);
				return true;
			}

			return false;
		}

		public bool SetRightGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				m_data[iH, iW].roomType |= kRightGate | ((int)(RoomTypes.Normal) << 16);
				return true;
			}

			return false;
		}

		public bool SetTopGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				m_data[iH, iW].roomType |= kTopGate | ((int)(RoomTypes.Normal) << 16);
				return true;
			}

			return false;
		}

		public bool SetBottomGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				m_data[iH, iW].roomType |= kBottomGate | ((int)(RoomTypes.Normal) << 16);
				return true;
			}

			return false;
		}

		public bool SetRoomType(int iW, int iH, RoomTypes type)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				// Keeps only the gate bits and clears the old type before writing the new one:
				// 0x10110 (Normal with right and top gates) set to Boss becomes 0x30110.
				m_data[iH, iW].roomType = m_data[iH, iW].roomType & (kLeftGate | kRightGate | kTopGate | kBottomGate);
				m_data[iH, iW].roomType |= (int)(type) << 16;
				return true;
			}

			return false;
		}

		public RoomLayoutStruct[,] GetData()
		{
			return m_data;
		}

		public RoomLayoutStruct GetRoom(Vector2Int roomPos)
		{
			if (roomPos.x >=0 && roomPos.x < Width && roomPos.y >= 0 && roomPos.y < Height)
			{
				return m_data[roomPos.y, roomPos.x];
			}

			// Out-of-range positions yield a fresh empty room whose roomType is 0 (None), rather
			// than null.
			return new RoomLayoutStruct();
		}

		/// <summary>
		/// roomID indexes generatedPositions, which must already be filled; an ID past its end
		/// throws.
		/// </summary>
		public RoomLayoutStruct GetRoom(int roomID)
		{
			return GetRoom(generatedPositions[roomID]);
		}
		
		/// <summary>
		/// With excludeStartEnd, the start and end cells report no room even when occupied;
		/// otherwise any nonzero roomType counts, whether from gate bits or type bits.
		/// </summary>
		public bool HasRoom(int iW, int iH, bool excludeStartEnd = false)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				if (excludeStartEnd)
				{
					if ( (iW == start.x && iH == start.y) || 
						(iW == end.x && iH == end.y) )
					{
						return false;
					}
				}

				return (m_data[iH, iW].roomType != (int)(RoomTypes.None));
			}

			return false;
		}

		public bool HasLeftGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				return (m_data[iH, iW].roomType & kLeftGate) != 0;
			}

			return false;
		}

		public bool HasRightGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				return (m_data[iH, iW].roomType & kRightGate) != 0;
			}

			return false;
		}

		public bool HasTopGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				return (m_data[iH, iW].roomType & kTopGate) != 0;
			}

			return false;
		}

		public bool HasBottomGate(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				return (m_data[iH, iW].roomType & kBottomGate) != 0;
			}

			return false;
		}

		public bool HasLeftGate(Vector2Int pos)
		{
			return HasLeftGate(pos.x, pos.y);
		}

		public bool HasRightGate(Vector2Int pos)
		{
			return HasRightGate(pos.x, pos.y);
		}

		public bool HasTopGate(Vector2Int pos)
		{
			return HasTopGate(pos.x, pos.y);
		}

		public bool HasBottomGate(Vector2Int pos)
		{
			return HasBottomGate(pos.x, pos.y);
		}

		public RoomTypes GetRoomType(int iW, int iH)
		{
			if (iW >= 0 && iW < Width && iH >= 0 && iH < Height)
			{
				// The whole type digit above the gate bits is read, e.g. Boss (3) or Shop (4).
				return (RoomTypes)((m_data[iH, iW].roomType >> 16) & 0xF);
			}

			// Cells outside the grid read as Normal, whereas HasRoom reports them as empty.
			return RoomTypes.Normal;
		}

		#region Nested Types
		public class RoomLayoutStruct
		{
			public int roomType;

			public Vector2Int position;

			public int roomConfigId;

			public bool rot;

			public RoomConfig.ShopType ShopType { get; set; }

			private Texture2D layout = null;

			public RoomLayoutStruct()
			{

			}

			public Texture2D GetLayout()
			{
				return layout;
			}

			public string LayoutName
			{
				get
				{
					return layout.name;
				}
			}

			/// <summary>
			/// Width and height swap when the layout is rotated; SetLayout must have run first,
			/// since layout starts as null.
			/// </summary>
			public Vector2Int GetLayoutSize()
			{
				if (rot)
				{
					return new Vector2Int(layout.height, layout.width);
				}

				return new Vector2Int(layout.width, layout.height);
			}

			/// <summary>
			/// Reads the texture transposed when rotated, so (x, y) maps to texel (y, x), which
			/// matches the swapped size from GetLayoutSize.
			/// </summary>
			public Color32 GetPixel(int x, int y)
			{
				if (rot)
				{
					return layout.GetPixel(y, x);
				}

				return layout.GetPixel(x, y);
			}

			public void SetLayout(Texture2D texLayout)
			{
				layout = texLayout;
				// Only layouts whose name contains "rot" may rotate, with a one-in-two chance,
				// since Random.Range on ints excludes its upper bound.
				rot = layout.name.Contains("rot") && UnityEngine.Random.Range(0, 2) == 0;
			}
		}

		public enum RoomTypes
		{
			None,

			Normal,

			Portal,

			Boss,

			Shop,

			Loot
		}
		#endregion
	}
}
