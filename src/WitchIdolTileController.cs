/*
 * Builds a left-scrolling strip of pooled tiles from character strings. Init parses the first tile
 * and jewel strings and the paired loop strings, then spawns the opening tiles. MoveUpdate shifts
 * active children each frame, hides one that passed leftLimitPosition and spawns a replacement
 * from the current loop set. A new random set is picked when its index runs off the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WitchIdolTileController : ObjectPoolController
{
	#region constants
	public const char k_TileType_Normal = '1';
	public const char k_TileType_Empty = '0';
	public const char k_TileType_Box = '2';
	public const char k_TileType_Otaku = '3';
	#endregion

	#region constants
	public const float k_TileWidth = 0.2f;
	/// <summary>
	/// Total tiles made by MakeFirstTiles; the first string fills the start and loop sets fill the
	/// rest.
	/// </summary>
	const int k_SpawnTileCount = 10;
	#endregion

	#region inspector
	[Header("First Tile Set(only 0~3 ex 001003)")]
	[Header("0=Blank 1=normal 2=box 3=otaku")]
	public string firstTiles = "00150";
	public string firstJewels = "00112";

	[Header("Loop Tile Even Line is Tile Info")]
	[Header("Loop Tile Odd Line is Jewel Info")]
	[Header("Loop Tile Sets(only 0~3 ex 001003)")]
	public string[] loopTileArray;

	public GameObject tileObject;

	public Sprite defaultTile;
	public Sprite leftTile;
	public Sprite rightTile;
	public float leftLimitPosition = -1.0f;

#endregion

#region member
	char[] m_FirstTileArray;
	char[] m_FirstJewelArray;
	char[] m_CurrentTileArray;
	char[] m_CurrentJewelArray;
	/// <summary>
	/// Key n holds loopTileArray[2n] as tiles here and loopTileArray[2n+1] as jewels in m_JewelDic.
	/// </summary>
	Dictionary<int, char[]> m_TileDic;
	Dictionary<int, char[]> m_JewelDic;
	WitchIdolTile m_HeadTile;
	int m_TileIndex;
	int m_CurrentTileType;
	float m_UnitMoveDistance;
	#endregion

#region member as MonoBehaviour
	/// <summary>
	/// Only logs errors; an odd or over-100 length stops further checks, which keeps the i + 1
	/// reads in range.
	/// </summary>
	void OnValidate()
	{
		if (string.IsNullOrEmpty(firstTiles))
			Debug.LogError("firstTiles is Null");
		if (loopTileArray.Length == 0)
			Debug.LogError("loopTileArray is Null");
		if ((loopTileArray.Length % 2) != 0) 
		{
			Debug.LogError("loopTileArray Length Must Be Even Number");
			return;
		}
		if (loopTileArray.Length > 100) 
		{
			Debug.LogError("loopTileArray Length too Long");
			return;
		}
		for (int i = 0; i < loopTileArray.Length; i += 2) 
		{
			if (loopTileArray[i].Length == 0)
				Debug.LogError("loopTileArray is Null At Index by " + i);
			if (loopTileArray[i].Length != loopTileArray[i + 1].Length)
				Debug.LogError("loopTileArray Index " + i + " is not same Index " + (i + 1));
		}
		if (firstTiles.Length != firstJewels.Length)
			Debug.LogError("Error!  firstTiles.Length != firstJewels.Length");
	}
#endregion

#region method
	public void Init(float moveSpeed)
	{
		base.Init(); // 부모꺼 Init() 호출

		m_UnitMoveDistance = moveSpeed; // u/sec

		m_FirstTileArray = firstTiles.ToCharArray();
		m_FirstJewelArray = firstJewels.ToCharArray();

		m_TileDic = new Dictionary<int, char[]>();
		m_JewelDic = new Dictionary<int, char[]>();
		int index = 0;
		for (int i = 0; i < loopTileArray.Length; i += 2) 
		{
			m_TileDic.Add(index, loopTileArray[i].ToCharArray());
			m_JewelDic.Add(index, loopTileArray[i + 1].ToCharArray());
			++index;
		}
		m_HeadTile = null;
		// A set must be chosen first, because MakeFirstTiles reads m_CurrentTileArray once the
		// first string is used up.
		SetRandomTileSet();
		MakeFirstTiles();
	}

	public float MoveUpdate()
	{
		float distance = m_UnitMoveDistance * Time.deltaTime;
		// Keeps a frame's step within one tile width: a speed of 3 at a 0.1 s frame gives 0.3, cut
		// to 0.2.
		distance = Mathf.Min(distance, k_TileWidth);

        // 왼쪽으로 이동이라서 음수
        distance = -distance;

        Transform leftMoveTiles = null;

		for (int i = 0; i < transform.childCount; ++i) 
		{
			var tile = transform.GetChild(i);

			if (tile.gameObject.activeSelf == false)
				continue;

			Vector3 position = tile.localPosition;
			position.x += distance;
			tile.localPosition = position;

			if (tile.transform.localPosition.x < leftLimitPosition)
			{
				leftMoveTiles = tile;
			}
		}

        // 띄어넘지 못하고 한 칸 씩 이동해감
		if (leftMoveTiles != null) 
		{
			leftMoveTiles.gameObject.SetActive(false);

			CheckNextTileInfo();
			MakeTile(m_CurrentTileArray[m_TileIndex], GetCurrentJewelType());
			m_TileIndex++;
		}
		return (-distance);
	}
	#endregion

	#region functions
	void MakeFirstTiles()
	{
		Reset();
		int i = 0;
		// i carries over, so with five first tiles the loop sets add five more.
		for (; i < m_FirstTileArray.Length; ++i) 
		{
			MakeTile(m_FirstTileArray[i], m_FirstJewelArray[i]);
		}

		for (; i < k_SpawnTileCount; ++i) 
		{
			CheckNextTileInfo();
			MakeTile(m_CurrentTileArray[m_TileIndex], GetCurrentJewelType());
			m_TileIndex++;
		}
	}

	void CheckNextTileInfo()
	{
		if (m_CurrentTileArray.Length <= m_TileIndex)
			SetRandomTileSet();
	}

	char GetCurrentJewelType()
	{
		// A jewel string shorter than its tile string yields '0' for missing positions.
		if (m_TileIndex >= m_CurrentJewelArray.Length)
			return '0';
		return m_CurrentJewelArray[m_TileIndex];
	}

	void SetRandomTileSet()
	{
		m_TileIndex = 0;
		// The int overload excludes the upper bound, giving 0 to Count - 1; with no loop pairs,
		// key 0 is absent and the lookup throws.
		m_CurrentTileType = UnityEngine.Random.Range(0, m_TileDic.Count);
		m_CurrentTileArray = m_TileDic[m_CurrentTileType];
		m_CurrentJewelArray = m_JewelDic[m_CurrentTileType];
	}

	void MakeTile(char tileType, char jewelType)
	{
		GameObject newObject = GetObject(tileObject.name);
		newObject.transform.SetParent(transform, false);
		WitchIdolTile tile = newObject.GetComponent<WitchIdolTile>();
		// Each new tile receives the tile made just before it, then becomes the head.
		tile.Init(tileType, jewelType, m_HeadTile, this);
		m_HeadTile = tile;
	}
	#endregion

	void OnDrawGizmosSelected()
	{
		var pos = transform.position;
		// Marks leftLimitPosition from this object's world position in the editor.
		Gizmos.DrawSphere(new Vector3(pos.x + leftLimitPosition, transform.position.y), 0.03f); 
	}
}
