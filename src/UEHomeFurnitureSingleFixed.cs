using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// A structural furniture piece (wall, floor, ceiling, window, door, fireplace, droplight): one a
/// type is shown, at the house's fixed spot for that type (UEHomeInstanceConf.HouseInfo).
/// </summary>
public class UEHomeFurnitureSingleFixed : UEHomeFurnitureObjBase
{
    public UEHomeFurnitureSingleFixed(UEHomeFurnitureMan man) : base(man)
    {
    }

    public override bool Init(FurnitureInitInfo info)
    {
        if (!base.Init(info))
        {
            return false;
        }
        PlaceAtFixedSpot();
        return true;
    }

    private void PlaceAtFixedSpot()
    {
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        UEHomeInstanceConf.HouseInfo hi = home != null ? home.GetCurrentHouseXML() : null;
        if (hi == null)
        {
            return;
        }
        Vector3 pos = Vector3.zero;
        Vector3 dir = Vector3.zero;
        switch (type)
        {
            case UEHomeFurnitureType.DROPLIGHT: pos = hi.LightPosXYZ; dir = hi.LightDir; break;
            case UEHomeFurnitureType.FIREPLACE: pos = hi.FirePlacePosXYZ; dir = hi.FirePlaceDir; break;
            case UEHomeFurnitureType.WALL: pos = hi.WallPosXYZ; dir = hi.WallDir; break;
            case UEHomeFurnitureType.CEILING: pos = hi.CeilingPosXYZ; dir = hi.CeilingDir; break;
            case UEHomeFurnitureType.FLOOR: pos = hi.FloorPosXYZ; dir = hi.FloorDir; break;
            case UEHomeFurnitureType.WINDOW: pos = hi.WindowPosXYZ; dir = hi.WindowDir; break;
            case UEHomeFurnitureType.DOOR: pos = hi.DoorPosXYZ; dir = hi.DoorDir; break;
        }
        SetPos(pos);
        // The direction is given as euler angles
        ObjTransform.eulerAngles = dir;
        if (mEntity != null)
        {
            mEntity.Position = pos;
            mEntity.Rotation = ObjTransform.rotation;
        }
    }

    // Shown in its slot once placed
    public override bool isPutFurniture()
    {
        return mModelInited;
    }
}
