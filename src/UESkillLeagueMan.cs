/*
 * Holds the host's league skills and each caste's daily league welfare, both built from the league
 * config. Init reads the config and then builds the welfare entries and the skill list from it.
 * InitSkillMap later rebuilds the skills and copies server levels onto them. Welfare entries keep
 * a server-sent count of items left. CanGetLeagueAward and LeagueWelfare.IsHostWelfare combine
 * those counts with the current-day league id, caste and award flag, which are set through the
 * public properties, and changes to item counts refresh the welfare dialog when it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;




    public class UESkillLeagueMan
    {

        /// <summary>
        /// Set from outside; once it is true, CanGetLeagueAward returns false and IsHostWelfare
        /// matches on GetAwardLeagueCaste instead of the current-day caste.
        /// </summary>
        public bool HasGetLeagueAward
        {
            get
            {
                return mHasGetLeagueAward;
            }
            set
            {
                mHasGetLeagueAward = value;
            }
        }

        /// <summary>
        /// Caste the award was taken under; IsHostWelfare reads it only while HasGetLeagueAward is
        /// true.
        /// </summary>
        public LEAGUE_CASTES GetAwardLeagueCaste
        {
            get
            {
                return mGetAwardLeagueCaste;
            }
            set
            {
                mGetAwardLeagueCaste = value;
            }
        }

        /// <summary>
        /// Caste the host holds for the current day; LCLA_NULL makes CanGetLeagueAward return
        /// false.
        /// </summary>
        public LEAGUE_CASTES GetCurDayLeagueCaste
        {
            get
            {
                return mCurDayLeagueCaste;
            }
            set
            {
                mCurDayLeagueCaste = value;
            }
        }

        /// <summary>
        /// League the current-day caste belongs to; the award check and IsHostWelfare both require
        /// it to equal the host player's league id.
        /// </summary>
        public long GetCurDayLeagueId
        {
            get
            {
                return mCurDayLeagueId;
            }
            set
            {
                mCurDayLeagueId = value;
            }
        }

        /// <summary>
        /// Builds one welfare per caste from the config, pairing array index i with caste value i +
        /// 1, so index 0 is caste 1 and index 4 is caste 5. With no config the array is not built.
        /// </summary>
        private void InitWelfare()
        {
            if (mConf != null)
            {
                mWelfares = new LeagueWelfare[5];
                for (int i = 0; i < mWelfares.Length; i++)
                {
                    mWelfares[i] = new LeagueWelfare((LEAGUE_CASTES)(i + 1), mConf.league_caste_skill_items[i]);
                }
            }
        }

        /// <summary>
        /// The config must be loaded first because both builders read mConf and do nothing when it
        /// is null; the result is true even then.
        /// </summary>
        public bool Init()
        {
            mConf = UEDataUtil.GetLeagueConfig();
            InitWelfare();
            InitSkills();
            return true;
        }

        public void Tick(uint deltaTime)
        {

        }

        /// <summary>
        /// Returns null for an out-of-range index or before the skills exist.
        /// </summary>
        public UESkillLeague GetSkillByIndex(int index)
        {
            if (mSkills != null)
            {
                if (index >= 0 && index < mSkills.Length)
                {
                    return mSkills[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds every skill in its initial state before applying levels, so a skill absent from
        /// data keeps that fresh state rather than a previous level. Only entries that the skill
        /// manager reports as passive and that match a league skill id get a level.
        /// </summary>
        public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
        {
            //初始化技能数据
            InitSkills();

            for (int i = 0; i < data.Length; i++)
            {
                if (UEGlobal.GetSkillMan().IsPassiveSkill((uint)data[i].idSkill))
                {
                    UESkillLeague skill = GetSkillByID(data[i].idSkill);
                    if(skill != null)
                    {
                        skill.SetSkillLevel(data[i].level);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by id; returns null when no skill matches or the skills are not built.
        /// </summary>
        public UESkillLeague GetSkillByID(int skillID)
        {
            if (mSkills != null)
            {
                for (int i = 0; i < mSkills.Length; i++)
                {
                    if (mSkills[i].GetSkillID() == skillID)
                    {
                        return mSkills[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one skill per configured league skill, in config order. The index guard always
        /// holds because the array length is taken from the same config list.
        /// </summary>
        private bool InitSkills()
        {
            if (mConf != null)
            {
                mSkills = new UESkillLeague[GetSkillNum()];
                for (int i = 0; i < mSkills.Length; i++)
                {
                    if (i >= 0 && i < mConf.league_skills.Length)
                    {
                        mSkills[i] = new UESkillLeague(mConf.league_skills[i]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Zero when the config or its skill list is missing, which gives an empty skill array.
        /// </summary>
        private int GetSkillNum()
        {
            if (mConf != null && mConf.league_skills != null)
            {
                return mConf.league_skills.Length;
            }
            return 0;
        }

        public UESkillLeague[] GetSkills()
        {
            return mSkills;
        }

        /// <summary>
        /// Caps skill level by the host league's level: level L reads entry L - 1, so a level 3
        /// league uses league_level_skill_level_max[2]. With no config, player or league, or with a
        /// level outside the table, it returns int.MaxValue, so no cap applies.
        /// </summary>
        public int GetLeagueSkillLevelLimit()
        {
            if ((mConf != null)&&(UEGlobal.GetHostPlayer() != null)&&(UEGlobal.GetHostPlayer().GetLeague() != null))
            {
                int index = UEGlobal.GetHostPlayer().GetLeague().GetLevel() - 1;
                if (index >= 0 && index < mConf.league_level_skill_level_max.Length)
                {
                    return mConf.league_level_skill_level_max[index];
                }
            }

            return int.MaxValue;
        }
            

        /// <summary>
        /// Handles the server reply to a learn request. The sound is chosen from IsBreak before
        /// SetSkillLevel applies the new level, and the level is set even when the dialog is
        /// closed. Unknown ids are ignored.
        /// </summary>
        public void LearnSkillRe(ushort skillId, int level)
        {
            UESkillLeague skill = GetSkillByID(skillId);
            if(skill != null)
            {
                DlgLeagueSkill dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueSkill>();
                if(dlg != null)
                {
                    if (skill.IsBreak())
                    {
                        //突破
                        dlg.PlayBreakSound();
                    }
                    else
                    {
                        //升级
                        dlg.PlayLevelUpSound();
                    }
                    
                }
                skill.SetSkillLevel(level);
            }

        }

        /// <summary>
        /// True when any configured league skill grants this buff id.
        /// </summary>
        public bool IsLeagueSkillBuff(uint buffID)
        {
            if (mConf != null && mConf.league_skills != null)
            {
                for (int i = 0; i < mConf.league_skills.Length; i++)
                {
                    if (mConf.league_skills[i].buff_id == buffID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// One item id serves every caste; returns zero when no config is loaded.
        /// </summary>
        public uint GetBreakItemID()
        {
            if (mConf != null)
            {
                return (uint)(mConf.caste_skill_item_id);
            }
            return 0;
        }

        public LeagueWelfare[] GetLeagueWelfares()
        {
            return mWelfares;
        }

        /// <summary>
        /// Index of the welfare whose caste equals the host's LeagueCaste, or -1 when there is no
        /// host player or no match.
        /// </summary>
        public int GetHostWelfareIndex()
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                for (int i=0; i<mWelfares.Length ; i++)
                {
                    if (mWelfares[i] != null && UEGlobal.GetHostPlayer().LeagueCaste == mWelfares[i].GetCaste())
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public LeagueWelfare GetHostWelfare()
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                for (int i = 0; i < mWelfares.Length; i++)
                {
                    if (mWelfares[i] != null && UEGlobal.GetHostPlayer().LeagueCaste == mWelfares[i].GetCaste())
                    {
                        return mWelfares[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null whenever there is no host player, even though the caste comes from the
        /// argument.
        /// </summary>
        public LeagueWelfare GetWelfareByCaste(LEAGUE_CASTES caste)
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                for (int i = 0; i < mWelfares.Length; i++)
                {
                    if (mWelfares[i] != null && caste==mWelfares[i].GetCaste())
                    {
                        return mWelfares[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True as soon as one built skill reports it can be unlocked or upgraded; null slots are
        /// skipped.
        /// </summary>
        public bool CanUnlockOrUpgrade()
        {
            for (int i=0; i<mSkills.Length; i++)
            {
                if(mSkills[i] != null && mSkills[i].CanUnlockOrUpgrade())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each check can reject on its own. A host league must exist, the current-day caste must
        /// be set, the host must still be in the current-day league, that caste must have a welfare
        /// with at least one item left, and the award must not already be taken. A missing host
        /// player skips only the league id check.
        /// </summary>
        public bool CanGetLeagueAward()
        {
            if(UEGlobal.GetHostLeague() == null)
            {
                return false;
            }
            if(GetCurDayLeagueCaste == LEAGUE_CASTES.LCLA_NULL)
            {
                return false;
            }
            if(UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetLeagueID() != GetCurDayLeagueId)
            {
                return false;
            }
            LeagueWelfare welfare = GetWelfareByCaste(GetCurDayLeagueCaste);
            if(welfare == null)
            {
                return false;
            }
            if(welfare.GetLeftAwardNum() <= 0)
            {
                return false;
            }
            if(HasGetLeagueAward)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Entries that are not LeagueCasteSkillItemInfo are skipped. Each remaining entry updates
        /// its caste's count, and the dialog refreshes once per entry.
        /// </summary>
        public void SetLeagueSkillItemInfo(GNET.Common.RpcDataVector<GNET.Rpcdata.LeagueCasteSkillItemInfo> rpcDataVector)
        {
            for (int i = 0; i < rpcDataVector.Count; i++)
            {
                GNET.Rpcdata.LeagueCasteSkillItemInfo info = rpcDataVector[i] as GNET.Rpcdata.LeagueCasteSkillItemInfo;
                if (info != null)
                {
                    ChangeLeagueSkillItemNum((LEAGUE_CASTES)info.caste, info.item_count);
                }
            }
        }

        /// <summary>
        /// The dialog refreshes even when no welfare matches the caste.
        /// </summary>
        public void ChangeLeagueSkillItemNum(LEAGUE_CASTES caste, int leftItemNum)
        {
            LeagueWelfare welfare = GetWelfareByCaste(caste);
            if (welfare != null)
            {
                welfare.SetLeftItemNum(leftItemNum);
            }
            DlgLeagueWelfare dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWelfare>();
            if (dlg != null)
            {
                dlg.Refresh();
            }
        }

        private bool mHasGetLeagueAward;
        private LEAGUE_CASTES mGetAwardLeagueCaste;
        private LEAGUE_CASTES mCurDayLeagueCaste;
        private long mCurDayLeagueId;
        /// <summary>
        /// Indexed by caste value minus one, as built in InitWelfare.
        /// </summary>
        private LeagueWelfare[] mWelfares;
        private UESkillLeague[] mSkills;
        private LEAGUE_CONFIG mConf;

        /// <summary>
        /// Daily welfare of one caste: fixed reward values from its config entry plus a server-sent
        /// count of items left.
        /// </summary>
        public class LeagueWelfare
        {
            public LeagueWelfare(LEAGUE_CASTES caste, LEAGUE_CONFIG.league_caste_skill_item conf)
            {
                mCaste = caste;
                mConf = conf;
            }

            /// <summary>
            /// Asks the global league manager rather than its own config, so every caste shows the
            /// same item id.
            /// </summary>
            public uint GetItemID()
            {
                if (UEGlobal.GetSkillLeagueMan() != null)
                {
                    return UEGlobal.GetSkillLeagueMan().GetBreakItemID();
                }
                return 0;
            }

            public int GetItemCount()
            {
                if (mConf != null)
                {
                    return mConf.item_num;
                }
                return 0;
            }

            public int GetLeagueRepu()
            {
                if (mConf != null)
                {
                    return mConf.league_repu;
                }
                return 0;
            }

            public string GetCasteName()
            {
                return UELeagueUtils.GetCasteName((int)mCaste);
            }

            /// <summary>
            /// True only while the host is in the current-day league and this welfare's caste
            /// equals the caste that counts. That is the caste the award was taken under once
            /// HasGetLeagueAward is set, and the current-day caste otherwise.
            /// </summary>
            public bool IsHostWelfare()
            {
                if (UEGlobal.GetSkillLeagueMan() != null &&
                    UEGlobal.GetHostPlayer() != null &&
                    UEGlobal.GetHostPlayer().GetLeagueID() == UEGlobal.GetSkillLeagueMan().GetCurDayLeagueId)
                {
                    LEAGUE_CASTES curCaste;
                    //如果领取福利了就按领取的身份，否则按福利身份
                    if (UEGlobal.GetSkillLeagueMan().HasGetLeagueAward)
                    {
                        curCaste = UEGlobal.GetSkillLeagueMan().GetAwardLeagueCaste;
                    }
                    else
                    {
                        curCaste = UEGlobal.GetSkillLeagueMan().GetCurDayLeagueCaste;
                    }
                    return curCaste == mCaste;
                }
                return false;
            }

            public LEAGUE_CASTES GetCaste()
            {
                return mCaste;
            }

            /// <summary>
            /// Server-sent count that stays 0 until SetLeftItemNum is called, so CanGetLeagueAward
            /// rejects before any update arrives.
            /// </summary>
            public int GetLeftAwardNum()
            {
                return mLeftItemNum;
            }

            /// <summary>
            /// The maximum comes from the host league's level and this caste, not from the config
            /// entry; returns 0 without a host league.
            /// </summary>
            public int GetTotalAwardNum()
            {
                if (UEGlobal.GetHostLeague() != null)
                {
                    return UELeagueUtils.GetCasteMaxNum(UEGlobal.GetHostLeague().GetLevel(), mCaste);
                }
                return 0;
            }

            public void SetLeftItemNum(int num)
            {
                mLeftItemNum = num;
            }

            private LEAGUE_CASTES mCaste;
            private LEAGUE_CONFIG.league_caste_skill_item mConf;
            private int mLeftItemNum;
        }
    }
