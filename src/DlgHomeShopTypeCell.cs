/*
 * A furniture category row in a scroll list that shows a red point when at least one furniture id
 * in its list can be acted on: composed when opened from the shop, upgraded otherwise. Init sets
 * the label and the list and checks at once, then Tick re-checks about once per second.
 */
using System.Collections.Generic;
using USpeedUI;
using USpeedUI.UWidgets;

class DlgHomeShopTypeCell : DlgScrollCell
{
    public UILabel _typeName;

    /// <summary>
    /// Assigned from Init's argument, so this holds the caller's list, not a copy; later changes to
    /// that list show on the next refresh. Cleared in OnDestroy.
    /// </summary>
    private List<uint> furnitureIds;
    private bool IsFromShop;

    private UECounter mCounter = new UECounter();

    public DlgHomeShopTypeCell()
	{
    }

    public void Init(int SpecialIndex,int Index, List<uint> valuelst,bool isFromShop)
    {
        mCounter.period = 1000;
        mCounter.Reset(false);

        if (_typeName != null)
        {
            // The label key combines both indices, e.g. 2 and 5 read HOME_FURNITURE_TYPE_2_5.
            _typeName.text = UEGlobal.GetString("HOME_FURNITURE_TYPE_"+SpecialIndex+"_" + Index);
        }
        IsFromShop = isFromShop;
        furnitureIds = valuelst;
        Refesh();
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null)
        {
            int dt = (int)(UnityEngine.Time.deltaTime * 1000);
            if (mCounter.IncCounter((uint)dt))
            {
                Refesh();
                mCounter.Reset(false);
            }
        }
    }

    /// <summary>
    /// Stops at the first id that qualifies and shows the red point; if none qualify it hides it.
    /// When the needed manager or the list is null, the red point is left as it was.
    /// </summary>
    public void Refesh()
    {
        if (IsFromShop)
        {
            UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
            if (homelandMan != null && furnitureIds != null)
            {
                bool isShow = true;
                for (int i = 0; i < furnitureIds.Count; i++)
                {
                    if (homelandMan.isFurnitureCanCompose(furnitureIds[i],false))
                    {
                        isShow = false;
                        ShowRedPoint(!isShow, DlgButton.RedPointType.Red);
                        return;
                    }
                }

                ShowRedPoint(!isShow, DlgButton.RedPointType.Red);
            }
        }  
        else
        {
            UEHomeFunitureUpgradeMan homeFurnitureUpgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
            if (homeFurnitureUpgradeMan != null && furnitureIds != null)
            {
                bool isShow = true;
                for (int i = 0; i < furnitureIds.Count; i++)
                {
                    if (homeFurnitureUpgradeMan.CanUpgrade(furnitureIds[i], false))
                    {
                        isShow = false;
                        ShowRedPoint(!isShow, DlgButton.RedPointType.Red);
                        return;
                    }
                }

                ShowRedPoint(!isShow, DlgButton.RedPointType.Red);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        furnitureIds = null;
    }
}
