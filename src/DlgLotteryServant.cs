/// <summary>
/// Shows the servants queued in the lottery's WaitShowServant list one at a time, filling name,
/// stat, skill, star and description widgets for each. Every show, button press or outer-area click
/// runs UpdateView, which takes the head of the queue and removes it, and the dialog closes once
/// the queue is empty. On show, the model tweens from its result-grid slot (or a single-result
/// spot) to ModelPos while shrinking from 10x to the configured scale. Close clears the queue and
/// plays both tweens in reverse. When a servant was shown, base.Close is left to TweenClose, a
/// one-shot callback on the scale tween that also releases the demo NPC dialog. Hiding tells a
/// visible DlgLotteryResult to stop showing its servant.
/// </summary>
public class DlgLotteryServant : DlgPanel
{
    public DlgButton EndBtn;

    public UILabel NameLabel;
    public UILabel PowerLabel;
    public UILabel PowerLvLabel;
    public UILabel MaxPowerLabel;
    public UILabel MaxPowerLvLabel;

    public UILabel HpLabel;
    public UILabel HpLvLabel;
    public UILabel MaxHpLabel;
    public UILabel MaxHPLvLabel;

    public UILabel AttackLabel;
    public UILabel AttackLvLabel;
    public UILabel MaxAttackLabel;
    public UILabel MaxAttackLvLabel;

    public UILabel DefenseLable;
    public UILabel DefenseLvLabel;
    public UILabel MaxDefenseLabel;
    public UILabel MaxDefenseLvLabel;

    public DlgServantSkillCell[] SkillCells;
    public UISprite[] Stars;
    public UILabel DescLabel;

    public TweenPosition ModelTweenPostion;
    /// <summary>
    /// Position the model tweens to on show and tweens back from on close.
    /// </summary>
    public UnityEngine.Vector3 ModelPos = new UnityEngine.Vector3(1024.0f, 831.0f,0.0f);
    /// <summary>
    /// Top-left of the five-column grid of multi-draw result slots; GetTweenPosVec adds per-slot
    /// offsets to it.
    /// </summary>
    public UnityEngine.Vector3 ModelBeginPos = new UnityEngine.Vector3(780.0f,1100.0f,0.0f);
    /// <summary>
    /// Horizontal and vertical distance between neighbouring result slots.
    /// </summary>
    public int SpaceX = 124;
    public int SpaceY = 124;
    /// <summary>
    /// Start position used when the draw produced a single result or the item is not in the result
    /// list.
    /// </summary>
    public UnityEngine.Vector3 ModelSinglePos = new UnityEngine.Vector3(1025.0f, 1020.0f, 0.0f);
    public TweenScale ModelTweenScale;
    public UnityEngine.GameObject ModelRoot;

    public DlgButton ServantBtn;

    /// <summary>
    /// Servant, drawn item and count copied from the queue head by UpdateView; the tweens read
    /// mServant, and only mCount &gt; 0 fills DescLabel.
    /// </summary>
    private UEHostServant.ServantItem mServant = null;
    private UEGSS2CLuckyDrawResult.Item mItem = null;
    private int mCount = 0;
    public override void OnInit()
    {
        base.OnInit();
        if(EndBtn != null)
        {
            EndBtn.SetOnClickCallback(OnBtnClick);
        }
        
        if(ServantBtn != null)
        {
            ServantBtn.SetOnClickCallback(OnServantClick);
        }
    }
    public override void OnShow()
    {
        base.OnShow();
        // Puts ModelRoot back to unit scale before the scale tween replays.
        if (ModelRoot != null && ModelTweenScale != null)
        {
            ModelRoot.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        }
        // Must run before the tweens because it loads mServant. If the queue is empty it closes
        // instead, and on a first show mServant stays null, so both tweens are skipped.
        this.UpdateView();
        if (ModelTweenPostion != null && mServant != null)
        {
            ModelTweenPostion.from = this.GetTweenPosVec();
            ModelTweenPostion.to = this.ModelPos;
            ModelTweenPostion.ResetToBeginning();
            ModelTweenPostion.PlayForward();
        }
        if(ModelTweenScale != null && mServant != null)
        {
            // The model starts ten times too large and settles at the servant's model_scale.
            this.ModelTweenScale.from = new UnityEngine.Vector3(10.0f, 10.0f, 10.0f);
            this.ModelTweenScale.to = new UnityEngine.Vector3(this.mServant.BaseConf.model_scale, this.mServant.BaseConf.model_scale, this.mServant.BaseConf.model_scale);
            ModelTweenScale.ResetToBeginning();
            ModelTweenScale.PlayForward();
        }
    }

    UnityEngine.Vector3 GetTweenPosVec()
    {
        // Grid slot from the item's index in the results. For example, index 7 with several
        // results gives x = 780 + (7 % 5) * 124 = 1028 and y = 1100 - (7 / 5) * 124 = 976.
        int index = UEGlobal.GetLottery().GetItemIndex(mItem);
        if (UEGlobal.GetLottery().ResultItems.Length > 1 && index != -1)
        {
            UnityEngine.Vector3 vec = ModelBeginPos;
            vec.x += (index % 5) * SpaceX;
            vec.y -= (index / 5) * SpaceY;
            return vec;
        }
        return ModelSinglePos;
    }
    void UpdateView()
    {
        if (UEGlobal.GetLottery().WaitShowServant.Count > 0)
        {
            mServant = UEGlobal.GetLottery().WaitShowServant[0].Servant;
            mCount = UEGlobal.GetLottery().WaitShowServant[0].Count;
            mItem = UEGlobal.GetLottery().WaitShowServant[0].Item;
            // Removing the head here is what makes each call advance to the next queued servant.
            UEGlobal.GetLottery().WaitShowServant.RemoveAt(0);
            var dlg_dlg = UEGlobal.GetUIMan().GetDialog<DlgDemoNPC>();
            // The 3D model loads only if the demo NPC dialog exists and loading this UI model is
            // allowed; the labels still update either way.
            if (dlg_dlg != null && UEGlobal.CanLoadUIModel(UEConfig.UIModelID.NPC_SERVANT_LOTTERY))
            {
                dlg_dlg.LoadDemoNpc(mServant.BaseConf.model_path);
                dlg_dlg.SetScale(mServant.BaseConf.model_scale);
                dlg_dlg.SetDefaultAction(UENPCDef.NPC_ACTION.ACT_FIGHT_STAND);
            }
            UpdataPrfo();
        }
        else
        {
            this.Close();
        }
    }

    /// <summary>
    /// Each stat row pairs the servant's current value and level with the value computed at the
    /// player max level limit. Every widget is optional and is skipped when unassigned.
    /// </summary>
    void UpdataPrfo()
    {
        if (mServant == null)
        {
            return;
        }
        if(NameLabel != null)
        {
            NameLabel.text = mServant.GetName();
        }
        if(PowerLabel != null)
        {
            PowerLabel.text = mServant.GetShowFightPower().ToString();
        }
        if(PowerLvLabel != null)
        {
            PowerLvLabel.text = this.GetCurLevelStr();
        }
        if(MaxPowerLabel != null)
        {
            MaxPowerLabel.text = this.GetMaxPower().ToString();
        }
        if(MaxPowerLvLabel != null)
        {
            MaxPowerLvLabel.text = this.GetMaxLevelStr();
        }
        if(HpLabel != null)
        {
            HpLabel.text = mServant.GetShowHP().ToString();
        }
        if(HpLvLabel != null)
        {
            HpLvLabel.text = this.GetCurLevelStr();
        }
        if(MaxHpLabel != null)
        {
            MaxHpLabel.text = this.GetMaxHp().ToString();
        }
        if(MaxHPLvLabel != null)
        {
            MaxHPLvLabel.text = this.GetMaxLevelStr();
        }
        if(AttackLabel != null)
        {
            AttackLabel.text = mServant.GetShowAttack().ToString();
        }
        if(AttackLvLabel != null)
        {
            AttackLvLabel.text = this.GetCurLevelStr();
        }
        if(MaxAttackLabel != null)
        {
            MaxAttackLabel.text = this.GetMaxAttack().ToString();
        }
        if(MaxAttackLvLabel != null)
        {
            MaxAttackLvLabel.text = this.GetMaxLevelStr();
        }
        if(DefenseLable != null)
        {
            DefenseLable.text = mServant.GetShowDefence().ToString();
        }
        if(DefenseLvLabel != null)
        {
            DefenseLvLabel.text = this.GetCurLevelStr();
        }
        if(MaxDefenseLabel != null)
        {
            MaxDefenseLabel.text = this.GetMaxDefense().ToString();
        }
        if(MaxDefenseLvLabel != null)
        {
            MaxDefenseLvLabel.text = this.GetMaxLevelStr();
        }
        // Cells past the end of the skill list, or every cell when the list is null, are hidden;
        // null cells are skipped.
        if(SkillCells != null && UEGlobal.GetHostServant() != null)
        {
            var skills = UEGlobal.GetHostServant().GetServantSkillList(mServant.GetID());
            for (int index = 0; index < SkillCells.Length; ++index )
            {
                if (SkillCells[index] == null)
                {
                    continue;
                }
                if (skills != null && index < skills.Count)
                {
                    SkillCells[index].Show(true);
                    SkillCells[index].InitSkill(skills[index]);
                }
                else
                {
                    SkillCells[index].Show(false);
                }
            }
        }
        // All sprites are hidden first so the previous servant's stars don't linger. Odd star
        // counts then light sprites from index 0 and even counts from index 5, so init_star 4
        // lights 5 to 8. Any other value leaves every star hidden.
        if (Stars != null)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                if (Stars[i] != null)
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }

            switch (mServant.BaseConf.init_star)
            {
                case (ushort)1:
                    ShowStars(0);
                    break;
                case (ushort)2:
                    ShowStars(5);
                    ShowStars(6);
                    break;
                case (ushort)3:
                    ShowStars(0);
                    ShowStars(1);
                    ShowStars(2);
                    break;
                case (ushort)4:
                    ShowStars(5);
                    ShowStars(6);
                    ShowStars(7);
                    ShowStars(8);
                    break;
                case (ushort)5:
                    ShowStars(0);
                    ShowStars(1);
                    ShowStars(2);
                    ShowStars(3);
                    // Five stars use sprites 0–4.
                    ShowStars(4);
                    break;
            }
        }

        if(DescLabel != null)
        {
            if (mCount > 0)
            {
                DescLabel.text = string.Format(UEGlobal.GetString("LOTTERY_SERVANT_DESC"), mServant.GetName(), mCount.ToString());
            }
            else
            {
                DescLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Quietly ignores indices beyond the array and null sprites. Stars itself is not null-checked,
    /// so it relies on being called inside the Stars != null block.
    /// </summary>
    void ShowStars(int index)
    {
        if(index < Stars.Length && Stars[index] != null)
        {
            Stars[index].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Both buttons do the same thing: advance to the next queued servant or close.
    /// </summary>
    void OnBtnClick()
    {
        this.UpdateView();
    }
    void OnServantClick()
    {
        this.UpdateView();
    }

    public override void OnHide()
    {
        base.OnHide();
        var dlg = UEGlobal.GetUIMan().GetDialog<DlgLotteryResult>();
        if(dlg != null && dlg.IsShow())
            dlg.ShowServant(false);
    }

    /// <summary>
    /// Formats the servant's current level with a "Lv." prefix.
    /// </summary>
    string GetCurLevelStr()
    {
        string str = "Lv." + mServant.GetShowLevel().ToString();
        return str;
    }

    string GetMaxLevelStr()
    {
        string str = "Lv." + GetMaxLevel().ToString();
        return str;
    }

    /// <summary>
    /// This single cap serves as the max level for the max stats and as the threshold for which
    /// skills count in GetSkillPower.
    /// </summary>
    int GetMaxLevel()
    {
        return UEGlobal.GetPlayerMaxLevelLimit();
    }

    /// <summary>
    /// Max attack comes from the base attack, the max rate factor, attack growth, the max level and
    /// the initial star. Defense and HP below use the same formula with their own fields.
    /// </summary>
    int GetMaxAttack()
    {
        int value = UEServantUitl.GetServantItemProp(mServant.BaseConf.init_attack, UEServantUitl.MaxRateFactor(), mServant.BaseConf.attack_grow, GetMaxLevel(), mServant.BaseConf.init_star);
        return value;
    }

    int GetMaxDefense()
    {
        int value = UEServantUitl.GetServantItemProp(mServant.BaseConf.init_defense, UEServantUitl.MaxRateFactor(), mServant.BaseConf.defense_grow, GetMaxLevel(), mServant.BaseConf.init_star);
        return value;
    }

    int GetMaxHp()
    {
        int value = UEServantUitl.GetServantItemProp(mServant.BaseConf.init_hp, UEServantUitl.MaxRateFactor(), mServant.BaseConf.hp_grow, GetMaxLevel(), mServant.BaseConf.init_star);
        return value;
    }

    /// <summary>
    /// Adds up the fight value of the initial skills reachable by max level. Skills with id 0,
    /// skills whose active_req_level is above the cap, and skills with no essence are skipped. Only
    /// essences with fight_value_type 2 contribute their expression value times init_point.
    /// </summary>
    int GetSkillPower()
    {
        int value = 0;

        var skills = mServant.GetInitServantSkills();

        for (int i = 0; i < skills.Count; ++i)
        {
            if (skills[i].skill_id == 0)
            {
                continue;
            }
            if (skills[i].active_req_level > GetMaxLevel())
            {
                continue;
            }

            SkillExpTypes.SKILL_ESSENCE essence = UESkill.GetEssence((int)skills[i].skill_id);
            if (essence == null)
            {
                continue;
            }
            if (essence.fight_value_type == 2)
            {
                value += (int)SkillExpressionMan.Instance.GetNumByID(essence.exp_fight_value, null) * skills[i].init_point;
            }
        }
        return value;
    }

    int GetMaxPower()
    {
        int value = 0;
        // For example, attack 100, defense 50 and HP 1000 give 100*5 + 50*15 + 1000*0.3 = 1550
        // before skill power is added; the cast truncates any fraction.
        value = (int)(GetMaxAttack() * 5f + GetMaxDefense() * 15f + GetMaxHp() * 0.3f);
        
        int skill = GetSkillPower();
        value += skill;

        return value;
    }

    /// <summary>
    /// Clicking outside advances the queue instead of dismissing the dialog directly.
    /// </summary>
    protected override void OnClickOuterArea()
    {
        UpdateView();
    }
    public override void Close()
    {
        UELottery lot = UEGlobal.GetLottery();
        if (lot != null)
        {
            // Drops every servant still waiting, so closing early skips the rest.
            lot.WaitShowServant.Clear();
        }
        if (ModelTweenPostion != null && mServant != null)
        {
            ModelTweenPostion.to = this.GetTweenPosVec();
            ModelTweenPostion.from = this.ModelPos;
            ModelTweenPostion.ResetToBeginning();
            ModelTweenPostion.PlayForward();
        }
        if (ModelTweenScale != null && mServant != null)
        {
            this.ModelTweenScale.to = new UnityEngine.Vector3(10.0f, 10.0f, 10.0f);
            this.ModelTweenScale.from = new UnityEngine.Vector3(this.mServant.BaseConf.model_scale, this.mServant.BaseConf.model_scale, this.mServant.BaseConf.model_scale);
            // Registered as one-shot, so repeated closes don't pile up finish callbacks.
            EventDelegate.Add(ModelTweenScale.onFinished, TweenClose, true);

            ModelTweenScale.ResetToBeginning();
            ModelTweenScale.PlayForward();
        }
        // Without a shown servant there is no reverse animation to wait for, so the panel closes
        // at once.
        if (mServant == null)
        {
            base.Close();
        }
    }

    /// <summary>
    /// Runs when the reverse scale tween ends: closes the panel, then releases the demo NPC model.
    /// </summary>
    void TweenClose()
    {
        base.Close();
        var dlg = UEGlobal.GetUIMan().GetDialog<DlgDemoNPC>();
        if (dlg != null)
            dlg.Release();
    }
}
