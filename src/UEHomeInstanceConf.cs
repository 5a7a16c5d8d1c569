/*
 * Loads home house layouts from XML into houseInfo, one HouseInfo per House element, in document
 * order. Each house gets grid size, cell length, base height, first-cell position, a default
 * furniture cell, and paired position and direction vectors for scene objects and the camera.
 * Every child element of a House becomes a ForbidCell, with its coordinates shifted to zero-based
 * and its mask parsed from a binary string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


public class UEHomeInstanceConf : UEXmlConfigBase
{

    /// <summary>
    /// A struct, so changing a ForbidCell read from forbidCells alters only that copy and the list
    /// entry must be reassigned. CellXZ is an array reference, though, and is shared between
    /// copies.
    /// </summary>
    public struct ForbidCell
    {
        public int[] CellXZ; //禁止格子坐标
        public uint Mask;   //禁止掩码
    }

    public class HouseInfo
    {
        public int type;        //房间类型
        public float cellLength; 
        public int cellXMax;//横向格子数
        public int cellZMax;//纵向格子树
        public float FloatBaseHight;//整体高度
        public float[] FirstCellPosXZ; //第一个cell的坐标
        public int[] FurnitureInitCellXZ;//家具默认格子坐标

        public Vector3 MaidPosXYZ;
        public Vector3 MaidDir;

        public Vector3 InitCameraPosXYZ;
        public Vector3 InitCameraDir;

        public Vector3 LightPosXYZ;
        public Vector3 LightDir;

        public Vector3 FirePlacePosXYZ;
        public Vector3 FirePlaceDir;

        public Vector3 WallPosXYZ;
        public Vector3 WallDir;

        public Vector3 CeilingPosXYZ;
        public Vector3 CeilingDir;

        public Vector3 FloorPosXYZ;
        public Vector3 FloorDir;

        public Vector3 WindowPosXYZ;
        public Vector3 WindowDir;

        public Vector3 DoorPosXYZ;
        public Vector3 DoorDir;

        public List<ForbidCell> forbidCells;    //禁止格子列表


    }
    /// <summary>
    /// Ordered by document position, not by type, so finding a house by type means searching the
    /// list.
    /// </summary>
    public List<HouseInfo> houseInfo = new List<HouseInfo>();

    protected override void ParseData(XmlDocument document)
    {
        // Cleared first so each parse replaces the earlier houses.
        houseInfo.Clear();
        XmlElement instanceElement = document["Root"];

        // Finds House elements at any depth below Root, not only its direct children.
        XmlNodeList homeInstanceList = instanceElement.GetElementsByTagName("House");
        if (null != homeInstanceList && 0 < homeInstanceList.Count)
        {
            foreach (XmlElement hInstanceEle in homeInstanceList)
            {
                HouseInfo hInfo = new HouseInfo();

                hInfo.type = UEXmlTools.GetInt(hInstanceEle, "Type");
                hInfo.cellLength = UEXmlTools.GetFloat(hInstanceEle, "CellLength");
                hInfo.cellXMax = UEXmlTools.GetInt(hInstanceEle, "CellXMax");
                hInfo.cellZMax = UEXmlTools.GetInt(hInstanceEle, "CellZMax");
                hInfo.FloatBaseHight = UEXmlTools.GetFloat(hInstanceEle, "BaseHight");
                hInfo.FirstCellPosXZ = UEXmlTools.GetFloatArray(hInstanceEle, "FirstCellPosXZ");

                hInfo.FurnitureInitCellXZ = UEXmlTools.GetIntArray(hInstanceEle, "FurnitureInitCellXZ");
                // When GetIntArray yields null, the furniture starts at the grid centre by integer
                // division; e.g. a 10 by 7 grid gives cell (5, 3).
                if (hInfo.FurnitureInitCellXZ == null)
                {
                    hInfo.FurnitureInitCellXZ = new int[2] {hInfo.cellXMax / 2, hInfo.cellZMax / 2};
                }

                hInfo.MaidPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "MaidPosXYZ");
                hInfo.MaidDir = UEXmlTools.GetVector3(hInstanceEle, "MaidDir");
                hInfo.InitCameraPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "InitCameraPosXYZ");
                hInfo.InitCameraDir = UEXmlTools.GetVector3(hInstanceEle, "InitCameraDir");
                hInfo.LightPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "LightPosXYZ");
                hInfo.LightDir = UEXmlTools.GetVector3(hInstanceEle, "LightDir");
                hInfo.FirePlacePosXYZ = UEXmlTools.GetVector3(hInstanceEle, "FirePlacePosXYZ");
                hInfo.FirePlaceDir = UEXmlTools.GetVector3(hInstanceEle, "FirePlaceDir");
                hInfo.WallPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "WallPosXYZ");
                hInfo.WallDir = UEXmlTools.GetVector3(hInstanceEle, "WallDir");
                hInfo.CeilingPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "CeilingPosXYZ");
                hInfo.CeilingDir = UEXmlTools.GetVector3(hInstanceEle, "CeilingDir");
                hInfo.FloorPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "FloorPosXYZ");
                hInfo.FloorDir = UEXmlTools.GetVector3(hInstanceEle, "FloorDir");
                hInfo.WindowPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "WindowPosXYZ");
                hInfo.WindowDir = UEXmlTools.GetVector3(hInstanceEle, "WindowDir");
                hInfo.DoorPosXYZ = UEXmlTools.GetVector3(hInstanceEle, "DoorPosXYZ");
                hInfo.DoorDir = UEXmlTools.GetVector3(hInstanceEle, "DoorDir");


                hInfo.forbidCells = new List<ForbidCell>();
                //家园实例格子信息
                foreach (XmlNode rowNode in hInstanceEle)
                {
                    // Every child element of the House is treated as a forbidden cell whatever its
                    // tag name; non-element nodes such as comments are skipped.
                    XmlElement rowxmlElement = rowNode as XmlElement;
                    if (rowxmlElement == null)
                        continue;
                    ForbidCell forbidcell = new ForbidCell();
                    forbidcell.CellXZ = UEXmlTools.GetIntArray(rowxmlElement, "CellXZ");
                    // Config coordinates are one-based and are stored zero-based; e.g. CellXZ 3,4
                    // becomes (2, 3). The array needs at least two values, or the indexing throws.
                    forbidcell.CellXZ[0] = forbidcell.CellXZ[0] -1;
                    forbidcell.CellXZ[1] = forbidcell.CellXZ[1] - 1;

                    string binString = UEXmlTools.GetStr(rowxmlElement, "ForbidType");
                    // ForbidType is parsed as a base-2 string; e.g. 101 gives mask 5. A digit
                    // other than 0 or 1 throws FormatException.
                    forbidcell.Mask = Convert.ToUInt32(binString, 2);



                    hInfo.forbidCells.Add(forbidcell);
                   
                }

                houseInfo.Add(hInfo);
            }
        }
    }
}
