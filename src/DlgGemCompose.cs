/*
 * Drives gem composition. A folding list built from the GemCompose XML config lets the player pick
 * a target gem. The panel then shows that gem's material, its money cost, and how owned material
 * fills the material cells. A normal compose checks material count, level limit and money, all
 * read from the material's essence. A cash compose walks down the chain of lower-tier materials,
 * prices the gems to buy and asks for confirmation. Both send GemCompose with the material gem id,
 * and ComposeResult refreshes the views and plays a tween ending in an effect. SelectGemHandler
 * sets mSelectGemInfo and mMaterialEssence, which later steps read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgGemCompose : DlgPanel
{
    public enum GEM_COMPOSE_TYPE
    {
        Normal,
        Cash,
    }

    /// <summary>
    /// One tier in the chain built by CheckCashCompose. needNum of this tier's gem are required,
    /// haveNum are in the normal pack, and essence supplies the tier's batch size and id.
    /// </summary>
    private struct GemMaterialNode
    {
        public int needNum;
        public int haveNum;
        public int composeTime;
        public GEM_ESSENCE essence;
    }

    /// <summary>
    /// Number of cells that owned material is spread across in RefreshSelectInfo; it does not
    /// depend on compose_need_essence.
    /// </summary>
    private const int GEM_MATERIAL_NUM = 3;
    /// <summary>
    /// Child indexes passed to GetCellComponent for a material cell: the count label and the icon
    /// sprite.
    /// </summary>
    private const int CELL_NUM_LABEL = 0;
    private const int CELL_ICON = 1;
    /// <summary>
    /// Rebuilt by each CheckCashCompose call. Index 0 is the target's direct material, and each
    /// later entry is one tier lower.
    /// </summary>
    private List<GemMaterialNode> materialNodeList = new List<GemMaterialNode>();

    public DlgFoldingScrollView GemFoldingView;
    public DlgSimpleGridView MaterialGemView;
    public DlgInventoryItem GemItem;
    public UILabel MoneyLabel;
    public DlgButton ComposeBtn;
    public DlgButton CashBtn;
    public DlgButton GemHoverBtn;

    public int TweenGroup;
    public GameObject EffectNode;
    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    private UEGemComposeConf mComposeConf;
    private UEGemComposeConf.GemComposeInfo mSelectGemInfo;
    /// <summary>
    /// Essence of the selected gem's material. Its compose_need_essence, compose_need_money and
    /// compose_lvl_lmt govern the normal compose.
    /// </summary>
    private GEM_ESSENCE mMaterialEssence;
    /// <summary>
    /// Host level captured in OnInit and passed to every type cell.
    /// </summary>
    private int CurShowLevel;

    public override void OnInit()
    {
        base.OnInit();
        mComposeConf = UEGlobal.GetXmlConfigMan().GetConfig<UEGemComposeConf>(UEXmlConfigMan.ConfigType.GemCompose);

        if (ComposeBtn != null)
        {
            ComposeBtn.SetOnClickCallback(ComposeHandler);
        }

        if (CashBtn != null)
        {
            CashBtn.SetOnClickCallback(CashComposeHandler);
        }

        if (GemHoverBtn != null)
        {
            GemHoverBtn.SetOnClickCallback(GemHoverHandler);
        }

        if (mComposeConf != null && GemFoldingView != null)
        {
            if( CurShowLevel != UEGlobal.GetHostPlayerLevel())
            {
                CurShowLevel = UEGlobal.GetHostPlayerLevel();
            }
            GemFoldingView.Init(mComposeConf.typeList.Count, FoldCellCreate, FoldCellSelect);
            GemFoldingView.UpdateView(-1);
            // The first gem of the first type is selected up front. With no types, or an empty
            // first type, nothing is selected.
            if (mComposeConf.typeList.Count > 0)
            {
                if (mComposeConf.typeList[0].Gems != null)
                {
                    if (mComposeConf.typeList[0].Gems.Count > 0)
                    {
                        SelectGemHandler(mComposeConf.typeList[0].Gems[0]);
                    }
                }
            }
        }
    }

    private void FoldCellCreate(DlgGridCell cell, int index)
    {
        DlgGemComposeType compostCell = cell.GetComponent<DlgGemComposeType>();
        if (compostCell != null)
        {
            compostCell.SetInfo(mComposeConf.typeList[index],
                SelectGemHandler,CurShowLevel );
        }
    }

    private void FoldCellSelect(DlgGridCell cell, int index)
    {
        DlgGemComposeType compostCell = cell.GetComponent<DlgGemComposeType>();
        if (compostCell != null)
        {
            compostCell.SelectDefault();
        }
    }

    private void SelectGemHandler(UEGemComposeConf.GemComposeInfo gemInfo)
    {
        mSelectGemInfo = gemInfo;
        DATA_TYPE type;
        // Looks up the material's essence, not the target's; it is null if the id has no gem
        // essence.
        mMaterialEssence = UEGlobal.GetDataMan().GetData(mSelectGemInfo.matrrialGemId, ID_SPACE.ID_SPACE_ESSENCE, out type) as GEM_ESSENCE;

        if (MaterialGemView != null)
        {
            // The material grid is reinitialised on every selection so its cells show the new
            // material.
            MaterialGemView.Init(GemCellCreate, GemCellSelect);
            MaterialGemView.UpdateView(-1);
        }

        if (GemItem != null)
        {
            GemItem.SetItem(mSelectGemInfo.id);
        }

        RefreshSelectInfo();
    }

    private void RefreshSelectInfo()
    {
        if (mMaterialEssence != null)
        {
            if (MoneyLabel != null)
            {
                MoneyLabel.text = mMaterialEssence.compose_need_money.ToString();
            }
        }

        bool enoughMaterial = CheckMaterial();
        if (CashBtn != null)
        {
            // The cash-compose button appears only when material is short.
            CashBtn.Show(!enoughMaterial);
        }

        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (MaterialGemView != null && pack != null)
        {
            for (int i = 0; i < MaterialGemView.GetCellCount(); i++)
            {
                DlgGridCell cell = MaterialGemView.GetCell(i);
                if (cell == null)
                {
                    continue;
                }

                UILabel countLabel = cell.GetCellComponent<UILabel>(CELL_NUM_LABEL);
                // Cells without a count label are skipped, as is every cell while no material
                // essence is loaded.
                if (countLabel == null || mMaterialEssence == null)
                {
                    continue;
                }

                int totalNum = pack.GetItemTotalNum(mMaterialEssence.id);
                // Owned material is dealt round-robin into the cells. 7 gems give 2 each plus 1
                // extra, so the cells show 3/1, 2/1, 2/1. With 2 gems they show 1/1, 1/1 and a red
                // 0/1.
                int composeTime = totalNum / GEM_MATERIAL_NUM;
                int leftGem = totalNum % GEM_MATERIAL_NUM;
                if (leftGem > i)
                {
                    composeTime++;
                }

                if (composeTime >= 1)
                {
                    countLabel.color = Color.green;
                    countLabel.text = composeTime + "/1";
                }
                else
                {
                    countLabel.color = Color.red;
                    countLabel.text = 0 + "/1";
                }
            }
        }
    }

    private void GemCellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null && mMaterialEssence != null)
        {
            item.SetItem(mMaterialEssence.id);
            UISprite sp = cell.GetCellComponent<UISprite>(CELL_ICON);
            if (sp != null && item.IvtrItem != null)
            {
                UEUITools.SetSpriteName(sp, item.IvtrItem.GetIconName(), UEUITools.SpriteSetType.None);
                // Icons start hidden; ComposeResult shows them and TweenOver hides them again.
                sp.gameObject.SetActive(false);
            }
        }
    }

    private void GemCellSelect(DlgGridCell cell, int index)
    {
        UIUtility.ShowIvtrItemHover(mMaterialEssence.id, DlgEquipHover.From.Other);
    }

    private bool CheckMaterial(bool showNotify = false)
    {
        // A missing essence or pack counts as enough material.
        if (mMaterialEssence != null)
        {
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            if (pack != null)
            {
                int totalNumInPack = pack.GetItemTotalNum(mMaterialEssence.id);
                if (mMaterialEssence.compose_need_essence > totalNumInPack)
                {
                    if (showNotify)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("GEM_COMPOSE_NO_MATERIAL_GEM"), DlgTipMan.MessageType.ERROR);
                    }

                    return false;
                }
            }
        }

        return true;
    }

    private bool CheckLevel(bool showNotify = false)
    {
        if (mMaterialEssence != null)
        {
            int hostLevel = UEGlobal.GetHostPlayerLevel();
            if (mMaterialEssence.compose_lvl_lmt > hostLevel)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("GEM_COMPOSE_LEVEL_LIMIT"),
                    mMaterialEssence.compose_lvl_lmt), DlgTipMan.MessageType.ERROR);
                }

                return false;
            }
        }

        return true;
    }

    // 进行普通合成
    private void ComposeHandler()
    {
        // 判断材料是否够
        if (!CheckMaterial(true))
        {
            return;
        }

        if (!CheckLevel(true))
        {
            return;
        }

        // 判断钱是否足够
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // Money is checked only when the treasure object exists; otherwise the request is still
        // sent.
        if (treasure != null)
        {
            if (!treasure.CheckMoney(mMaterialEssence.compose_need_money, true))
            {
                return;
            }
        }

        // The normal compose sends the material gem id, not the target id.
        UEC2SCmd.GemCompose(mSelectGemInfo.matrrialGemId, GEM_COMPOSE_TYPE.Normal);
    }

    // 进行元宝合成
    private void CashComposeHandler()
    {
        if (!CheckLevel(true))
        {
            return;
        }

        int needMoney = 0;
        int needCash = 0;
        // needMoney becomes the material's compose money, and needCash the total price of the gems
        // that have to be bought.
        CheckCashCompose(mSelectGemInfo.id, ref needMoney, ref needCash);

        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return;
        }

        if (!treasure.CheckMoney(needMoney, true))
        {
            return;
        }

        string title = UEGlobal.GetString("GEM_COMPOSE_TITLE");
        string strContain = string.Empty;
        // The message that mentions cash is used only when something must be bought.
        if (needCash > 0)
        {
            strContain = string.Format(UEGlobal.GetString("GEM_COMPOSE_TIP1"), needCash, needMoney);
        }
        else
        {
            strContain = string.Format(UEGlobal.GetString("GEM_COMPOSE_TIP2"), needMoney);
        }

        // The gem id and material id travel as info1 and info2, so the confirm handler uses the
        // gem chosen when the box opened even if the selection changes meanwhile.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, strContain, title, CashComposeConfirm, mSelectGemInfo.id, mSelectGemInfo.matrrialGemId);
    }

    private void CashComposeConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            uint gemId = (uint)info1;
            uint matrrialId = (uint)info2;
            int needMoney = 0;
            int needCash = 0;
            // Costs are recomputed from the pack as it is when OK is pressed, not taken from the
            // prompt.
            CheckCashCompose(gemId, ref needMoney, ref needCash);
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure == null)
            {
                return;
            }

            if (!treasure.CheckMoney(needMoney, true))
            {
                return;
            }

            long ownCash = 0;
            // Cash is checked after money, and either failure stops the request.
            if (!treasure.CheckCash(needCash, ref ownCash, true, true))
            {
                return;
            }

            UEC2SCmd.GemCompose(matrrialId, GEM_COMPOSE_TYPE.Cash);
        }
    }

    // 根据合成的宝石 id 判断还需要多少材料，每个材料需要多少钱兑换，需要的元宝数和钻石数为多少 
    private void CheckCashCompose(uint composeGemId, ref int needMoney, ref int needCash)
    {
        // Cleared first, so nodes from an earlier call never carry over.
        materialNodeList.Clear();

        // composeNode describes the target's direct material, and its needNum is one batch of it.
        GemMaterialNode composeNode = CreateGemMaterialNode(composeGemId);
        if (composeNode.essence != null)
        {
            composeNode.needNum = composeNode.essence.compose_need_essence;
        }

        materialNodeList.Add(composeNode);
        // Appends one lower tier for each tier that is short.
        GetGemMaterialInfo(composeNode);
        if (materialNodeList.Count == 0)
        {
            return;
        }

        int lastIndex = materialNodeList.Count - 1;

        // If the deepest tier has enough, every loop pass is skipped and needCash stays 0.
        bool enough = (materialNodeList[lastIndex].needNum <= materialNodeList[lastIndex].haveNum);
        needMoney = composeNode.essence.compose_need_money;
        needCash = 0;
        int lastTime = 0;
        // Runs bottom-up. Each tier's total is what it owns plus lastTime, the gems crafted from
        // the tier below. Example with a batch of 3 at every tier, 1 direct material and 2 of the
        // tier below: at i=1 the total is 2, so 1 is bought and lastTime becomes 1. At i=0 the
        // total is 2, so 1 more is bought. needCash is then one price from each tier.
        for (int i = lastIndex; i >= 0; i--)
        {
            GemMaterialNode parent = materialNodeList[i];
            if (enough)
            {
                continue;
            }

            int haveToBuy = 0;
            int total = parent.haveNum + lastTime;
            int left = total % parent.essence.compose_need_essence;
            // Below the top, a tier buys just enough to round its total up to a full batch. A tier
            // with a total of 0 buys nothing and leaves the shortfall to the tiers above.
            if (left != 0 && i > 0)
            {
                haveToBuy = parent.essence.compose_need_essence - left;
            }

            // The top tier buys the whole gap up to one batch and buys nothing when it already has
            // a batch.
            if (i == 0)
            {
                if (total >= parent.essence.compose_need_essence)
                {
                    haveToBuy = 0;
                }
                else
                {
                    haveToBuy = parent.essence.compose_need_essence - total;
                }
            }

            lastTime = (total + haveToBuy) / parent.essence.compose_need_essence;
            // Each bought gem costs its own tier's price from the item price config.
            needCash = needCash + haveToBuy * GetReplaceCash((int)parent.essence.id);
        }
    }

    private void GetGemMaterialInfo(GemMaterialNode node)
    {
        // Stops at a tier that has enough or that has no gem essence; the latter also ends the
        // recursion after a failed lookup.
        if (node.needNum <= node.haveNum || node.essence == null)
        {
            return;
        }

        GemMaterialNode newNode = CreateGemMaterialNode(node.essence.id);
        if (newNode.essence != null)
        {
            // Example: being short by 2 of a tier whose material batch is 3 means 6 of the next
            // tier are needed.
            newNode.needNum = (node.needNum - node.haveNum) * newNode.essence.compose_need_essence;
            materialNodeList.Add(newNode);
        }

        GetGemMaterialInfo(newNode);
    }

    // 通过宝石id 拼装出需要的材料信息节点
    private GemMaterialNode CreateGemMaterialNode(uint gemId)
    {
        GemMaterialNode node = new GemMaterialNode();

        // The node describes the material of gemId, not gemId itself. GetMaterialId returns 0 when
        // gemId is not in the config.
        uint materialId = GetMaterialId(gemId);
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack != null)
        {
            node.haveNum = pack.GetItemTotalNum(materialId);
        }

        DATA_TYPE type;
        GEM_ESSENCE essence = UEGlobal.GetDataMan().GetData(materialId, ID_SPACE.ID_SPACE_ESSENCE, out type) as GEM_ESSENCE;
        if (essence != null)
        {
            node.essence = essence;
        }

        return node;
    }

    /// <summary>
    /// The price config's GetPrice for the gem's id, used as the cash cost of one bought gem.
    /// </summary>
    private int GetReplaceCash(int gemId)
    {
        UEItemPriceConf priceConf = UEGlobal.GetItemPriceConf();

        return priceConf.GetPrice(gemId);
    }

    /// <summary>
    /// Public refresh after a composition: updates every type cell and the selection info, shows
    /// the material icons, then plays TweenGroup.
    /// </summary>
    public void ComposeResult()
    {
        if (GemFoldingView != null)
        {
            for (int i = 0; i < GemFoldingView.GetCellCount(); i++)
            {
                DlgGridCell cell = GemFoldingView.GetCell(i);
                DlgGemComposeType compostCell = cell.GetComponent<DlgGemComposeType>();
                if (compostCell != null)
                {
                    compostCell.RefreshInfo();
                }
            }
        }

        RefreshSelectInfo();

        if (MaterialGemView != null)
        {
            for (int i = 0; i < MaterialGemView.GetCellCount(); i++)
            {
                DlgGridCell cell = MaterialGemView.GetCell(i);
                if (cell != null)
                {
                    UISprite sp = cell.GetCellComponent<UISprite>(CELL_ICON);
                    if (sp != null)
                    {
                        sp.gameObject.SetActive(true);
                    }
                }
            }
        }

        // The string names the TweenOver method below, so the two must stay in step.
        UEUITools.PlayTween(this, TweenGroup, true, "TweenOver");
    }

    private void TweenOver()
    {
        if (MaterialGemView != null)
        {
            for (int i = 0; i < MaterialGemView.GetCellCount(); i++)
            {
                DlgGridCell cell = MaterialGemView.GetCell(i);
                if (cell != null)
                {
                    UISprite sp = cell.GetCellComponent<UISprite>(CELL_ICON);
                    if (sp != null)
                    {
                        sp.gameObject.SetActive(false);
                    }
                }
            }
        }

        // The effect is added after the icons are hidden again.
        if (EffectNode != null)
        {
            UEGlobal.AddUIEffect(EffectPath, EffectNode.transform);
        }
    }

    private void GemHoverHandler()
    {
        UIUtility.ShowIvtrItemHover(mSelectGemInfo.id, DlgEquipHover.From.Other);
    }

    private uint GetMaterialId(uint gemId)
    {
        if (mComposeConf != null)
        {
            uint materialId = 0;
            for (int i = 0; i < mComposeConf.typeList.Count; i++)
            {
                // Stops the outer loop after the first match. The method returns 0 when no entry
                // has this id or the config is missing.
                if (materialId > 0)
                {
                    break;
                }

                if (mComposeConf.typeList[i].Gems != null)
                {
                    for (int j = 0; j < mComposeConf.typeList[i].Gems.Count; j++)
                    {
                        if (mComposeConf.typeList[i].Gems[j].id == gemId)
                        {
                            materialId = mComposeConf.typeList[i].Gems[j].matrrialGemId;
                            break;
                        }
                    }
                }
            }

            return materialId;
        }

        return 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        materialNodeList.Clear();
        materialNodeList = null;
    }
}
