/*
 * Records a terrain built as a grid of chunks: counts along X and Z, one chunk's size in MaxChunk,
 * and a list of ChunkInfo entries that AddChunk appends and Clear empties. The size getters
 * multiply each count by the chunk size, and the offset helpers use those sizes to shift a
 * coordinate relative to the grid's centre. UpdatePos resets the object to the origin with no
 * rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChunkInfo
{
    public int mIndex = -1;
    public Vector2 mOffset;
    public string ChunkName = string.Empty;
    public Vector2 MaxChunk;
    public TerrainDataInfo mParent;
    public ChunkInfo(TerrainDataInfo parent)
    {
        mParent = parent;
    }
}

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class TerrainDataInfo : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public int mChunkXCount = 0;
    [SerializeField]
    [HideInInspector]
    public int mChunkZCount = 0;
    [SerializeField]
    [HideInInspector]
    public Vector2 MaxChunk = new Vector2(16, 16);
    [HideInInspector]
    [SerializeField]
    public Vector2 SizePerVert = Vector2.zero;
    [HideInInspector]
    [SerializeField]
    public List<ChunkInfo> mChunkList = new List<ChunkInfo>();

    // Use this for initialization
	void Awake () 
    {
	
	}
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void UpdatePos()
    {
        if( gameObject.transform.position.Equals(Vector3.zero) == false )
            gameObject.transform.position = Vector3.zero;
        if (gameObject.transform.rotation.Equals(Quaternion.identity) == false)
            gameObject.transform.rotation = Quaternion.identity;
    }

    public void Clear()
    {
        mChunkList.Clear();
    }
    public void AddChunk(int index,Vector3 pos,string name)
    {
        ChunkInfo data = new ChunkInfo(this);
        data.ChunkName = name;
        data.mIndex = index;
        // Vector2 is a struct, so later changes to the parent's MaxChunk do not reach chunks
        // already added.
        data.MaxChunk = MaxChunk;
        data.mOffset = new Vector2(pos.x, pos.z);
        mChunkList.Add( data );
    }

    public float GetXPosInOffset( float data)
    {
        if( GetTerrainXSize() == 0)
            return 0;
        // With 4 chunks of 16 the size is 64, so 10 becomes 10 - 32 = -22.
        return data - GetTerrainXSize() * 0.5f;
    }

    public float GetZPosInOffset( float data)
    {
        if (GetTerrainZSize() == 0)
            return 0;
        // Z is mirrored and shifted by one chunk: with size 64 and chunk 16, 0 becomes 32 - 0 - 16
        // = 16.
        return GetTerrainZSize() * 0.5f - data - MaxChunk.y;
    }

    public float GetTerrainXSize()
    {
        return mChunkXCount * MaxChunk.x;
    }

    public float GetTerrainZSize()
    {
        return mChunkZCount * MaxChunk.y;
    }
}
