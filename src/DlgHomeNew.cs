/*
 * Shows a home's card: notice-board text, owner head, VIP and name, league, house icon and type.
 * InitHomeBoard stores the sync entry and sends two requests; the replies arrive separately
 * through OnQueryMsgReceive and OnHouseInfoReceive, each filling its own widgets. OnInit clears
 * every widget and the stored state, so fields stay blank until the replies arrive.
 */
using USpeedUI;

public class DlgHomeNew : DlgPanel
{
    public UILabel homeBoard_Label;
    private string homeBoard_Str;
    public UISprite owner_Icon;
    public UISprite ownerVip_Icon;
    public UILabel ownerName_Label;
    public UILabel ownerLeague_Label;
    /// <summary>
    /// Set by InitHomeBoard; OnQueryMsgReceive reads the owner name and VIP level from it, so that
    /// reply fills those two widgets only if InitHomeBoard ran first.
    /// </summary>
    private UEGSS2CSyncHouseInfo.house_info homeinfo;
    public UISprite home_Icon;
    public UILabel homeType_Label;

    public DlgHomeNew()
    {
    }
    public override void OnInit()
    {
        base.OnInit();
        if(home_Icon != null)
        {
            home_Icon.spriteName = null;
        }
        if(homeBoard_Label != null)
        {
            homeBoard_Label.text = null;
        }
        if(owner_Icon != null)
        {
            owner_Icon.spriteName = null;
        }
        if(ownerVip_Icon != null)
        {
            ownerVip_Icon.spriteName = null;
        }
        if(ownerName_Label != null)
        {
            ownerName_Label.text = null;
        }
        if(ownerLeague_Label != null)
        {
            ownerLeague_Label.text = null;
        }
        homeBoard_Str = null;
        homeinfo = null;
    }

    /// <summary>
    /// A null entry leaves the dialog untouched. The house-info request needs the current world's
    /// instance id and is skipped when there is none, while the notice-board query is always sent
    /// with the host's id and the owner's id.
    /// </summary>
    public void InitHomeBoard(UEGSS2CSyncHouseInfo.house_info info)
    {
        if (info == null)
        {
            return;
        }
        homeinfo = info;
        UEWorld world = UEGlobal.GetCurWorld();
		if(world != null)
		{
			UEC2SCmd.GetHouseInfo(world.InstanceID, homeinfo.house_id);
		}
		UEC2SDlv.QueryHomeBoard(UEGlobal.GetHostPlayerID(), homeinfo.owner_id);
    }

    public void OnQueryMsgReceive(GNET.HomeAnnouncementQuery_Re cmd)
    {
        if (cmd != null)
        {
            homeBoard_Str = UEDataUtil.UnmarshalString(cmd.data);
            if (homeBoard_Label != null)
            {
                homeBoard_Label.text = homeBoard_Str;
            }
            if (owner_Icon != null)
            {
                UEUITools.SetSpriteName(owner_Icon, UEPlayerUtil.GetHeadIcon(cmd.prof, cmd.gender), UEUITools.SpriteSetType.None);
            }
            if(ownerVip_Icon != null)
            {
                VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
                if(vipConfig != null && homeinfo != null)
                {
                    // vip_level is used directly as an index into level_conf, so it must be within
                    // that array's bounds.
                    UEUITools.SetSpriteName(ownerVip_Icon,UIUtility.GetIconName((uint)vipConfig.level_conf[(int)homeinfo.vip_level].portrait_path),UEUITools.SpriteSetType.None);
                }
            }
            if(ownerName_Label != null && homeinfo != null)
            {
                ownerName_Label.text = homeinfo.owner_name;
            }
            if(ownerLeague_Label != null)
            {
                ownerLeague_Label.text = UEDataUtil.UnmarshalString(cmd.league_name);
            }
        }
    }

    public void OnHouseInfoReceive(UEGSS2CHomeGetHouseInfoRE cmd)
    {
        if(cmd == null)
        {
            return;
        }
        if(cmd.info == null)
        {
            return;
        }
        DATA_TYPE data_type;
        // The as-cast gives null when the template is missing or of another type, which leaves
        // home_Icon unchanged; the type label is still set from house_type.
        HOME_CONFIG data = UEGlobal.GetDataMan().GetData((uint)cmd.info.tid, ID_SPACE.ID_SPACE_CONFIG, out data_type) as HOME_CONFIG;
        if (home_Icon != null && data != null)
        {
            UEUITools.SetSpriteName(home_Icon, UIUtility.GetIconName((uint)data.house_id_icon), UEUITools.SpriteSetType.None);
        }
        if (homeType_Label != null)
        {
            // The key is built from the numeric house_type, e.g. type 3 reads
            // HOME_LANDMARK_TYPE_3.
            homeType_Label.text = UEGlobal.GetString("HOME_LANDMARK_TYPE_" + cmd.info.house_type);
        }
    }
}
