/*
 * Builds a UI minimap from a grid of room codes and reveals rooms as the player moves. Start
 * captures the template Room, Way and icon images, their sizes and the normal colour, so it must
 * run before GenerateMap. GenerateMap clones one room image per nonzero cell, adds type icons,
 * creates the way images between linked rooms and shares them with both rooms. The activeRoom
 * setter then dims the old room, highlights the new one with its ways, and reveals the neighbours
 * it has gates to. isShow plays a show or hide animation on canvasAnimator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Minimap : MonoBehaviour
{
	public bool testMode;

	public Color activeColor = Color.white;
	public Color unknowColor = new Color(0.3f, 0.3f, 0.3f, 1);

	public Animator canvasAnimator;

	private Color normalColor;

	/// <summary>
	/// Keyed by getRoomKey(column, row); null until the first GenerateMap, which lets the
	/// activeRoom setter just store a value set earlier.
	/// </summary>
	private Dictionary<int, MinimapRoomDataStruct>
		_rooms;

	/// <summary>
	/// (-1,-1) means no active room; its key, -101, matches no grid cell.
	/// </summary>
	private Vector2Int _activeRoom = new Vector2Int(-1, -1);


	private Image _roomImageRef;
	private Image _wayImageRef;
	private Image _bossImageRef;
	private Image _portalImageRef;
	private Image _shopImageRef;
	
	private class MinimapRoomDataStruct
	{
		public Image roomImage;
		public int code;
		/// <summary>
		/// Indexed by IDX_WAY_*. A way image is created by the lower or left room and referenced by
		/// the room on its other side, so two entries can hold the same Image.
		/// </summary>
		public Image[] wayImages = new Image[4];

		public MinimapRoomDataStruct(Image roomImage, int code)
		{
			this.roomImage = roomImage;
			this.code = code;
		}

		public void ShowWays()
		{
			foreach (var wayImage in wayImages)
			{
				if (wayImage != null)
				{
					wayImage.gameObject.SetActive(true);
				}
			}
		}

		public void Show(bool showWay = false)
		{
			roomImage.gameObject.SetActive(true);
			if (showWay)
				ShowWays();
		}

		public void SetColor(Color color)
		{
			roomImage.color = color;
		}
	}

	public Vector2Int activeRoom
	{
		get { return _activeRoom; }

		set
		{
			// Equal values return early, so reassigning the same room does not repeat the
			// recolouring and reveal.
			if (value == _activeRoom)
			{
				return;
			}

			if (_rooms == null)
			{
				_activeRoom = value;
				return;
			}

			MinimapRoomDataStruct dataOld = null;
			int key = getRoomKey(_activeRoom.x, _activeRoom.y);
			if (_rooms.TryGetValue(key, out dataOld))
			{
				// The room being left gets normalColor, the template's colour, not unknowColor, so
				// visited rooms stay distinct from unexplored ones.
				dataOld.SetColor(normalColor);
			}

			_activeRoom = value;

			key = getRoomKey(_activeRoom.x, _activeRoom.y);
			if (_rooms.TryGetValue(key, out dataOld))
			{
				// Show(true) also activates this room's way images.
				dataOld.Show(true);
				dataOld.SetColor(activeColor);
				MinimapRoomDataStruct dataTemp;

				// A neighbour is revealed only if this room has a gate toward it and a room exists
				// there; it is shown without its ways and keeps unknowColor until visited.
				if (bitContain(dataOld.code, GATE_RIGHT))
				{
					if (_rooms.TryGetValue(getRoomKey(_activeRoom.x + 1, _activeRoom.y), out dataTemp))
					{
						dataTemp.Show();
					}
				}

				if (bitContain(dataOld.code, GATE_LEFT))
				{
					if (_rooms.TryGetValue(getRoomKey(_activeRoom.x - 1, _activeRoom.y), out dataTemp))
					{
						dataTemp.Show();
					}
				}

				if (bitContain(dataOld.code, GATE_UP))
				{
					if (_rooms.TryGetValue(getRoomKey(_activeRoom.x, _activeRoom.y + 1), out dataTemp))
					{
						dataTemp.Show();
					}
				}

				if (bitContain(dataOld.code, GATE_DOWN))
				{
					if (_rooms.TryGetValue(getRoomKey(_activeRoom.x, _activeRoom.y - 1), out dataTemp))
					{
						dataTemp.Show();
					}
				}
			}
		}
	}

	void Start()
	{
		_roomImageRef = transform.Find("Room").GetComponent<Image>();
		_wayImageRef = transform.Find("Way").GetComponent<Image>();
		_portalImageRef = transform.Find("PortalIco").GetComponent<Image>();
		_bossImageRef = transform.Find("BossIco").GetComponent<Image>();
		_shopImageRef = transform.Find("ShopIco").GetComponent<Image>();
		// Every room and way is laid out with these template widths.
		_roomWidth = _roomImageRef.rectTransform.rect.width;
		_wayWidth = _wayImageRef.rectTransform.rect.width;

		normalColor = _roomImageRef.color;

		if (testMode)
		{
			// Rows are written top to bottom here, whereas GenerateMap treats row 0 as the bottom.
			int[,] mapTest = new int[,]
			{
				{
					0,
					ROOM_NORMAL | GATE_DOWN,
					0,
					0
				},
				{
					ROOM_NORMAL | GATE_RIGHT,
					ROOM_NORMAL | GATE_LEFT | GATE_UP | GATE_RIGHT,
					ROOM_NORMAL | GATE_LEFT | GATE_RIGHT | GATE_DOWN,
					ROOM_NORMAL | GATE_LEFT
				},
				{
					0,
					0,
					ROOM_NORMAL | GATE_UP | GATE_RIGHT,
					ROOM_NORMAL | GATE_LEFT
				}
			};

			int row = mapTest.GetLength(0);
			int col = mapTest.GetLength(1);
			// Flips the rows, so mapTest row 2 becomes mapFix row 0 and y grows upward as
			// GenerateMap expects.
			int[,] mapFix = new int[row, col];
			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < col; j++)
				{
					mapFix[row - i - 1, j] = mapTest[i, j];
				}
			}

			GenerateMap(mapFix);
			// x = 0, y = 1 selects mapFix[1, 0], the room with only GATE_RIGHT.
			activeRoom = new Vector2Int(0, 1);
		}
	}

	private float _roomWidth;

	private float _wayWidth;

	private const int IDX_WAY_LEFT = 0;
	private const int IDX_WAY_RIGHT = 1;
	private const int IDX_WAY_UP = 2;
	private const int IDX_WAY_DOWN = 3;

	/// <summary>
	/// Each gate uses its own hex digit and the room type uses bits 16 to 19, which the 0xF0000
	/// mask extracts. Types are compared as whole values, so 0x30000 is a boss room, not normal
	/// plus portal.
	/// </summary>
	private const int GATE_LEFT = 0x1000;
	private const int GATE_RIGHT = 0x0100;
	private const int GATE_UP = 0x0010;
	private const int GATE_DOWN = 0x0001;

	private const int ROOM_NORMAL = 0x10000;
	private const int ROOM_PORTAL = 0x20000;
	private const int ROOM_BOSS = 0x30000;
	private const int ROOM_SHOP = 0x40000;

	public void GenerateMap(int[,] map)
	{
		ClearOld();
		_rooms = new Dictionary<int, MinimapRoomDataStruct>();
		int row = map.GetLength(0);
		int col = map.GetLength(1);
		// col rooms plus col + 1 gaps. For example, 4 columns with room width 20 and way width 10
		// give 4*20 + 5*10 = 130.
		Vector2 size = new Vector2(col * _roomWidth + (col + 1) * _wayWidth, row * _roomWidth + (row + 1) * _wayWidth);
		RectTransform rectTrans = transform as RectTransform;
		rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);

		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < col; j++)
			{
				// noting asig in this cell
				if (map[i, j] == 0)
				{
					continue;
				}

				// Centres step by room + way width per cell. Cell 0 sits one way width plus half a
				// room above -size, so the last column's centre lands at -(room/2 + way) and the
				// whole grid lies at negative local x and y.
				Vector3 roomPos = new Vector3(
					j * (_roomWidth + _wayWidth) + _roomWidth / 2 - size.x + _wayWidth,
					i * (_roomWidth + _wayWidth) + _roomWidth / 2 - size.y + _wayWidth,
					0
				);

				Image roomImage = Instantiate(_roomImageRef, transform, false);
				roomImage.transform.localPosition = roomPos;

				MinimapRoomDataStruct data = new MinimapRoomDataStruct(roomImage, map[i, j]);
				data.SetColor(unknowColor);
				// Keys stay unique only while the column index is below 100.
				_rooms.Add(getRoomKey(j, i), data);

				// Unknown type values fall into default and get no icon; icons are parented to the
				// room image, so they move and are destroyed with it.
				int roomType = (map[i, j] & 0xF0000);
				switch (roomType)
				{
					case ROOM_NORMAL:
					default:
						break;
					case ROOM_PORTAL:
						Image port = Instantiate(_portalImageRef, roomImage.transform, false);
						port.transform.localPosition = Vector3.zero;
						port.gameObject.SetActive(true);
						break;
					case ROOM_BOSS:
						Image boss = Instantiate(_bossImageRef, roomImage.transform, false);
						boss.transform.localPosition = Vector3.zero;
						boss.gameObject.SetActive(true);
						break;
					case ROOM_SHOP:
						Image shop = Instantiate(_shopImageRef, roomImage.transform, false);
						shop.transform.localPosition = Vector3.zero;
						shop.gameObject.SetActive(true);

						break;
				}


				#region Way

				// Only this room's GATE_UP and a nonzero cell above are checked; the upper cell's
				// GATE_DOWN is not.
				if (i + 1 < row
				    && map[i + 1, j] != 0
				    && hasGateUp(map[i, j])
				)
				{
					//up
					Vector3 wayUpPos = new Vector3(
						j * (_roomWidth + _wayWidth) + _roomWidth / 2 - size.x + _wayWidth,
						i * (_roomWidth + _wayWidth) + _roomWidth + _wayWidth / 2 - size.y + _wayWidth,
						0
					);
					Image v = Instantiate(_wayImageRef, transform, false);
					v.transform.localPosition = wayUpPos;
					Quaternion qWayUp = Quaternion.identity;
					qWayUp.eulerAngles = new Vector3(0, 0, 90);
					v.transform.localRotation = qWayUp;
					data.wayImages[IDX_WAY_UP] = v;
				}

				// Rows are processed bottom-up, so the room below is already in _rooms; it borrows
				// that room's up way, which is null if that room had no GATE_UP.
				if (bitContain(map[i, j], GATE_DOWN))
				{
					if (_rooms.TryGetValue(getRoomKey(j, i - 1), out MinimapRoomDataStruct dataDown))
					{
						data.wayImages[IDX_WAY_DOWN] = dataDown.wayImages[IDX_WAY_UP];
					}
				}


				//Right
				if (j + 1 < col && map[i, j + 1] != 0 && hasGateRight(map[i, j]))
				{
					//right
					Vector3 wayRightPos = new Vector3(
						j * (_roomWidth + _wayWidth) + _roomWidth + _wayWidth / 2 - size.x + _wayWidth,
						i * (_roomWidth + _wayWidth) + _roomWidth / 2 - size.y + _wayWidth,
						0
					);
					Image v = Instantiate(_wayImageRef, transform, false);
					v.transform.localPosition = wayRightPos;
					data.wayImages[IDX_WAY_RIGHT] = v;
				}

				// check left
				if (bitContain(map[i, j], GATE_LEFT))
				{
					// Columns run left to right, so the left room exists and its right way is
					// reused.
					if (_rooms.TryGetValue(getRoomKey(j - 1, i), out MinimapRoomDataStruct dataLeft))
					{
						data.wayImages[IDX_WAY_LEFT] = dataLeft.wayImages[IDX_WAY_RIGHT];
					}
				}


				#endregion
			}
		}


		// Resetting _activeRoom to (-1,-1) makes the setter treat the unchanged coordinates as
		// new, highlighting and revealing them on the fresh images; the old key -101 finds nothing
		// to dim.
		var oldActiveRoom = _activeRoom;
		_activeRoom = Vector2Int.one * -1;
		activeRoom = oldActiveRoom;
	}

	private void ClearOld()
	{
		if (_rooms == null)
		{
			return;
		}

		foreach (var it in _rooms.Values)
		{
			Destroy(it.roomImage.gameObject);
			for (int i = 0; i < it.wayImages.Length; i++)
			{
				if (it.wayImages[i] != null)
				{
					Destroy(it.wayImages[i].gameObject);
					it.wayImages[i] = null;
				}
			}
		}

		_rooms.Clear();
	}

	int getRoomKey(int x, int y)
	{
		// For example, column 3, row 2 gives 3 + 200 = 203.
		return x + y * 100;
	}

	bool hasGateUp(int val)
	{
		return (val & GATE_UP) == GATE_UP;
	}

	bool hasGateRight(int val)
	{
		return (val & GATE_RIGHT) == GATE_RIGHT;
	}

	bool bitContain(int val, int gate)
	{
		return (val & gate) == gate;
	}

	private bool _isShow = true;

	/// <summary>
	/// The animation plays only on a change of value. Without canvasAnimator an error is logged,
	/// but _isShow is still updated.
	/// </summary>
	public bool isShow
	{
		get { return _isShow; }
		set
		{
			if (value == _isShow)
			{
				return;
			}

			_isShow = value;
			if (canvasAnimator)
			{
				canvasAnimator.Play(_isShow ? "ShowMiniMap" : "HideMiniMap");
			}
			else
			{
				Debug.LogError("\"canvasAnimator\" not found!");
			}
		}
	}
}
