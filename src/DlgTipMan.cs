/*
 * Manages a stack of 2D notification lines. Each Show*Tip method builds a message and picks a
 * TipProperty, and ShowTip drops empty messages and hides the panel while a listed exception
 * dialog is visible. CreateMessage then either restarts the newest cell when its text matches, or
 * recycles the oldest cell once the queue is full, moves the remaining cells up and adds a new
 * cell. The queue keeps cells oldest first, and cells ask GetTipCount to decide when to hide the
 * panel. OnInit has to run before any tip is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;

/* 多功能提示框：
 * 1.提示金币、灵符、人气值开支信息
 * 2.提示物品获得信息
 * 3.提示错误信息
 * 4.提示成功信息
 */

public class DlgTipMan : DlgPanel
{
    public enum MessageType
    {
        ERROR,//错误的
        SUCCES,//成功的
        SPECIAL,//特殊的
        SYSTEM,//系统的
    }

    [Serializable]
    public class TipProperty
    {
        public Color msgColor;
        public int bgWidth;
        public Color bgColor;

        /// <summary>
        /// When true, a message equal to the newest cell's text restarts that cell instead of
        /// adding a new line.
        /// </summary>
        public bool IgnoreSameMsg = true;

        public int tweenGroupID;

        public string[] ExceptDialogs;
        public string[] ShowObjNames;
        public string[] HideObjNames;

        public string iconName;
    }

    [Serializable]
    public class ItemQualitySetting
    {
        public bool ChangeTextColor;
        public bool ChangeBgColor;
        /// <summary>
        /// Indexed by item.Quality, with six entries.
        /// </summary>
        public Color[] qualityColors = new Color[6];
        public int[] qualityTweenGroup = new int[6];
    }

    public GameObject CellRoot;

    public TipProperty ErrorProperty;
    public TipProperty SuccessProperty;

    public TipProperty ItemProperty;
    public TipProperty EquipProperty;
    public ItemQualitySetting ItemQuality;

    public TipProperty MoneyProperty;
    public TipProperty BindCashProperty;
    public TipProperty CashProperty;
    public TipProperty StrengthProperty;
    public TipProperty AchievePointProperty;
    public TipProperty LeagueContributionProperty;
    public TipProperty PlayerRepuSpreadProperty;
    public TipProperty FlowerProperty;

    /// <summary>
    /// Longest the queue may grow; also the pool size.
    /// </summary>
    public int MaxCount = 5;

    public float StayTime = 3;
    public float AlphaChangeTime = 1;
    /// <summary>
    /// Distance that each existing cell moves up whenever a new cell is added.
    /// </summary>
    public float CellDistY = 54;

    const int MAX_PROP_NUM = 3;
    const string PROP_SPACE = "    ";

    GameObject mPromptCellPrefab;
    UIResPool mResPool;

    /// <summary>
    /// Oldest cell at the front, so Dequeue recycles the oldest and the last element is the newest.
    /// </summary>
    Queue<DlgTipCell> mCellQueue = new Queue<DlgTipCell>();

    public override void OnInit()
    {
        base.OnInit();
        mPromptCellPrefab = GetDialog<DlgTipCell>().gameObject;
        mPromptCellPrefab.transform.parent = this.transform;
        mPromptCellPrefab.SetActive(false);
        mResPool = new UIResPool(gameObject, mPromptCellPrefab, MaxCount);
    }

    /// <summary>
    /// Counts only the queued cells that are showing. Faded cells stay in the queue until they are
    /// recycled, so this can be below the queue length.
    /// </summary>
    public int GetTipCount()
    {
        int count = 0;
        if(mCellQueue != null)
        {
            foreach(DlgTipCell cell in mCellQueue)
            {
                if(cell.IsShow())
                {
                    count += 1;
                }
            }
        }
        return count;
    }

    void ShowTip(string msg, TipProperty property)
    {
        if(string.IsNullOrEmpty(msg))
        {
            UELogMan.LogError("msg cannot be null or empty !");
            return;
        }
        if (property == null)
            return;
        if (property.ExceptDialogs != null && property.ExceptDialogs.Length > 0)
        {
            for (int i = 0; i < property.ExceptDialogs.Length; i++)
            {
                if (string.IsNullOrEmpty(property.ExceptDialogs[i]))
                    continue;
                DlgPanel dp = UEGlobal.GetUIMan().GetDialog(property.ExceptDialogs[i]);
                if (dp != null && dp.IsShow())
                {
                    // Hides the whole panel, not just this one message, while an exception dialog
                    // is visible.
                    Hide();
                    return;//屏蔽了界面
                }
            }
        }

        
        CreateMessage(msg, property);
    }

    public void ShowMoneyTip(long amount)
    {
        // The check is whether GetDialog returns a lottery dialog, not whether that dialog is
        // shown.
        DlgLottery cell = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if( cell !=null)
        {
            //do not show money notify in lottery!
            return;
        }
        ShowTip(GetResMsg(amount), MoneyProperty);
    }

    public void ShowBindCashTip(long amount)
    {
        DlgLottery cell = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (cell != null)
        {
            //do not show money notify in lottery!
            return;
        }
        ShowTip(GetResMsg(amount), BindCashProperty);
    }

    public void ShowCashTip(long amount)
    {
        DlgLottery cell = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (cell != null)
        {
            //do not show money notify in lottery!
            return;
        }
        ShowTip(GetResMsg(amount), CashProperty);
    }

    public void ShowStrengthTip(long amount)
    {
        ShowTip(GetResMsg(amount), StrengthProperty);
    }

    public void ShowAchievePointTip(long amount)
    {
        ShowTip(GetResMsg(amount), AchievePointProperty);
    }

    private string GetResMsg(long amount)
    {
        // The amount is the only format argument given to the localized resource text.
        return string.Format(UEGlobal.GetString("NOTYFY_RES"), amount);
    }

    public void ShowItemTip(UEIvtrItem item, int count)
    {
        // Because of this guard the count is at least 1 below, so msg always gets a value.
        if (item == null || count < 1)
            return;

        string itemName = null;
        //是否有颜色显示
        if (ItemQuality != null && ItemQuality.ChangeTextColor)
        {
            itemName = item.GetLinkNameWithColor();
        }
        else
        {
            itemName = item.GetLinkName();
        }

        string msg = null;
        if (count == 1)//单个物品
        {
            msg = string.Format(UEGlobal.GetString("NOTYFY_ITEM_ONE"), itemName, count);
        }
        else if (count > 1)//多个物品
        {
            msg = string.Format(UEGlobal.GetString("NOTYFY_ITEM_MUL"), itemName, count);
        }

        if (ItemProperty == null || EquipProperty == null)
            return;
        //处理品阶背景
        if (ItemQuality != null && ItemQuality.ChangeBgColor)
        {
            // Writes into the shared ItemProperty and EquipProperty, so the colour and tween group
            // stay in effect until the next item tip overwrites them.
            ItemProperty.bgColor = ItemQuality.qualityColors[item.Quality];
            EquipProperty.bgColor = ItemQuality.qualityColors[item.Quality];
        }
        // The tween group is also chosen by quality, but only when ChangeBgColor is set.
        if (ItemQuality != null && ItemQuality.ChangeBgColor)
        {
            ItemProperty.tweenGroupID = ItemQuality.qualityTweenGroup[item.Quality];
            EquipProperty.tweenGroupID = ItemQuality.qualityTweenGroup[item.Quality];
        }

        if (item.IsEquipment())
        {
            ShowTip(msg, EquipProperty);
        }
        else
        {
            ShowTip(msg, ItemProperty);
        }
    }

    public void ShowFlowerTip(string msg)
    {
        ShowTip(msg, FlowerProperty);
    }

    public void ShowLeagueContribution(int amount)
    {
        ShowTip(GetResMsg(amount), LeagueContributionProperty);
    }

    public void ShowPlayerRepuSpread(int amount)
    {
        ShowTip(GetResMsg(amount), PlayerRepuSpreadProperty);
    }

    public void ShowErrorTip(string msg)
    {
        ShowTip(msg, ErrorProperty);
    }

    public void ShowSuccessTip(string msg)
    {
        ShowTip(msg, SuccessProperty);
    }

    //显示增加的数值信息

    public class PlayerPropInc
    {
        public float num;
        public bool isPercent;
        public bool isSpeed;
        public string name;
        public string icon;

        /// <summary>
        /// Speed values use the SPEED_UNIT format, percent values go through
        /// GetMasterOrResistString truncated to int, and other values print as plain numbers. The
        /// result is wrapped in the [00FF00]...[-] colour markup; for example, name "Attack" with
        /// num 12 gives "Attack[00FF00]+12[-]".
        /// </summary>
        public string GetMsg()
        {
            string value;
            if (isSpeed == true)
            {
                value = string.Format(UEGlobal.GetString("SPEED_UNIT"), num);
            }
            else if (isPercent == true)
            {
                value = UEGlobal.GetMasterOrResistString((int)(num));
            }
            else
            {
                value = num.ToString();
            }
            return name + "[00FF00]+" + value + "[-]";
        }
    }

    protected void CreateMessage(string msg, TipProperty property)
    {
        //上一个cell
        DlgTipCell preCell = null;
        if (mCellQueue != null && mCellQueue.Count > 0)
        {
            // Queue only exposes its oldest element directly, so it is copied to an array to read
            // the newest one.
            preCell = mCellQueue.ToArray()[mCellQueue.Count - 1];
        }
        //和上一个cell文字内容相同的忽略
        if (property.IgnoreSameMsg && preCell != null && preCell.GetMsg() == msg)
        {
            // Reinitialises the matching cell with the new property and restarts its fade. No cell
            // is added and nothing moves.
            preCell.Init(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID, property.ShowObjNames,  
                property.HideObjNames, StayTime, AlphaChangeTime, property.iconName);
            preCell.Show();
            preCell.StartToChange();
        }
        else
        {
            //队列已经满了
            if (mCellQueue.Count >= MaxCount)
            {
                ///~ 回收最先创建的cell
                DlgTipCell oldCell = mCellQueue.Dequeue();
                if (oldCell != null)
                {
                    mResPool.ReleaseRes(oldCell.gameObject);
                }
            }
            //高度修正
            IEnumerator<DlgTipCell> ie = mCellQueue.GetEnumerator();
            while (ie.MoveNext())
            {
                ie.Current.transform.localPosition += new Vector3(0, CellDistY, 0);
            }

            //生成新cell
            DlgTipCell cell = CreateCell(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID ,property.ShowObjNames, 
                property.HideObjNames, property.iconName);
            UEMonoTools.SetChildIdentity(CellRoot, cell.gameObject);
            cell.Show();
            cell.StartToChange();
            // Enqueued last, which makes it the cell compared against the next message.
            mCellQueue.Enqueue(cell);
        }
    }

    protected DlgTipCell CreateCell(string msg, Color msgColor, int bgWidth, Color bgColor,int tweenGroupID,string[] ShowObjNames, string[] HideObjNames, string iconName)
    {
        DlgTipCell cell = null;
        if (mResPool != null)
        {
            GameObject go = mResPool.GetRes();
            go.SetActive(true);
            cell = go.GetComponent<DlgTipCell>();
            cell.Init(msg, msgColor, bgWidth, bgColor, tweenGroupID, ShowObjNames, HideObjNames, StayTime, AlphaChangeTime, iconName);
        }

        return cell;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // GetTipCount checks for null, so a cell that finishes after destruction gets a count of
        // 0.
        mCellQueue = null;
    }
}
