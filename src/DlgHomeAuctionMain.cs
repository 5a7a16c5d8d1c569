/*
 * Hosts the two-tab homeland auction window. Each tab opens its own panel on first use and closes
 * the other one; later switches show the kept panel again. Hide and Close pass through to both
 * child panels. A counter fed by frame time refreshes the label showing the host's count of item
 * 2523 once per FRESH_PERIOD, and the same id supplies its icon. The selected tab index survives
 * hiding, so OnShow selects it again and reopens the matching panel.
 */
using System;
using UnityEngine;

public class DlgHomeAuctionMain : DlgPanel
{
	public DlgTabView       main_Tab;
	private string[]        tabNames;
	const int 				tabNum = 2;
	            
	// 住宅信息
	public DlgHostTreasure		treasure;		// 宝箱信息
    public UILabel              homeCash_Label;   // 家园币奖励
    public DlgButton            homeCash_Button;
    public UISprite             homeCash_Sprite;
    /// <summary>
    /// Child panels for tab 0 and tab 1. They are kept after Close, so later switches call Show on
    /// them instead of opening new ones.
    /// </summary>
    private DlgPanel            auctionFilter;
    private DlgPanel            auctionFilter2;

    private UECounter           fresh_counter;                 // 定时刷新
    private int                 selected_Tab_Index;
    const uint                  FRESH_PERIOD = 1000; // 1000 毫秒
    
	public DlgHomeAuctionMain()
	{

	}

    /// <summary>
    /// Sets up the refresh counter, loads tab titles from the keys HOME_AUCTION_TAB1 and
    /// HOME_AUCTION_TAB2, shows tab 0 and fills the item icon and count.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit ();

        fresh_counter = new UECounter();
        fresh_counter.period = FRESH_PERIOD;
        fresh_counter.Reset( false );
        fresh_counter.pause = false;

		tabNames = new string[tabNum];

		for( int i = 0; i < tabNames.Length ; ++i)
		{
			tabNames[i] = UEGlobal.GetString("HOME_AUCTION_TAB" + (i+1));
		}

		if( null != main_Tab )
		{
			main_Tab.Init( tabNames, OnSelectTab );
		    main_Tab.UpdateView(0);
		}
        if( homeCash_Button != null )
        {
            homeCash_Button.SetOnClickCallback (OnHomeCashButtionClick);
        }

        DATA_TYPE dwDataType; 
        DATA_ESSENCE essence = UEGlobal.GetDataMan().GetData(2523u, ID_SPACE.ID_SPACE_ESSENCE, out dwDataType) as DATA_ESSENCE;
        if(essence != null && homeCash_Sprite != null)
        {
            UEUITools.SetSpriteName(homeCash_Sprite, UIUtility.GetIconName(essence.item_prop.icon_path));
        }

        selected_Tab_Index = 0;
        UpdateHomeCashInfo();
    } 
	
    /// <summary>
    /// Only indexes 0 and 1 change panels; any other index leaves selected_Tab_Index unchanged but
    /// still refreshes the count.
    /// </summary>
    void OnSelectTab(DlgGridCell item, int index)
    {
        switch( index )
		{
		case 0:  //住宅拍卖
            if( null != auctionFilter2 )
            {
                auctionFilter2.Close();
            }
            if( null == auctionFilter )
            {
                auctionFilter = UIManager.Instance.OpenDialog<DlgHomeAuctionFilter>( false );
            }
            else 
            {
                if( !auctionFilter.IsShow() )
                {
                    auctionFilter.Show();
                }
            }
            selected_Tab_Index = index;
            break;
        case 1:  //一口价
            if( null != auctionFilter )
            {
                auctionFilter.Close();
            }
            if( null == auctionFilter2 )
            {
                auctionFilter2 = UIManager.Instance.OpenDialog<DlgHomeAuctionFilterBuy>( false );
            }
            else
            {
                if( !auctionFilter2.IsShow() )
                {
                    auctionFilter2.Show();
                }
            }
            selected_Tab_Index = index;
            break;
        }
        UpdateHomeCashInfo();
    }

    public override void OnShow()
    {
        base.OnShow ();
        if( null != main_Tab )
        {
            // 重新选择选项，触发消息
            main_Tab.SelectCell( selected_Tab_Index , true );
        }
    }

    public override void Hide()
    {
        base.Hide ();
        if (auctionFilter != null)
        {
            auctionFilter.Hide();
        }
        if (auctionFilter2 != null)
        {
            auctionFilter2.Hide();
        }
    }

    public override void Close ()
    {
        base.Close ();
        if( null != auctionFilter )
        {
            auctionFilter.Close();
        }
        if( null != auctionFilter2 )
        {
            auctionFilter2.Close();
        }
    }

    void OnHomeCashButtionClick()
    {
        UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
    }

    void UpdateHomeCashInfo()
    {
        int num = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
        if( homeCash_Label != null )
        {
            homeCash_Label.text = num.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if( null != fresh_counter )
        {
            // Frame time becomes whole milliseconds, e.g. 0.016 s becomes 16, and is added to the
            // counter. When the counter reports that FRESH_PERIOD has passed, the count is
            // refreshed and the counter restarts.
            Int32 interval = (Int32)(Time.deltaTime * 1000 );
            // 计数器递增
            if( fresh_counter.IncCounter( (UInt32)interval ))
            {
                UpdateHomeCashInfo();
                fresh_counter.Reset( false );
            }
        }
    }

    /// <summary>
    /// Ignores indexes outside the tab view's cell count; valid ones go through SelectCell with the
    /// same true flag that OnShow uses.
    /// </summary>
    public void SelectTab( int index )
    {
        if( null != main_Tab && 
            index >= 0 &&
            index < main_Tab.GetCellCount() )
        {
            main_Tab.SelectCell( index, true );
        }
    }
}
