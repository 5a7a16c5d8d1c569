/*
 * Drives the inventory panel: three bag tabs, a 24-cell grid that shows one page of the selected
 * bag, a page selector and action buttons. OnInit works out the page count from config, creates
 * per-bag view state keyed by bag type, and wires every callback. CurPage, MaxStorage and
 * CurSelectIndex all read and write the entry for CurPackType, so switching bags swaps all three
 * values together. The tab, page, drag and cell callbacks change that state and then call
 * UpdateShow, which maps bag slots onto the grid cells. SelectFrom decides whether tapping an item
 * shows a hover, sends it to chat or attaches it to a mail.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DlgInventory : DlgPanel
{
    // 共有三个背包
    public const int PACK_NUM = 3;
    /// <summary>
    /// Cells per page, and also the size of mItemCells and of the grid. A bag index therefore
    /// splits into page = index / 24 and cell = index % 24.
    /// </summary>
    public const int PAGE_ITEM_NUM = 24;

    /// <summary>
    /// Set in OnInit as max_pack_size / PAGE_ITEM_NUM using integer division, e.g. 72 / 24 = 3. It
    /// stays 0 when the config is missing.
    /// </summary>
    public int PACK_PAGE_NUM;

    /// <summary>
    /// View state kept for each bag. A new instance starts on page 0 with no selection (-1).
    /// </summary>
    public class CurPackInfo
    {
        public int currentPage;
        public int maxStorage;
        public int currentSelectItemIndex;

        public CurPackInfo()
        {
            currentPage = 0;
            maxStorage = 0;
            currentSelectItemIndex = -1;
        }
    }

    public DlgButton _arrangeBtn;
    public DlgButton _useBtn;

    public DlgGridView _girdView;
    public DlgSimpleTabView _curPageView;
    public DlgGridView _tabView;
    public UIDragRelease _dragRelease;
    public DlgButton _decompseBtn;
    public DlgButton _mountdecompseBtn;

    // 这个界面对道具的打开并不仅仅是用来显示，而且可以表示一个
    // 选择的动作。所以要用这个变量来判断是从哪里打开的，
    // 方便改变界面的表现方法
    public enum SelectItemFrom
    {
        Normal,
        Chatting,
        SendMail,
    }

    /// <summary>
    /// Read in OnCellSelect to choose what a tapped item does, and in BackButtonOnClick to choose
    /// how the panel leaves.
    /// </summary>
    public SelectItemFrom SelectFrom = SelectItemFrom.Normal;

    public IVTR_TYPE CurPackType;

    /// <summary>
    /// This getter and the ones below return -1, and their setters do nothing, when CurPackType has
    /// no entry (for example IVTR_INVALID) or after OnDestroy has cleared the dictionary.
    /// </summary>
    public int CurPage
    {
        get
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                return info.currentPage;
            }
            return -1;
        }
        set
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                info.currentPage = value;
            }
        }
    }

    public int MaxStorage
    {
        get
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                return info.maxStorage;
            }
            return -1;
        }

        set
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                info.maxStorage = value;
            }
        }
    }

    public int CurSelectIndex
    {
        get
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                return info.currentSelectItemIndex;
            }
            return -1;
        }
        set
        {
            CurPackInfo info = GetCurPackInfo(CurPackType);
            if (info != null)
            {
                info.currentSelectItemIndex = value;
            }
        }
    }

    /// <summary>
    /// 初始化道具ui上含有的Slot组
    /// </summary>
    private DlgInventoryItem[] mItemCells = new DlgInventoryItem[PAGE_ITEM_NUM];

    // 当前背包的初始化信息（如页数、可使用格子数、当前选中物品的序号）
    Dictionary<IVTR_TYPE, CurPackInfo> mCurPackInfos;

    /// <summary>
    /// Restored from config in OnInit, kept current by OnSelectedTabCell and saved back in OnClose,
    /// so the panel reopens on the last tab used.
    /// </summary>
    int mShowTabIndex;


    public override void OnInit()
    {
        base.OnInit();

        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg != null)
        {
            PACK_PAGE_NUM = cfg.max_pack_size / PAGE_ITEM_NUM;
        }

        // Must run before anything touches CurPage, MaxStorage or CurSelectIndex; without it those
        // properties are inert.
        InitCurPackInfo();

        // Default bag until a tab selection or ChangePack replaces it.
        CurPackType = IVTR_TYPE.IVTR_EQUIP_PACK;

        if (_arrangeBtn != null)
        {
            _arrangeBtn.SetOnClickCallback(OnArrangeBtnClick);
        }

        if (_useBtn != null)
        {
            _useBtn.SetOnClickCallback(OnUseBtnClick);
        }

        if (_decompseBtn != null)
        {
            _decompseBtn.SetOnClickCallback(OnDecomposeClick);
        }
        if (_mountdecompseBtn != null)
        {
            _mountdecompseBtn.SetOnClickCallback(OnMountSealDecomposeClick);
        }

        if (_dragRelease != null)
        {
            _dragRelease._callback += DragReleaseCallback;
        }

        if (_girdView != null)
        {
            _girdView.Init(PAGE_ITEM_NUM,
                               OnCellCreate, OnCellSelect);
            _girdView.UpdateView(-1);
        }
        // Loads the saved tab index before the tab view is initialised, because UpdateView is
        // given this value.
        if (UEGlobal.GetConfig() != null)
        {
            mShowTabIndex = UEGlobal.GetConfig().GetDlgIndexSetting(UEConfig.DlgSelectIndexEnum.CURINDEX_DLGINVENTORY);
        }

        if (_tabView != null)
        {
            _tabView.Init(PACK_NUM, OnCreatedTabCell, OnSelectedTabCell);
            _tabView.UpdateView(mShowTabIndex);
        }

        if (_curPageView != null)
        {
            _curPageView.Init(OnSelectPageCallback);
            _curPageView.UpdateView(0);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Re-reads the used/total counts for each tab every time the panel is shown.
        RefreshItemNum();
        // DlgEquip is opened next to this panel and closed again in OnClose.
        UEGlobal.GetUIMan().OpenDialog<DlgEquip>(false);
    }

    /// <summary>
    /// Clamps the requested page into [0, PACK_PAGE_NUM - 1] and then redraws. For example, index 5
    /// with 3 pages lands on page 2, and -1 lands on page 0.
    /// </summary>
    private void OnSelectPageCallback(DlgGridCell cell, int index)
    {
        if (index >= PACK_PAGE_NUM)
        {
            CurPage = PACK_PAGE_NUM - 1;
        }
        else if (index < 0)
        {
            CurPage = 0;
        }
        else
        {
            CurPage = index;
        }

        UpdateShow();
    }

    void OnCreatedTabCell(DlgGridCell cell, int index)
    {
        UILabel lab = cell.GetCellComponent<UILabel>(0);
        if (lab != null)
        {
            lab.text = UEGlobal.GetString("PACK_TAB" + (index + 1));
        }
    }
    /// <summary>
    /// CurPackType is switched before page 0 is forced in the selector, so the page change that
    /// follows applies to the new bag's state.
    /// </summary>
    void OnSelectedTabCell(DlgGridCell cell, int index)
    {
        CurPackType = GetIvtrTypeByIndex(index);
        // 文本信息变化
        _curPageView.ForceSelectCell(0, true);
        mShowTabIndex = index;
    }

    /// <summary>
    /// Tab order is fixed: 0 equip, 1 minion, 2 normal. Any other index gives IVTR_INVALID, which
    /// has no CurPackInfo entry.
    /// </summary>
    IVTR_TYPE GetIvtrTypeByIndex(int index)
    {
        if (index == 0)
        {
            return IVTR_TYPE.IVTR_EQUIP_PACK;
        }
        else if (index == 1)
        {
            return IVTR_TYPE.IVTR_MINION_PACK;
        }
        else if (index == 2)
        {
            return IVTR_TYPE.IVTR_NORMAL_PACK;
        }
        return IVTR_TYPE.IVTR_INVALID;
    }

    /// <summary>
    /// Inverse of GetIvtrTypeByIndex; returns -1 for any other bag type.
    /// </summary>
    public int GetIndexByIvtrType(IVTR_TYPE type)
    {
        if (type == IVTR_TYPE.IVTR_EQUIP_PACK)
        {
            return 0;
        }
        else if (type == IVTR_TYPE.IVTR_MINION_PACK)
        {
            return 1;
        }
        else if (type == IVTR_TYPE.IVTR_NORMAL_PACK)
        {
            return 2;
        }
        return -1;
    }

    /// <summary>
    /// Wraps around the pages. Left moves forward and Right moves back. With 3 pages, Left on page
    /// 2 gives (2+3+1)%3 = 0, and Right on page 0 gives (0+3-1)%3 = 2. Adding PACK_PAGE_NUM keeps
    /// the left operand non-negative before %.
    /// </summary>
    void DragReleaseCallback(UIDragRelease.Direction dir)
    {
        if (dir == UIDragRelease.Direction.Left)
        {
            CurPage = (CurPage + PACK_PAGE_NUM + 1) % PACK_PAGE_NUM;
            UpdateShow();
        }
        else if (dir == UIDragRelease.Direction.Right)
        {
            CurPage = (CurPage + PACK_PAGE_NUM - 1) % PACK_PAGE_NUM;
            UpdateShow();
        }
    }

    /// <summary>
    /// 整理背包按钮的回调
    /// </summary>
    void OnArrangeBtnClick()
    {
        // Arranges only the bag whose tab is current.
        if (UEGlobal.GetHostPackSet() != null)
        {
            UEGlobal.GetHostPackSet().ArrangeInventory(CurPackType);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        // Polls the arrange cooldown every tick and calls SetEnable only when the state actually
        // changes.
        if (_arrangeBtn != null && UEGlobal.GetHostPackSet() != null)
        {
            bool bCanClick = !UEGlobal.GetHostPackSet().IsArrangeCoolingdown();     // 这时候是整理背包 默认背包
            if(_arrangeBtn.IsEnable() != bCanClick)
            {
                _arrangeBtn.SetEnable(bCanClick, true);
            }
        }
    }

    /// <summary>
    /// 点击使用按钮的回调
    /// </summary>
    void OnUseBtnClick()
    {
        // CurSelectIndex is a position within the current page, not a bag index, so it is
        // converted to a bag index first.
        int bagIndex = CurSelectIndex < 0 ? CurSelectIndex : CurSelectIndex + CurPage * PAGE_ITEM_NUM;
        // Example: cell 5 on page 1 gives bag index 5 + 24 = 29. When nothing is selected the
        // index stays -1, and the item is used only if the lookup returns one.
        UEIvtrItem item = UEGlobal.GetPackItem(CurPackType, bagIndex);
        if (item != null)
        {
            item.Use(CurPackType, bagIndex);
        }
    }

    void OnDecomposeClick()
    {
        // The panel closes first. The forge decompose view opens only if DlgEquipMain is actually
        // showing afterwards.
        Close();
        DlgEquipMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);

        if (dlg != null && dlg.IsShow())
        {
            DlgEquipForge forge = dlg.OpenChild(DlgEquipMain.ChildPanelEnum.forge) as DlgEquipForge;
            if (forge != null)
            {
                forge.ShowDecompose();
            }
        }
    }
    void OnMountSealDecomposeClick()
    {
        Close();
        // The panel closes in every case. The compose dialog opens only when the mount seal
        // manager reports a mount id of 0 or more.
        if (UEGlobal.GetMountSealMan() != null && UEGlobal.GetMountSealMan().GetFirstCanEquipMountId() >= 0)
        {
            DlgMountSealCompose dlg = UEGlobal.GetUIMan().OpenDialog<DlgMountSealCompose>(false);
        }
    }

    void OnCellCreate(DlgGridCell cell, int index)
    {
        // Stores each created cell's DlgInventoryItem by its in-page index. UpdateShow writes to
        // all 24 entries, so every grid cell must pass through here first.
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        mItemCells[index] = item;
    }

    void OnCellSelect(DlgGridCell cell, int index)
    {
        // The selection is stored as an in-page index and the page is redrawn before the tapped
        // item is looked up.
        CurSelectIndex = index;

        UpdateShow();

        // Converts the cell to a bag index. Cells at or beyond max_pack_size stop here; with a
        // size of 72, page 2 cell 23 gives 71 and continues.
        int idx = index + CurPage * PAGE_ITEM_NUM;
        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg == null)
        {
            return;
        }
        if (idx >= cfg.max_pack_size)
        {
            return ;
        }
        // 显示快捷tips, 检查是否能弹出tips(按照道具没有索引的位置)
        if (mItemCells[index] != null)
        {

            if ((mItemCells[index]).IvtrItem != null)
            {

                // Normal mode clears the item's new tag, refreshes the cell's flags and shows a
                // hover keyed by the bag index.
                if (SelectFrom == SelectItemFrom.Normal)
                {
                    (mItemCells[index]).IvtrItem.ShowNewTag = false ;
                    (mItemCells[index]).reFreshFlag();

                    UIUtility.ShowIvtrItemHover(mItemCells[index].IvtrItem,
                        DlgEquipHover.From.EquipPack, EQUIPMENT_SLOT.INVALID, idx);
                }
                else if (SelectFrom == SelectItemFrom.Chatting)
                {
                    // In chat mode the panel closes before the item is handed to the chat manager.
                    Close();

                    if (UEGlobal.GetChatMan() != null)
                    {
                        UEGlobal.GetChatMan().AddIvtrItemInfo(mItemCells[index].IvtrItem, idx, CurPackType);
                    }
                }
                else if (SelectFrom == SelectItemFrom.SendMail && UEDistrictConf.IsMailSupportAddonAndMoney())
                {
                    // In mail mode the panel closes only if the mail dialog accepts the item. This
                    // branch also requires district support for mail attachments.
                    DlgMailEdit dlg = UEGlobal.GetUIMan().GetDialog<DlgMailEdit>() as DlgMailEdit;
                    if (dlg != null && dlg.AddIvtrItemInfo(mItemCells[index].IvtrItem, idx, CurPackType))
                    {
                        Close();
                    }
                }
            }
            else if (mItemCells[index].IvtrSlotState == DlgInventoryItem.State.Locked)
            {
                // 检查背包是否已经扩充到极限 1 + PAGE_ITEM_NUM * CurPage             （背包Size - 24*page - 当前格子索引）
                // 表示现在已经扩充的格子中最靠前的一个格子index （第n页 index = 24* n 即格子的最前位置）
                UEInventory pack = UEGlobal.GetHostPack(CurPackType);
                // A missing bag counts as size 0, so the check below treats the full max_pack_size
                // as still available.
                int packPageTotal = pack != null ? pack.GetSize() : 0;
                if (cfg.max_pack_size - packPageTotal > 0)
                {

                    DlgInventoryUnlock dlg = UEGlobal.GetUIMan().OpenDialog<DlgInventoryUnlock>(false) as DlgInventoryUnlock;

                    if (dlg != null)
                    {
                        // Buys enough slots to unlock up to and including the tapped cell.
                        // Example: bag size 30, page 1, cell 9 (bag index 33) gives 9 + 1 + 24 -
                        // 30 = 4, which opens slots 30 to 33.
                        int count = index + 1 + PAGE_ITEM_NUM * CurPage - packPageTotal;   // 格子满了 再买则扩充到下一个没开启的格子前
                        // The dialog receives the remaining capacity, e.g. 72 - 30 = 42.
                        dlg.InitData(cfg.max_pack_size - packPageTotal);
                        dlg.CurPackType = CurPackType;
                        dlg.setBuyCount(count);
                    }
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("PACK_EXTEND_MAX_LIMIT"), DlgTipMan.MessageType.ERROR,false);

                }
            }
        }
    }

    /// <summary>
    /// 初始化当前背包信息
    /// </summary>
    void InitCurPackInfo()
    {
        // Only these three bag types get entries. The property accessors fall back to -1 or no-op
        // for any other type.
        mCurPackInfos = new Dictionary<IVTR_TYPE, CurPackInfo>();
        mCurPackInfos.Add(IVTR_TYPE.IVTR_EQUIP_PACK, new CurPackInfo());
        mCurPackInfos.Add(IVTR_TYPE.IVTR_NORMAL_PACK, new CurPackInfo());
        mCurPackInfos.Add(IVTR_TYPE.IVTR_MINION_PACK, new CurPackInfo());
    }

    /// <summary>
    /// 获取背包的信息
    /// </summary>
    CurPackInfo GetCurPackInfo(IVTR_TYPE packType)
    {
        // Returns null when the dictionary is not yet built or has been cleared, or when the type
        // has no entry.
        CurPackInfo info = null;
        if (mCurPackInfos != null)
        {
            mCurPackInfos.TryGetValue(packType, out info);
        }

        return info;
    }
    /// <summary>
    /// 刷新UI显示
    /// 重置其中每个格子状态（什么都没有，绑定、装备等等 ）
    /// </summary>
    public void UpdateShow()
    {
        UEIvtrItem item = null;

        UEInventory item_inventory = UEGlobal.GetHostPack(CurPackType);
        // With no bag object the size is 0, and every cell on the page is drawn as Locked.
        int packSize = item_inventory != null ? item_inventory.GetSize() : 0;
        
        //GetCellByindex获取当前存储的页数开始的格子的index 显示道具
        //不是根据道具id来获取格子ui 
        //当前页开始的格子的id
        if (_mountdecompseBtn != null && _decompseBtn != null)
        {
            // On the normal bag, decompose is hidden and mount decompose is shown only if a mount
            // is available; it is never hidden in that branch. Other bags show decompose and hide
            // mount decompose.
            if (CurPackType == IVTR_TYPE.IVTR_NORMAL_PACK)
            {
                if (UEGlobal.GetMountSealMan() != null && UEGlobal.GetMountSealMan().GetFirstCanEquipMountId() >= 0)
                {
                    _mountdecompseBtn.Show(true);
                }
                _decompseBtn.Show(false);
            }
            else
            {
                _mountdecompseBtn.Show(false);
                _decompseBtn.Show(true);
            }
        }
        MaxStorage = packSize;
        int startIndex = CurPage * PAGE_ITEM_NUM;

        //当前页最后一个格子
        int maxIdx = Mathf.Min((CurPage + 1) * PAGE_ITEM_NUM, packSize);
        
        // 重新为当前页的格子设置道具
        int index = startIndex;
        // Cells below maxIdx show their slot as Empty or Occupied; the rest are Locked but still
        // carry their bag index. Example: size 30 on page 1 gives start 24 and maxIdx min(48, 30)
        // = 30, so cells 0 to 5 map to slots 24 to 29 and cells 6 to 23 are Locked with indices 30
        // to 47.
        for (int idx = 0; idx < PAGE_ITEM_NUM; idx++)
        {
            if (index < maxIdx)
            {
                item = UEGlobal.GetPackItem(CurPackType, index);
                if (item == null)
                {
                    mItemCells[idx].SetItem(index, DlgInventoryItem.State.Empty);
                }
                else
                {
                    mItemCells[idx].SetItem(index, DlgInventoryItem.State.Occupied, item);
                }
            }
            else
            {
                mItemCells[idx].SetItem(index, DlgInventoryItem.State.Locked);
            }

            index++;
        }

        if (_curPageView != null)
        {
            // Keeps the page selector in step with CurPage after drag or programmatic page
            // changes.
            _curPageView.SelectCell(CurPage, false);
        }
    }

    public void ChangeToPage(int nextPage)
    {
        // Ignores out-of-range pages and does not redraw when the page is unchanged.
        if (nextPage < 0 || nextPage >= PACK_PAGE_NUM || CurPage == nextPage)
        {
            return;
        }

        CurPage = nextPage;
        UpdateShow();
    }

    public void ChangePack(IVTR_TYPE packType)
    {
        // Accepts only the three bags that have state. It does not move the tab selection or
        // update mShowTabIndex.
        if (packType != IVTR_TYPE.IVTR_EQUIP_PACK &&
            packType != IVTR_TYPE.IVTR_NORMAL_PACK &&
            packType != IVTR_TYPE.IVTR_MINION_PACK)
        {
            return;
        }
        CurPackType = packType;

        UpdateShow();
    }

    public void RefreshItemNum()
    {
        List<DlgGridCell> cellList = _tabView.GetCellList();
        if (cellList == null)
        {
            return;
        }
        for (int i = 0; i < cellList.Count; i++)
        {
            // Each tab cell is expected to hold a label at component 1 and a mask at component 2.
            // Tab i maps to a bag through GetIvtrTypeByIndex, so the list order must match the tab
            // order.
            UILabel lab = cellList[i].GetCellComponent<UILabel>(1);
            Transform maskTrans = cellList[i].GetCellComponent<Transform>(2);
            if (lab != null && maskTrans != null)
            {
                IVTR_TYPE ivtrType = GetIvtrTypeByIndex(i);
                UEInventory inventory = UEGlobal.GetHostPack(ivtrType);
                if (inventory != null)
                {
                    // Label text is "used/size", e.g. "18/24". The mask turns on only when the bag
                    // is full.
                    StringBuilder sb = new StringBuilder(inventory.GetNonEmptySlotNum().ToString());
                    sb.Append("/");
                    sb.Append(inventory.GetSize().ToString());
                    lab.text = sb.ToString();
                    maskTrans.active = inventory.GetNonEmptySlotNum() == inventory.GetSize();
                }
            }
        }
    }
    // back to last dlg
    protected override void BackButtonOnClick()
    {
        // Clears the new-item tags in all three bags before leaving. The Normal mode returns
        // through the base back handling; chat and mail modes just close.
        UEInventory iteminventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
       iteminventory.RemoveAllitemNewTag();
       iteminventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_MINION_PACK);
       iteminventory.RemoveAllitemNewTag();
       iteminventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
       iteminventory.RemoveAllitemNewTag();
       if (SelectFrom == SelectItemFrom.Normal)
       {
           base.BackButtonOnClick();
       }
       else
       {
           Close();
       }
    }

    public void OnGoldBtnClick()
    {
        Close();
          UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    public override DlgCellBase GetCellByID(uint id)
    {
        IVTR_TYPE curType = IVTR_TYPE.IVTR_INVALID;
        int curIndex = -1;
        if (UEGlobal.GetHostPackSet() == null)
        {
            return null;
        }
        // Locates the item's bag and slot by id. An unknown id gives IVTR_INVALID and the method
        // returns null.
        UEGlobal.GetHostPackSet().FindItem(id, out curType, out curIndex);

        if (curType == IVTR_TYPE.IVTR_INVALID)
        {
            return null;
        }
        ChangePack(curType);

        if (curIndex >= 0)
        {
            // Example: slot 29 gives page 1 and cell 5. When the panel is hidden the page is not
            // changed, so the returned cell shows whatever page is current.
            int pageIndex = curIndex / PAGE_ITEM_NUM;
            int cellIndex = curIndex % PAGE_ITEM_NUM;
            if (IsShow())
            {
                ChangeToPage(pageIndex);
            }
            return _girdView.GetCell(cellIndex);
        }
        return null;
    }

    public override void OnClose()
    {
        base.OnClose();
        // Closes the DlgEquip opened in OnShow and saves the current tab index.
        UEGlobal.GetUIMan().CloseDialog<DlgEquip>();
        if (UEGlobal.GetConfig() != null)
        {
            UEGlobal.GetConfig().SaveDlgIndexSetting(UEConfig.DlgSelectIndexEnum.CURINDEX_DLGINVENTORY, mShowTabIndex);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // After this, GetCurPackInfo returns null, so the page and selection properties read -1.
        mItemCells = null;
        mCurPackInfos = null;
    }
}
