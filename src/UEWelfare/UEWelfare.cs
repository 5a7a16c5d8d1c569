/*
 * Welfare reward data. Award decodes one reward slot, where the sign of the id picks experience,
 * money, bound cash or an item. BatchAward is one reward tier of a welfare activity: the
 * constructor gives it its numbers, and InitAward then fills up to sixteen slots from the
 * batch-award table held by the welfare manager. To report its state, remaining need, count and
 * visibility, a tier asks its owning activity. Buy-back tiers also use the template and level
 * range set after construction. UEWelfareDef names activity ids that the manager looks up.
 */
using System.Collections.Generic;
using UEngine.Win.UI;

namespace UEWelfare
{
    public class Award
    {
        public int awardID;

        public int awardAmount;

        public int awardProf;

        /// <summary>
        /// Ids -3, -2 and -1 are the currency kinds and any positive id is an item. Id 0, and any
        /// id below -3, gives None.
        /// </summary>
        public AwardType GetAwardType()
        {
            if (this.awardID == -3)
            {
                return AwardType.Exp;
            }
            if (this.awardID == -2)
            {
                return AwardType.Money;
            }
            if (this.awardID == -1)
            {
                return AwardType.BindCash;
            }
            if (this.awardID > 0)
            {
                return AwardType.Item;
            }
            return AwardType.None;
        }
    }

    public class BatchAward
    {
        private UEWelfareActivity mActivity;

        /// <summary>
        /// The tier's position inside its activity, used to ask the activity for this tier's state
        /// and server count.
        /// </summary>
        private int mIndex;

        private UIDataBatchAward mUIData;

        private int mDoubleVip;

        /// <summary>
        /// The progress value this tier needs. GetCondNeedValue subtracts the activity's current
        /// value from it.
        /// </summary>
        private int mThreshold;

        /// <summary>
        /// Compared raw against the client special config in CanShow, but passed through the
        /// platform text lookup in GetChargeID.
        /// </summary>
        private string mChargeID;

        private int mLimitVip;

        /// <summary>
        /// Total count of the tier. GetNumber subtracts the count the server reports.
        /// </summary>
        private int mNum;

        private int mPrice;

        private int mOriPrice;

        private int mWeight;

        private UIDataBuyBack mUIDataBuyBackTempl;

        /// <summary>
        /// Both level bounds start at the full int range, so no level limit applies until
        /// SetLevelLimit. CanShow treats the minimum as inclusive and the maximum as exclusive.
        /// </summary>
        private int mMinLevel = -2147483648;

        private int mMaxLevel = 2147483647;

        private List<Award> mProfAwards;

        /// <summary>
        /// Filled only by InitAward through AddAward, and empty slots are skipped. Each InitAward
        /// call appends up to sixteen entries to what is already here.
        /// </summary>
        private List<Award> mAwards = new List<Award>();

        /// <summary>
        /// The list is built on the first read and then cached. It keeps awards whose profession is
        /// 0, meaning any, or equals the host player's profession at that moment. Later changes to
        /// the profession or to mAwards do not rebuild it.
        /// </summary>
        public List<Award> ProfAwards
        {
            get
            {
                if (this.mProfAwards == null)
                {
                    this.mProfAwards = new List<Award>();
                    for (int i = 0; i < this.mAwards.Count; i++)
                    {
                        if (this.mAwards[i].awardProf == 0 || UEGlobal.GetHostPlayer().Profession == this.mAwards[i].awardProf)
                        {
                            this.mProfAwards.Add(this.mAwards[i]);
                        }
                    }
                }
                return this.mProfAwards;
            }
        }

        /// <summary>
        /// The itemID argument is stored as the charge id, not as an award item.
        /// </summary>
        public BatchAward(UEWelfareActivity activity, int index, int doubleVip, int threshold, string itemID, int limitVip, int num, int price, int oriPrice, int weight)
        {
            this.mActivity = activity;
            this.mIndex = index;
            this.mDoubleVip = doubleVip;
            this.mThreshold = threshold;
            this.mChargeID = itemID;
            this.mLimitVip = limitVip;
            this.mNum = num;
            this.mPrice = price;
            this.mOriPrice = oriPrice;
            this.mWeight = weight;
        }

        /// <summary>
        /// Returns null until InitAward has found a table row for this tier.
        /// </summary>
        public string GetName()
        {
            if (this.mUIData != null)
            {
                return UEUITools.GetTextByPlatfrom(this.mUIData.name);
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when InitAward found no table row.
        /// </summary>
        public int GetID()
        {
            if (this.mUIData != null)
            {
                return this.mUIData.id;
            }
            return -1;
        }

        public int GetAwardCountByType(AwardType awardType)
        {
            int num = 0;
            if (this.mAwards != null)
            {
                for (int i = 0; i < this.mAwards.Count; i++)
                {
                    if (this.mAwards[i] != null && this.mAwards[i].GetAwardType() == awardType)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// If the welfare manager is missing or has no row with this id, mUIData stays null and no
        /// awards are added. Otherwise the sixteen slot triples are read in order.
        /// </summary>
        public void InitAward(int id)
        {
            this.mUIData = ((UEGlobal.GetWelfareMan() == null) ? null : UEGlobal.GetWelfareMan().GetUIDataBatchAwardByID(id));
            if (this.mUIData != null)
            {
                this.AddAward(this.mUIData.award_id1, this.mUIData.award_mount1, this.mUIData.award_prof1);
                this.AddAward(this.mUIData.award_id2, this.mUIData.award_mount2, this.mUIData.award_prof2);
                this.AddAward(this.mUIData.award_id3, this.mUIData.award_mount3, this.mUIData.award_prof3);
                this.AddAward(this.mUIData.award_id4, this.mUIData.award_mount4, this.mUIData.award_prof4);
                this.AddAward(this.mUIData.award_id5, this.mUIData.award_mount5, this.mUIData.award_prof5);
                this.AddAward(this.mUIData.award_id6, this.mUIData.award_mount6, this.mUIData.award_prof6);
                this.AddAward(this.mUIData.award_id7, this.mUIData.award_mount7, this.mUIData.award_prof7);
                this.AddAward(this.mUIData.award_id8, this.mUIData.award_mount8, this.mUIData.award_prof8);
                this.AddAward(this.mUIData.award_id9, this.mUIData.award_mount9, this.mUIData.award_prof9);
                this.AddAward(this.mUIData.award_id10, this.mUIData.award_mount10, this.mUIData.award_prof10);
                this.AddAward(this.mUIData.award_id11, this.mUIData.award_mount11, this.mUIData.award_prof11);
                this.AddAward(this.mUIData.award_id12, this.mUIData.award_mount12, this.mUIData.award_prof12);
                this.AddAward(this.mUIData.award_id13, this.mUIData.award_mount13, this.mUIData.award_prof13);
                this.AddAward(this.mUIData.award_id14, this.mUIData.award_mount14, this.mUIData.award_prof14);
                this.AddAward(this.mUIData.award_id15, this.mUIData.award_mount15, this.mUIData.award_prof15);
                this.AddAward(this.mUIData.award_id16, this.mUIData.award_mount16, this.mUIData.award_prof16);
            }
        }

        /// <summary>
        /// Award id 0 marks an empty slot and is dropped. Amount and profession are stored exactly
        /// as given.
        /// </summary>
        private void AddAward(int award_id, int award_mount, int award_prof)
        {
            if (award_id != 0)
            {
                Award item = new Award
                {
                    awardID = award_id,
                    awardAmount = award_mount,
                    awardProf = award_prof
                };
                this.mAwards.Add(item);
            }
        }

        /// <summary>
        /// A tier with no owning activity counts as Unfinished.
        /// </summary>
        public BatchAwardState GetState()
        {
            if (this.mActivity != null)
            {
                return this.mActivity.GetAwardStateByIndex(this.mIndex);
            }
            return BatchAwardState.Unfinished;
        }

        public UEWelfareActivity GetActivity()
        {
            return this.mActivity;
        }

        public int GetDoubleVipLevel()
        {
            return this.mDoubleVip;
        }

        public int GetThreshold()
        {
            return this.mThreshold;
        }

        public int GetPrice()
        {
            return this.mPrice;
        }

        public int GetOriPrice()
        {
            return this.mOriPrice;
        }

        public string GetChargeID()
        {
            return UEUITools.GetTextByPlatfrom(this.mChargeID);
        }

        /// <summary>
        /// Returns an empty string, not null, when no table row was found.
        /// </summary>
        public string GetIcon()
        {
            if (this.mUIData != null)
            {
                return UIUtility.GetIconName((uint)this.mUIData.ico_path_id);
            }
            return string.Empty;
        }

        /// <summary>
        /// Example: threshold 100 and current value 30 give 70. Once the current value passes the
        /// threshold the result goes negative. With no activity it is 0.
        /// </summary>
        public int GetCondNeedValue()
        {
            if (this.mActivity != null)
            {
                return this.mThreshold - this.mActivity.GetCurValue();
            }
            return 0;
        }

        /// <summary>
        /// Missing VIP info counts as level 0, so any tier with a VIP limit above 0 is then hidden.
        /// </summary>
        private bool VipLvValid()
        {
            int num = (UEGlobal.GetVipInfo() == null) ? 0 : UEGlobal.GetVipInfo().VipLevel;
            return num >= this.mLimitVip;
        }

        /// <summary>
        /// Checks run in order and the first failure hides the tier. The VIP limit comes first,
        /// then the six-yuan rule, then the activity-kind rules. Tiers of any other activity kind,
        /// or with no activity, are shown.
        /// </summary>
        public bool CanShow()
        {
            if (!this.VipLvValid())
            {
                return false;
            }
            // When the six-yuan welfare switch is off, a tier is hidden only if the activity id
            // and the raw charge id both match the client special config.
            if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SHOW_6YUAN_WELFARE) && UEGlobal.GetClientSpecialConf() != null && this.mActivity != null && UEGlobal.GetClientSpecialConf().Welfare6YuanConfID == this.mActivity.GetID() && UEGlobal.GetClientSpecialConf().Welfare6YuanConfChargeID == this.mChargeID)
            {
                return false;
            }
            if (this.mActivity != null)
            {
                if (this.mActivity.IsBuyBackActivity())
                {
                    // Example: limits 30 and 40 show the tier at levels 30 to 39 and hide it at
                    // 40. A buy-back tier is also hidden when no purchases are left.
                    if (UEGlobal.GetPlayerLevel() < this.mMinLevel || UEGlobal.GetPlayerLevel() >= this.mMaxLevel)
                    {
                        return false;
                    }
                    if (this.GetNumber() <= 0)
                    {
                        return false;
                    }
                }
                else if (this.mActivity.IsOpenServerActivity())
                {
                    // An open-server tier returns here without reaching the final true. It shows
                    // only when its index is an open-server award index and the activity is Doing.
                    return this.mActivity.IsOpenServerAwardIndex(this.mIndex) && this.mActivity.GetState() == UEWelfareActivity.ActivityState.Doing;
                }
            }
            return true;
        }

        /// <summary>
        /// Buy-back tiers return the server's remaining times for their template id. Other tiers
        /// return the total minus the server count, or the full total when the server count is
        /// negative. Example: total 5 and server count 2 give 3.
        /// </summary>
        public int GetNumber()
        {
            if (this.mActivity != null && this.mActivity.IsBuyBackActivity())
            {
                return ((UEWelfareActivityBuyBack)this.mActivity).GetLeftTimes(this.GetBuyBackID());
            }
            int serverNumber = this.mActivity.GetServerNumber(this.mIndex);
            if (serverNumber >= 0)
            {
                return this.mNum - serverNumber;
            }
            return this.mNum;
        }

        /// <summary>
        /// Returns the threshold, the same value as GetThreshold.
        /// </summary>
        public int GetCurVip()
        {
            return this.GetThreshold();
        }

        public void SetBuyBackTempl(UIDataBuyBack uiDataBuyBackTempl)
        {
            this.mUIDataBuyBackTempl = uiDataBuyBackTempl;
        }

        /// <summary>
        /// Returns 0 when no buy-back template was set. GetLeftTimes then looks up template id 0.
        /// </summary>
        public uint GetBuyBackID()
        {
            if (this.mUIDataBuyBackTempl != null)
            {
                return (uint)this.mUIDataBuyBackTempl.id;
            }
            return 0u;
        }

        public void SetLevelLimit(int minLevel, int maxLevel)
        {
            this.mMinLevel = minLevel;
            this.mMaxLevel = maxLevel;
        }
    }

    /// <summary>
    /// Activity ids used by the manager. The manager builds activities with ids at or below 0, such
    /// as the gift card and buy-back ids here, without an award template.
    /// </summary>
    public class UEWelfareDef
    {
        public const int ACTIVITY_ID_SEVEN_DAYS = 6;

        public const int ACTIVITY_ID_FIRST_CHARGE = 13;

        public const int ACTIVITY_ID_CONTI_LOGIN = 2;

        public const int ACTIVITY_ID_LEVEL_GIFT = 3;

        public const int ACTIVITY_ID_GIFT_CARD = -1;

        public const int ACTIVITY_ID_BUY_BACK = -2;
    }
}
