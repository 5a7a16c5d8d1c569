/*
 * Shows a home-area map for an instance. It loads the map texture asynchronously, converts the
 * world positions of house and transfer points into map positions through a UEMapInfo built by
 * SetScale, and clones a hidden marker template for each point. A two-row legend fills the grid
 * view, and a check marker is placed over the house marker whose stored home id equals the house
 * id passed in. Markers are rebuilt on each InitInfo call, and the texture is released when the
 * panel closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgMapHomePosition : DlgPanel
{
    private string mMapImgBase = "Interface&Atlas&Textures&Texture_Map&";
    private const int scrollListCount = 2;
    public DlgGridView _scrollview;
    public UILabel name_label;
    public GameObject _mapContainer;
    public UITexture _mapTexture;
    public GameObject _mapPointRoot;
    public DlgMapPoint _pointInstance;
    public GameObject _mapCheck;
    /// <summary>
    /// House markers; roleId holds each point's home template id, which SetCheckPosition matches
    /// against.
    /// </summary>
    private List<DlgMapPoint> mConfigList = new List<DlgMapPoint>();
    /// <summary>
    /// Transfer markers; roleId holds the transfer point id, and these are never searched for the
    /// check marker.
    /// </summary>
    private List<DlgMapPoint> mTransList = new List<DlgMapPoint>();
    private UEMapInfo mapInfo;
    private string mMapImgPath;
    private float mScale;

    public DlgMapHomePosition()
        : base()
    {
    }

    public void InitInfo(int instance_id, int house_id)
    {
        if (null != _pointInstance)
        {
            // The template stays inactive so that only its clones, activated in GetDlgMapPoint,
            // are seen.
            _pointInstance.gameObject.SetActive(false);
        }

        _mapContainer.SetActive(true);

        UEInstance insanceConfig = UEGlobal.GetInsanceConf();
        InstanceInfo instanceInfo = null != insanceConfig ? insanceConfig.GetInstanceInfo(instance_id) : null;

        // With no instance info or map path the method returns early, so markers, label and
        // texture from an earlier call stay as they were.
        if (null == instanceInfo)
        {
            return;
        }
        if (null == instanceInfo.mapPath)
        {
            return;
        }
        if (null != name_label)
        {
            name_label.text = instanceInfo.Name;
        }

        // SetScale must run before any marker is placed, because it creates the mapInfo that
        // GetMapLocalPosByWorldPos uses below.
        SetScale(instanceInfo.coordinaterLD, instanceInfo.coordinaterRU, instanceInfo.coordinaterLU, instanceInfo.mapWidth, instanceInfo.mapHeight);

        mMapImgPath = mMapImgBase + instanceInfo.mapPath;
        // The texture arrives later through MapTextureLoaded; OnClose uses the same path and
        // callback to release it.
        UEGlobal.GetUIAsset(mMapImgPath, MapTextureLoaded);
        mScale = instanceInfo.mapScale;

        // Markers created by an earlier call are destroyed before the lists are refilled.
        ClearPoints(mConfigList);
        if (null != instanceInfo.mapPointList)
        {
            for (int i = 0; i < instanceInfo.mapPointList.Count; i++)
            {
                if (instanceInfo.mapPointList[i] != null)
                {
                    int homeTid = instanceInfo.mapPointList[i].homeTid;
                    DATA_TYPE dataType;
                    HOME_CONFIG homeConfig = UEGlobal.GetDataMan().GetData((uint)homeTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
                    // A house point gets a marker only if its homeTid resolves to a HOME_CONFIG;
                    // other points are skipped.
                    if (null != homeConfig)
                    {
                        DlgMapPoint mapPoint = GetDlgMapPoint();
                        mapPoint.transform.parent = _mapPointRoot.transform;
                        mapPoint.isFill = true;
                        mapPoint.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(instanceInfo.mapPointList[i].pos);
                        mapPoint.SetName(instanceInfo.mapPointList[i].name);
                        mapPoint.SetSpriteName(instanceInfo.mapPointList[i].imgPath);
                        mapPoint.SetWorldPos(instanceInfo.mapPointList[i].pos);
                        mapPoint.roleId = instanceInfo.mapPointList[i].homeTid;
                        mConfigList.Add(mapPoint);
                    }
                }
            }
        }

        ClearPoints(mTransList);
        if (null != instanceInfo.transPointList)
        {
            for (int i = 0; i < instanceInfo.transPointList.Count; i++)
            {
                if (instanceInfo.transPointList[i] != null)
                {
                    DlgMapPoint mapPoint = GetDlgMapPoint();
                    mapPoint.transform.parent = _mapPointRoot.transform;
                    mapPoint.isFill = true;
                    mapPoint.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(instanceInfo.transPointList[i].pos);
                    // Transfer markers get no name and the same icon as the transfer row of the
                    // legend.
                    mapPoint.SetName(null);
                    mapPoint.SetSpriteName("map_trans_ico");
                    mapPoint.SetWorldPos(instanceInfo.transPointList[i].pos);
                    mapPoint.roleId = instanceInfo.transPointList[i].id;
                    mTransList.Add(mapPoint);
                }
            }
        }

        _mapContainer.SetActive(true);

        if (null != _scrollview)
        {
            // The legend always has two rows and no select callback.
            _scrollview.Init(scrollListCount, OnCellCreate, null);
            _scrollview.UpdateView(-1);
        }

        // Runs last because it searches the house markers just built.
        SetCheckPosition(house_id);
    }

    private void SetCheckPosition(int id)
    {
        if (null == _mapCheck)
        {
            return;
        }
        // The check is hidden first, so it stays hidden when no house marker carries the id.
        _mapCheck.gameObject.SetActive(false);

        if (null == mConfigList)
        {
            return;
        }

        if (mConfigList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < mConfigList.Count; i++)
        {
            // The first marker with a matching roleId wins, and the check takes that marker's
            // local position.
            if (null != mConfigList[i] && mConfigList[i].roleId == id)
            {
                _mapCheck.gameObject.SetActive(true);
                _mapCheck.transform.localPosition = mConfigList[i].transform.localPosition;
                break;
            }
        }
     }

    private void MapTextureLoaded(string str, object obj)
    {
        // A failed load with a null asset leaves the current texture in place.
        if (null == obj)
        {
            return;
        }
        
        _mapTexture.mainTexture = obj as Texture;
        UEUITools.SnapTexure(_mapTexture);
    }

    private DlgMapPoint GetDlgMapPoint()
    {
        // The clone is created under the point root and activated, since the template it copies is
        // inactive.
        GameObject obj = UEMonoTools.CreateChild(_mapPointRoot, _pointInstance.gameObject);
        if (null != obj)
        {
            obj.SetActive(true);
            DlgMapPoint mapPoint = obj.GetComponent<DlgMapPoint>();
            obj.transform.parent = _mapPointRoot.transform;
            return mapPoint;
        }
        return null;
    }

    // Destroys the markers of the list (never the template) and empties it.
    private void ClearPoints(List<DlgMapPoint> points)
    {
        foreach (DlgMapPoint point in points)
        {
            if (null != point)
            {
                Object.Destroy(point.gameObject);
            }
        }
        points.Clear();
    }

    public void SetScale(Vector3 LD, Vector3 RU, Vector3 LU, float width, float height)
    {
        if (mapInfo == null)
        {
            mapInfo = new UEMapInfo();
        }
        mapInfo.init(LD, RU, LU, width, height);
    }

    private void OnCellCreate(DlgGridCell cell, int index)
    {
        // Indexes outside the two legend rows are ignored; component slot 0 is the label and slot
        // 1 the icon.
        if (index < 0 || index >= scrollListCount)
        {
            return;
        }
        if (index == 0)
        {
            UILabel nameLabel = cell.GetCellComponent<UILabel>(0);
            if (null != nameLabel)
            {
                nameLabel.text = UEGlobal.GetString("HOME_TRANSFER_POINT");
            }
            UISprite iconSprite = cell.GetCellComponent<UISprite>(1);
            if (null != iconSprite)
            {
                iconSprite.spriteName = "map_trans_ico";
            }
        }
        else if (index == 1)
        {
            UILabel nameLabel1 = cell.GetCellComponent<UILabel>(0);
            if (null != nameLabel1)
            {
                nameLabel1.text = UEGlobal.GetString("HOME_HOUSE");
            }
            UISprite iconSprite1 = cell.GetCellComponent<UISprite>(1);
            if (null != iconSprite1)
            {
                iconSprite1.spriteName = "map_home1_ico";
            }
        }
    }


    public override void OnClose()
    {
        base.OnClose();
        // The texture reference is dropped before the asset is released by its path.
        _mapTexture.mainTexture = null;
        UEUITools.ReleaseAsset(mMapImgPath, MapTextureLoaded, true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // After destroy the marker lists are null, and SetCheckPosition returns early on that.
        mConfigList = null;
        mTransList = null;
    }
}
