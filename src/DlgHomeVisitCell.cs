/*
 * Fills one row of the home visit list from a HouseItem and sends the enter-home request when its
 * button is pressed. SetCellInfo stores the owner's role id and sets the gift marker, name, door
 * number, head icon, button text and home type label. The button callback uses that stored id, so
 * it acts on the last house passed to SetCellInfo.
 */
using UnityEngine;
using GNET;
using GNET.Rpcdata;
/// <summary>
/// 家园拜访界面列表cell
/// </summary>
public class DlgHomeVisitCell : DlgFoldingScrollCell
{
    /// <summary>
    /// 拜访按钮按钮
    /// </summary>
    public DlgButton visit_Btn;
    /// <summary>
    /// 玩家头像Icon
    /// </summary>
    public UISprite player_icon;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public UILabel playerName_Label;
    /// <summary>
    /// 门牌号
    /// </summary>
    public UILabel houseNumer_Label;
    /// <summary>
    /// 庭院类型
    /// </summary>
    public UILabel houseType_Label;
    /// <summary>
    /// 拜访和去家里显示的文本 
    /// </summary>
    public UILabel homeVisit_Label;
    /// <summary>
    /// 礼品包装Icon
    /// </summary>
    public GameObject gift_Node;

    /// <summary>
    /// 玩家角色ID
    /// </summary>
    private long role_id;

    public override void OnInit()
    {
        base.OnInit();
        if (visit_Btn != null)
        {
            visit_Btn.SetOnClickCallback(OnVisitBtnClickCallBack);
        }
    }

    public void SetCellInfo(HouseItem data)
    {
        if (data != null)
        {
            // Kept for the visit button; before the first SetCellInfo it is 0.
            role_id = data.roleid;
            if (gift_Node != null)
            {
                // The gift marker is shown for any nonzero is_have_gift.
                gift_Node.SetActive(data.is_have_gift != 0 ? true : false);
            }
            if (playerName_Label != null)
            {
                playerName_Label.text = UEDataUtil.UnmarshalString(data.role_name);
            }
            if (houseNumer_Label != null)
            {
                houseNumer_Label.text = string.Format(UEGlobal.GetString("HOME_DOOR_NUMBER"), data.house_id);
            }
            if (player_icon != null)
            {
                UEUITools.SetSpriteName(player_icon, UEPlayerUtil.GetHeadIcon(data.prof, data.gender), UEUITools.SpriteSetType.None);
            }
            if (homeVisit_Label != null)
            {
                // The host's own home gets different button text from other players' homes; both
                // lead to the same EnterHome call.
                if (data.roleid == UEGlobal.GetHostPlayerID())
                {
                    homeVisit_Label.text = UEGlobal.GetString("HOME_GOTO_CELL");
                }
                else
                {
                    homeVisit_Label.text = UEGlobal.GetString("HOME_VISIT_CELL");
                }
            }
            DataMan dm = UEGlobal.GetDataMan();
			if (dm == null)
			{
			    // Without DataMan the home type label keeps whatever text it showed before.
			    return;
			}

            DATA_TYPE outType;
            INDOOR_CONFIG config = dm.GetData((uint)data.indoor_tid, ID_SPACE.ID_SPACE_CONFIG, out outType) as INDOOR_CONFIG;
            if (config != null)
            {
                if (houseType_Label != null)
                {
                    // The label text is looked up by building a string key from the config's
                    // home_type.
                    houseType_Label.text = UEGlobal.GetString("HOME_TYPE_" + config.home_type);
                }
            }
        }
    }
    private void OnVisitBtnClickCallBack()
    {
        UEC2SCmd.EnterHome(role_id);
    }
}
