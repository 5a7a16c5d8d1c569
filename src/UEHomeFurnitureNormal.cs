using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// A furniture piece placed on the house's cell grid (UEHomeCellMan). FURNITURE_CONFIG.put_mask
/// gives its shape: bits 0-48 are a 7x7 footprint around its cell (bit z*7+x, the piece's cell is
/// local 3,3; none set means that cell only), bit 56 marks a piece set on top of another, bit 57 a
/// piece others may be set on. The footprint turns with the piece.
/// </summary>
public class UEHomeFurnitureNormal : UEHomeFurnitureObjBase
{
    public enum TheDirType
    {
        DIR_FRONT = 0,
        DIR_RIGHT = 1,
        DIR_BACK = 2,
        DIR_LEFT = 3,
    }

    // How many cells the footprint reaches from the piece's cell on each side
    public class CellOffSet
    {
        public int XminOff;
        public int XmaxOff;
        public int ZminOff;
        public int ZmaxOff;
    }

    public const int LOCAL_SIZE = 7;
    public const int LOCAL_CENTER = 3;
    private const long RAISED_BIT = 1L << 56;
    private const long RAISE_TOP_BIT = 1L << 57;
    // Cell mask kinds (UEHomeCell.mask): on the floor, set on a piece, on a wall, a carpet
    public const uint MASK_FLOOR = 0x1;
    public const uint MASK_RAISED = 0x2;
    public const uint MASK_WALL = 0x4;
    public const uint MASK_CARPET = 0x8;

    private bool mIsPut = false;
    private bool mPlaneShown = false;

    public int CellX { get; private set; }
    public int CellZ { get; private set; }
    public TheDirType dirType { get; private set; }
    public bool isSelected { get; set; }

    public UEHomeFurnitureNormal(UEHomeFurnitureMan man) : base(man)
    {
    }

    public uint FurnitureMask
    {
        get
        {
            if (type == UEHomeFurnitureType.MURAL)
                return MASK_WALL;
            if (type == UEHomeFurnitureType.CARPET)
                return MASK_CARPET;
            return (mFurnitureConfig != null && (mFurnitureConfig.put_mask & RAISED_BIT) != 0) ? MASK_RAISED : MASK_FLOOR;
        }
    }

    public bool allowRaise
    {
        get { return mFurnitureConfig != null && (mFurnitureConfig.put_mask & RAISE_TOP_BIT) != 0; }
    }

    public float ConfigHeight
    {
        get { return mFurnitureConfig != null ? mFurnitureConfig.height : 0; }
    }

    public override bool Init(FurnitureInitInfo info)
    {
        if (!base.Init(info))
        {
            return false;
        }
        dirType = (TheDirType)(((info.dirType % 4) + 4) % 4);
        ApplyRotation();
        SetCellXZ(info.cellX, info.cellZ);
        return true;
    }

    // The local cells the piece covers, turned by its direction
    private List<int[]> GetFootprint()
    {
        List<int[]> cells = new List<int[]>();
        long bits = mFurnitureConfig != null ? mFurnitureConfig.put_mask : 0;
        for (int z = 0; z < LOCAL_SIZE; z++)
        {
            for (int x = 0; x < LOCAL_SIZE; x++)
            {
                if ((bits & (1L << (z * LOCAL_SIZE + x))) != 0)
                {
                    cells.Add(Turn(x, z));
                }
            }
        }
        if (cells.Count == 0)
        {
            cells.Add(new int[] { LOCAL_CENTER, LOCAL_CENTER });
        }
        return cells;
    }

    private int[] Turn(int x, int z)
    {
        int dx = x - LOCAL_CENTER;
        int dz = z - LOCAL_CENTER;
        for (int i = 0; i < (int)dirType; i++)
        {
            int t = dx;
            dx = dz;
            dz = -t;
        }
        return new int[] { dx + LOCAL_CENTER, dz + LOCAL_CENTER };
    }

    public CellOffSet GetCellOff()
    {
        CellOffSet off = new CellOffSet();
        List<int[]> cells = GetFootprint();
        for (int i = 0; i < cells.Count; i++)
        {
            off.XminOff = Mathf.Max(off.XminOff, LOCAL_CENTER - cells[i][0]);
            off.XmaxOff = Mathf.Max(off.XmaxOff, cells[i][0] - LOCAL_CENTER);
            off.ZminOff = Mathf.Max(off.ZminOff, LOCAL_CENTER - cells[i][1]);
            off.ZmaxOff = Mathf.Max(off.ZmaxOff, cells[i][1] - LOCAL_CENTER);
        }
        return off;
    }

    /// <summary>
    /// Moves the piece to a cell: onto its centre, at the cell's height (on a piece, that piece's
    /// top).
    /// </summary>
    public void SetCellXZ(int cellX, int cellZ)
    {
        CellX = cellX;
        CellZ = cellZ;
        if (mInitInfo != null)
        {
            mInitInfo.cellX = cellX;
            mInitInfo.cellZ = cellZ;
        }
        UEHomeCellMan cellMan = UEGlobal.GetHomeCellMan();
        if (cellMan == null)
        {
            return;
        }
        Vector3 pos = cellMan.GetHouseCellPos(cellX, cellZ);
        pos.y += cellMan.GetCellHighByPos(pos);
        if (FurnitureMask == MASK_RAISED)
        {
            UEHomeCell cell = cellMan.GetCell(LOCAL_CENTER, LOCAL_CENTER, this);
            UEHomeFurnitureNormal under = cell != null && cell.specialFurnitureIDs[1] >= 0 && mFurnitureMan != null
                ? mFurnitureMan.GetFurnitureObj(cell.specialFurnitureIDs[1]) as UEHomeFurnitureNormal : null;
            if (under != null)
            {
                pos.y += under.ConfigHeight;
            }
        }
        SetPos(pos);
        if (mEntity != null)
        {
            mEntity.Position = pos;
        }
    }

    private void ApplyRotation()
    {
        Quaternion rot = Quaternion.Euler(0, 90.0f * (int)dirType, 0);
        ObjTransform.rotation = rot;
        if (mEntity != null)
        {
            mEntity.Rotation = rot;
        }
        if (mInitInfo != null)
        {
            mInitInfo.dirType = (int)dirType;
        }
    }

    public void SetRotate(TheDirType dir)
    {
        dirType = dir;
        ApplyRotation();
    }

    /// <summary>
    /// Turns the piece a quarter; refresh puts it where it stands again, so the turned footprint is
    /// checked.
    /// </summary>
    public void Rotate(bool clockwise, bool refresh)
    {
        int dir = (int)dirType + (clockwise ? 1 : 3);
        SetRotate((TheDirType)(dir % 4));
        if (refresh)
        {
            SetCellXZ(CellX, CellZ);
        }
    }

    /// <summary>
    /// A wall piece faces away from the wall nearest to its cell.
    /// </summary>
    public void SetCurrentDir()
    {
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        UEHomeInstanceConf.HouseInfo hi = home != null ? home.GetCurrentHouseXML() : null;
        if (hi == null)
        {
            return;
        }
        int toLeft = CellX;
        int toRight = hi.cellXMax - 1 - CellX;
        int toFront = CellZ;
        int toBack = hi.cellZMax - 1 - CellZ;
        int min = Mathf.Min(Mathf.Min(toLeft, toRight), Mathf.Min(toFront, toBack));
        TheDirType dir = TheDirType.DIR_FRONT;
        if (min == toFront)
            dir = TheDirType.DIR_FRONT;
        else if (min == toRight)
            dir = TheDirType.DIR_LEFT;
        else if (min == toBack)
            dir = TheDirType.DIR_BACK;
        else
            dir = TheDirType.DIR_RIGHT;
        if (dir != dirType)
        {
            SetRotate(dir);
        }
    }

    /// <summary>
    /// Takes the piece's cells (putIn) or gives them back.
    /// </summary>
    public void PutFurniture(bool putIn)
    {
        UEHomeCellMan cellMan = UEGlobal.GetHomeCellMan();
        if (cellMan == null)
        {
            return;
        }
        List<int[]> cells = GetFootprint();
        for (int i = 0; i < cells.Count; i++)
        {
            cellMan.SetCell(cells[i][0], cells[i][1], this, putIn);
        }
        mIsPut = putIn;
    }

    public override bool isPutFurniture()
    {
        return mIsPut;
    }

    /// <summary>
    /// The piece fits the house, every cell of its footprint takes its kind (or holds it already)
    /// and a wall piece stands against the wall it faces. checkCells false skips the grid.
    /// </summary>
    public bool isLegal(bool checkCells)
    {
        UEHomeCellMan cellMan = UEGlobal.GetHomeCellMan();
        if (cellMan == null)
        {
            return false;
        }
        if (!CanSelectFurnitureInDecoration())
        {
            return false;
        }
        if (!checkCells)
        {
            return true;
        }
        List<int[]> cells = GetFootprint();
        for (int i = 0; i < cells.Count; i++)
        {
            if (!cellMan.isCellLegal(cells[i][0], cells[i][1], this))
            {
                return false;
            }
            if (type == UEHomeFurnitureType.MURAL && !cellMan.isMurlPosIlegal(cells[i][0], cells[i][1], this, (int)dirType))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The ids of the pieces set on this one (RAISE) or under it (FLOOR), each once.
    /// </summary>
    public List<int> GetFurnitureInCell(CellSpecialFurnitureType kind)
    {
        List<int> ret = new List<int>();
        UEHomeCellMan cellMan = UEGlobal.GetHomeCellMan();
        if (cellMan == null)
        {
            return ret;
        }
        int slot = kind == CellSpecialFurnitureType.RAISE ? 0 : 1;
        List<int[]> cells = GetFootprint();
        for (int i = 0; i < cells.Count; i++)
        {
            UEHomeCell cell = cellMan.GetCell(cells[i][0], cells[i][1], this);
            if (cell == null)
            {
                continue;
            }
            int id = cell.specialFurnitureIDs[slot];
            if (id >= 0 && id != MID && !ret.Contains(id))
            {
                ret.Add(id);
            }
        }
        return ret;
    }

    // A piece set on another waits for it: it is put again once the one under it is placed
    public bool IsDelayPut()
    {
        return FurnitureMask == MASK_RAISED;
    }

    // A piece set on another with nothing under it is taken away once the house is loaded
    public bool isDelayDelete()
    {
        return FurnitureMask == MASK_RAISED && !isLegal(true);
    }

    // Previews standing at a legal spot go into a buy-all
    public bool CanOneKeyBuy()
    {
        return !isBuy && isLegal(true);
    }

    // Only pieces of the current house's type can be moved in it
    public bool CanSelectFurnitureInDecoration()
    {
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        if (home == null || mFurnitureConfig == null)
        {
            return false;
        }
        return (home.GetCurrentHouseTypeMask() & mFurnitureConfig.home_type) > 0;
    }

    public new void OnSelected()
    {
        isSelected = true;
        SetSelectShader(true);
        SetPlaneColor();
    }

    public new void OnUnSelected()
    {
        isSelected = false;
        SetSelectShader(false);
        HideCellPlane();
    }

    public void SetPlaneColor()
    {
        SetPlaneColor(isLegal(true));
    }

    // The piece shows grey where it can't stand
    public void SetPlaneColor(bool legal)
    {
        mPlaneShown = true;
        if (mEntity != null)
        {
            mEntity.ChangeToGray(!legal);
        }
    }

    public void HideCellPlane()
    {
        if (mPlaneShown && mEntity != null)
        {
            mEntity.ChangeToGray(false);
        }
        mPlaneShown = false;
    }

    public void PlaySelectSound()
    {
        if (mFurnitureConfig != null)
        {
            PlayConfigSound(mFurnitureConfig.select_sound);
        }
    }

    public void PlayPutSound(bool valid)
    {
        if (mFurnitureConfig != null)
        {
            PlayConfigSound(valid ? mFurnitureConfig.valid_put_sound : mFurnitureConfig.invalid_put_sound);
        }
    }

    protected override void OnFurnitureModelLoaded(UEEntityMessageParam param)
    {
        base.OnFurnitureModelLoaded(param);
        if (mModelLoadAll && mPlaneShown)
        {
            SetPlaneColor();
        }
    }
}
