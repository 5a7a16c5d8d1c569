using UnityEngine;

/// <summary>
/// A lucky draw's result: the items drawn; drawn servants are shown one by one first
/// (DlgLotteryServant). The same draw can be made again.
/// </summary>
public class DlgLotteryResult : DlgPanel
{
    public DlgSimpleGridView ResultView;
    public GameObject ResultRoot;
    public DlgButton AgainBtn;
    public DlgButton OkBtn;

    public override void OnInit()
    {
        base.OnInit();
        ResultView.Init(OnCreateCell);
        AgainBtn.SetOnClickCallback(OnAgainClick);
        OkBtn.SetOnClickCallback(Close);
    }

    public override void OnShow()
    {
        base.OnShow();
        ResultView.UpdateView(-1);
        UELottery lottery = UEGlobal.GetLottery();
        if (lottery != null && lottery.WaitShowServant.Count > 0)
        {
            ShowServant(true);
            UEGlobal.GetUIMan().OpenDialog<DlgLotteryServant>(false);
        }
        else
        {
            ShowServant(false);
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        UELottery lottery = UEGlobal.GetLottery();
        if (lottery == null || index >= lottery.ResultItems.Length)
        {
            cell.Hide();
            return;
        }
        UEGSS2CLuckyDrawResult.Item result = lottery.ResultItems[index];
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            DATA_TYPE dt;
            SERVANT_CONFIG servant = UEGlobal.GetDataMan().GetData((uint)result.id, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_CONFIG;
            // A servant is shown as its stone
            item.SetItem(UEDataUtil.GetIvrtInfo(servant != null ? servant.stone_id : (uint)result.id), result.count);
        }
    }

    // While a drawn servant is shown, the item grid is hidden
    public void ShowServant(bool show)
    {
        if (ResultRoot != null)
            ResultRoot.SetActive(!show);
    }

    private void OnAgainClick()
    {
        UELottery lottery = UEGlobal.GetLottery();
        if (lottery != null)
        {
            lottery.RequestLuckyDraw(lottery.LastFundType, lottery.LastDrawType);
        }
    }
}
